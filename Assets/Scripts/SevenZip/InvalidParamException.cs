/*
 * Exception type whose message is fixed to "Invalid Parameter".
 */
using System;

namespace SevenZip
{
	internal class InvalidParamException : ApplicationException
	{
		public InvalidParamException()
			: base("Invalid Parameter")
		{
		}
	}
}
