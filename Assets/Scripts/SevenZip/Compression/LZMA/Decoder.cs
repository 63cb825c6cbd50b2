/*
 * LZMA decoding: SetDecoderProperties takes lc, lp, pb and the dictionary size from the header,
 * and Code then resets the probability models and repeats one step until outSize bytes are out or
 * the end marker is met. Each step decodes, through the range coder, a literal byte, a match with
 * a new distance, or a repeat of one of the four most recent distances rep0 to rep3, and writes it
 * into the OutWindow. The state value, 0 to 11, records the kinds of recent steps and picks which
 * probabilities apply. The window is flushed once at the end.
 */
using System;
using System.IO;
using SevenZip.Compression.LZ;
using SevenZip.Compression.RangeCoder;

namespace SevenZip.Compression.LZMA
{
	internal class Decoder
	{
		/// <summary>
		/// Decodes match lengths minus 2: 0 to 7 from a 3-bit tree per posState, 8 to 15 from a
		/// second, 16 to 271 from one shared 8-bit tree.
		/// </summary>
		private class LenDecoder
		{
			private BitDecoder choice;

			private BitDecoder choice2;

			/// <summary>
			/// Sixteen slots cover pb up to 4; Init fills 1 &lt;&lt; pb of them.
			/// </summary>
			private BitTreeDecoder[] low = new BitTreeDecoder[16];

			private BitTreeDecoder[] mid = new BitTreeDecoder[16];

			private BitTreeDecoder high = new BitTreeDecoder(8);

			public void Init(uint numPosStates)
			{
				choice.Init();
				choice2.Init();
				for (uint i = 0u; i < numPosStates; i++)
				{
					low[i] = new BitTreeDecoder(3);
					mid[i] = new BitTreeDecoder(3);
					low[i].Init();
					mid[i].Init();
				}
				high.Init();
			}

			public uint Decode(RangeCoder.Decoder rc, uint posState)
			{
				if (choice.Decode(rc) == 0)
				{
					return low[posState].Decode(rc);
				}
				if (choice2.Decode(rc) == 0)
				{
					return 8 + mid[posState].Decode(rc);
				}
				return 16 + high.Decode(rc);
			}
		}

		private const int kNumStates = 12;

		private const int kEndPosModelIndex = 14;

		private const int kNumFullDistances = 128;

		private int lc;

		private int lp;

		private int pb;

		private uint dictionarySize;

		private RangeCoder.Decoder rc = new RangeCoder.Decoder();

		private OutWindow outWindow = new OutWindow();

		private BitDecoder[] isMatch = new BitDecoder[kNumStates << 4];

		private BitDecoder[] isRep = new BitDecoder[kNumStates];

		private BitDecoder[] isRepG0 = new BitDecoder[kNumStates];

		private BitDecoder[] isRepG1 = new BitDecoder[kNumStates];

		private BitDecoder[] isRepG2 = new BitDecoder[kNumStates];

		private BitDecoder[] isRep0Long = new BitDecoder[kNumStates << 4];

		private BitTreeDecoder[] posSlotDecoder = new BitTreeDecoder[4];

		// Index 0 unused: ReverseDecode starts at index 1 of its base.
		private BitDecoder[] posDecoders = new BitDecoder[1 + kNumFullDistances - kEndPosModelIndex];

		private BitTreeDecoder alignDecoder = new BitTreeDecoder(4);

		private LenDecoder lenDecoder = new LenDecoder();

		private LenDecoder repLenDecoder = new LenDecoder();

		private BitDecoder[] literal;

		// props: (pb * 5 + lp) * 9 + lc, then the dictionary size, little-endian.
		public void SetDecoderProperties(byte[] properties)
		{
			if (properties.Length < 5 || properties[0] >= 9 * 5 * 5)
			{
				throw new InvalidParamException();
			}
			// Example: props byte 93 gives lc 93 % 9 = 3, lp 10 % 5 = 0 and pb 93 / 45 = 2.
			lc = properties[0] % 9;
			lp = properties[0] / 9 % 5;
			pb = properties[0] / 45;
			dictionarySize = BitConverter.ToUInt32(properties, 1);
		}

		private static void Init(BitDecoder[] probs)
		{
			for (int i = 0; i < probs.Length; i++)
			{
				probs[i].Init();
			}
		}

		// outSize -1: unknown, the stream ends with the end marker.
		public void Code(Stream inStream, Stream outStream, long inSize, long outSize)
		{
			uint windowSize = Math.Max(dictionarySize, 4096u);
			outWindow.Create(windowSize, outStream);
			rc.Init(inStream);
			// One 0x300-entry block per literal context; with lc 3 and lp 0 that is 8 blocks.
			literal = new BitDecoder[0x300 << (lc + lp)];
			BitDecoder[][] all = { isMatch, isRep, isRepG0, isRepG1, isRepG2, isRep0Long, posDecoders, literal };
			foreach (BitDecoder[] probs in all)
			{
				Init(probs);
			}
			for (int i = 0; i < 4; i++)
			{
				posSlotDecoder[i] = new BitTreeDecoder(6);
				posSlotDecoder[i].Init();
			}
			alignDecoder.Init();
			lenDecoder.Init(1u << pb);
			repLenDecoder.Init(1u << pb);
			uint pbMask = (1u << pb) - 1;
			uint lpMask = (1u << lp) - 1;
			uint state = 0u;
			uint rep0 = 0u, rep1 = 0u, rep2 = 0u, rep3 = 0u;
			while (outSize < 0 || outWindow.TotalPos < outSize)
			{
				uint posState = (uint)outWindow.TotalPos & pbMask;
				if (isMatch[(state << 4) + posState].Decode(rc) == 0)
				{
					uint prevByte = outWindow.TotalPos > 0 ? outWindow.GetByte(0u) : 0u;
					// With lc 3 and lp 0, a previous byte 0xC8 selects context 0xC8 >> 5 = 6.
					int probsBase = 0x300 * (int)((((uint)outWindow.TotalPos & lpMask) << lc) + (prevByte >> (8 - lc)));
					uint symbol = 1u;
					// After a match the byte at rep0 steers each bit until a decoded bit differs
					// from it; the rest decodes plainly.
					if (state >= 7)
					{
						uint matchByte = outWindow.GetByte(rep0);
						while (symbol < 0x100)
						{
							uint matchBit = (matchByte >> 7) & 1;
							matchByte <<= 1;
							uint bit = literal[probsBase + ((1 + matchBit) << 8) + symbol].Decode(rc);
							symbol = (symbol << 1) | bit;
							if (matchBit != bit)
							{
								break;
							}
						}
					}
					while (symbol < 0x100)
					{
						symbol = (symbol << 1) | literal[probsBase + symbol].Decode(rc);
					}
					outWindow.PutByte((byte)symbol);
					// Example: after a literal, state 8 becomes 5 and state 10 becomes 4.
					state = state < 4 ? 0u : (state < 10 ? state - 3 : state - 6);
					continue;
				}
				uint len;
				if (isRep[state].Decode(rc) == 1)
				{
					if (outWindow.TotalPos == 0)
					{
						throw new DataErrorException();
					}
					if (isRepG0[state].Decode(rc) == 0)
					{
						if (isRep0Long[(state << 4) + posState].Decode(rc) == 0)
						{
							// A short repeat: one byte from rep0, with no length.
							state = state < 7 ? 9u : 11u;
							outWindow.PutByte(outWindow.GetByte(rep0));
							continue;
						}
					}
					else
					{
						// The chosen distance moves to rep0 and the newer ones shift down one
						// place, so rep0 to rep3 stay most recent first.
						uint distance;
						if (isRepG1[state].Decode(rc) == 0)
						{
							distance = rep1;
						}
						else
						{
							if (isRepG2[state].Decode(rc) == 0)
							{
								distance = rep2;
							}
							else
							{
								distance = rep3;
								rep3 = rep2;
							}
							rep2 = rep1;
						}
						rep1 = rep0;
						rep0 = distance;
					}
					len = repLenDecoder.Decode(rc, posState);
					state = state < 7 ? 8u : 11u;
				}
				else
				{
					rep3 = rep2;
					rep2 = rep1;
					rep1 = rep0;
					len = lenDecoder.Decode(rc, posState);
					state = state < 7 ? 7u : 10u;
					rep0 = DecodeDistance(len);
					if (rep0 == 0xFFFFFFFFu)
					{
						// The end marker; a clean stream ends with Code 0.
						if (rc.Code != 0)
						{
							throw new DataErrorException();
						}
						break;
					}
					// A distance reaching before the start of output or beyond the window is
					// corrupt.
					if (rep0 >= outWindow.TotalPos || rep0 >= windowSize)
					{
						throw new DataErrorException();
					}
				}
				// Lengths are coded minus 2, so the shortest copy is 2 bytes.
				len += 2;
				if (outSize >= 0 && outWindow.TotalPos + len > outSize)
				{
					throw new DataErrorException();
				}
				outWindow.CopyBlock(rep0, len);
			}
			outWindow.Flush();
		}

		private uint DecodeDistance(uint len)
		{
			uint posSlot = posSlotDecoder[Math.Min(len, 3u)].Decode(rc);
			if (posSlot < 4)
			{
				return posSlot;
			}
			// Example: slot 9 gives 3 extra bits over base (2 | 1) << 3 = 24, so distances 24 to
			// 31.
			int numDirectBits = (int)(posSlot >> 1) - 1;
			uint distance = (2 | (posSlot & 1)) << numDirectBits;
			if (posSlot < kEndPosModelIndex)
			{
				return distance + BitTreeDecoder.ReverseDecode(posDecoders, distance - posSlot, rc, numDirectBits);
			}
			// From slot 14 the middle bits come unmodelled and the low four from alignDecoder.
			distance += rc.DecodeDirectBits(numDirectBits - 4) << 4;
			return distance + alignDecoder.ReverseDecode(rc);
		}
	}
}
