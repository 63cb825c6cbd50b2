/*
 * Decodes bits from a range Decoder with an adaptive probability, out of 2048, that the next bit
 * is 0; Init must run before the first Decode.
 */
namespace SevenZip.Compression.RangeCoder
{
	internal struct BitDecoder
	{
		public const int kNumBitModelTotalBits = 11;

		public const uint kBitModelTotal = 1u << kNumBitModelTotalBits;

		private const int kNumMoveBits = 5;

		private uint Prob;

		public void Init()
		{
			Prob = kBitModelTotal >> 1;
		}

		public uint Decode(Decoder rangeDecoder)
		{
			uint bound = (rangeDecoder.Range >> kNumBitModelTotalBits) * Prob;
			if (rangeDecoder.Code < bound)
			{
				rangeDecoder.Range = bound;
				// A 0 raises Prob by 1/32 of the rest: 1024 becomes 1056.
				Prob += (kBitModelTotal - Prob) >> kNumMoveBits;
				rangeDecoder.Normalize();
				return 0u;
			}
			rangeDecoder.Range -= bound;
			rangeDecoder.Code -= bound;
			Prob -= Prob >> kNumMoveBits;
			rangeDecoder.Normalize();
			return 1u;
		}
	}
}
