/*
 * Circular history of decoded output: the buffer goes to the stream when full or on Flush, and
 * GetByte and CopyBlock read earlier bytes by distance, wrapping at its end.
 */
using System.IO;

namespace SevenZip.Compression.LZ
{
	internal class OutWindow
	{
		private byte[] buffer;

		private uint pos;

		private uint streamPos;

		private Stream stream;

		public long TotalPos;

		public void Create(uint windowSize, Stream outStream)
		{
			buffer = new byte[windowSize];
			pos = 0u;
			streamPos = 0u;
			TotalPos = 0L;
			stream = outStream;
		}

		public void Flush()
		{
			stream.Write(buffer, (int)streamPos, (int)(pos - streamPos));
			if (pos == buffer.Length)
			{
				pos = 0u;
			}
			streamPos = pos;
		}

		public void PutByte(byte b)
		{
			buffer[pos++] = b;
			TotalPos++;
			if (pos == buffer.Length)
			{
				Flush();
			}
		}

		// distance 0 is the last byte written.
		public byte GetByte(uint distance)
		{
			long p = (long)pos - distance - 1;
			if (p < 0)
			{
				// Example: at pos 2 in a 4096-byte window, distance 5 gives -4, wrapping to 4092.
				p += buffer.Length;
			}
			return buffer[p];
		}

		public void CopyBlock(uint distance, uint len)
		{
			long p = (long)pos - distance - 1;
			if (p < 0)
			{
				p += buffer.Length;
			}
			// Copying byte by byte lets a distance shorter than len repeat bytes just written.
			for (; len > 0; len--)
			{
				byte b = buffer[p++];
				if (p == buffer.Length)
				{
					p = 0;
				}
				PutByte(b);
			}
		}
	}
}
