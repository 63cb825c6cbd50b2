/*
 * Keeps a range decoder's Range and Code over a byte stream: Init reads a leading zero byte and
 * four Code bytes, Normalize shifts in one byte when Range drops below 2^24, and DecodeDirectBits
 * reads bits that use no probability model. BitDecoder works on the same Range and Code.
 */
using System.IO;

namespace SevenZip.Compression.RangeCoder
{
	internal class Decoder
	{
		public const uint kTopValue = 1u << 24;

		public uint Range;

		public uint Code;

		public Stream Stream;

		public void Init(Stream stream)
		{
			Stream = stream;
			Range = 0xFFFFFFFFu;
			Code = 0u;
			// The encoder's first byte is always 0.
			if (ReadByte() != 0)
			{
				throw new DataErrorException();
			}
			for (int i = 0; i < 4; i++)
			{
				Code = (Code << 8) | ReadByte();
			}
			if (Code == Range)
			{
				throw new DataErrorException();
			}
		}

		private uint ReadByte()
		{
			int b = Stream.ReadByte();
			// A stream that ends early is a data error, never read as a zero byte.
			if (b < 0)
			{
				throw new DataErrorException();
			}
			return (uint)b;
		}

		public void Normalize()
		{
			if (Range < kTopValue)
			{
				Range <<= 8;
				Code = (Code << 8) | ReadByte();
			}
		}

		public uint DecodeDirectBits(int numTotalBits)
		{
			uint result = 0u;
			for (int i = numTotalBits; i > 0; i--)
			{
				Range >>= 1;
				// t is 1 when Code < Range (bit 0), else 0 (bit 1).
				uint t = (Code - Range) >> 31;
				Code -= Range & (t - 1);
				result = (result << 1) | (1 - t);
				Normalize();
			}
			return result;
		}
	}
}
