/*
 * Exception type whose message is fixed to "Data Error".
 */
using System;

namespace SevenZip
{
	internal class DataErrorException : ApplicationException
	{
		public DataErrorException()
			: base("Data Error")
		{
		}
	}
}
