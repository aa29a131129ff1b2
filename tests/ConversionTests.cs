/*
 * Checks NeoSession's UTF-16 and UTF-8 converters on raw pointers, reading each result up to and
 * including its zero terminator.
 */
using NeoCoreLib;
using Xunit;

namespace Analysis.Tests
{
	public unsafe class ConversionTests
	{
		private static ushort[] ToUtf16(byte[] utf8, int bBigEndian)
		{
			int count;
			ushort* result;
			// The array is one byte longer than the input, and new arrays are zeroed, so the
			// converter sees a terminated string.
			fixed (byte* p = new byte[utf8.Length + 1])
			{
				for (int i = 0; i < utf8.Length; i++)
					p[i] = utf8[i];
				result = NeoSession.utf8_to_utf16be((sbyte*)p, &count, bBigEndian);
			}
			ushort[] units = new ushort[count + 1];
			for (int i = 0; i <= count; i++)
				units[i] = result[i];
			return units;
		}

		[Fact]
		public void Utf16ToUtf8EncodesOneTwoAndThreeBytesAndCountsWithoutTheTerminator()
		{
			int count;
			sbyte* result;
			fixed (char* p = "A\u00E9\u4E2D")
				result = NeoSession.utf16be_to_utf8((ushort*)p, &count);
			// U+0041, U+00E9 and U+4E2D take one, two and three bytes, six in all before the
			// terminator.
			Assert.Equal(6, count);
			byte[] bytes = new byte[count + 1];
			for (int i = 0; i <= count; i++)
				bytes[i] = (byte)result[i];
			Assert.Equal(new byte[] { 0x41, 0xC3, 0xA9, 0xE4, 0xB8, 0xAD, 0 }, bytes);
			Assert.Equal(new ushort[] { 0x41, 0xE9, 0x4E2D, 0 }, ToUtf16(new byte[] { 0x41, 0xC3, 0xA9, 0xE4, 0xB8, 0xAD }, 1));
		}

		[Fact]
		public void Utf8ToUtf16SwapsTheBytesOfEachUnitWhenNotBigEndian()
		{
			Assert.Equal(new ushort[] { 0x4100, 0xE900, 0x2D4E, 0 }, ToUtf16(new byte[] { 0x41, 0xC3, 0xA9, 0xE4, 0xB8, 0xAD }, 0));
		}

		[Fact]
		public void Utf8ToUtf16KeepsACutOffSequenceAsOneUnitWithItsMissingBitsZero()
		{
			// E4 B8 lacks its third byte: 0x4 shifted by 12 is 0x4000 and 0x38 shifted by 6 is
			// 0xE00, giving 0x4E00.
			Assert.Equal(new ushort[] { 0x41, 0x4E00, 0 }, ToUtf16(new byte[] { 0x41, 0xE4, 0xB8 }, 1));
		}
	}
}
