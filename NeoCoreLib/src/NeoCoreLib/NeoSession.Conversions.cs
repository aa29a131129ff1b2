/*
 * Converts strings held in native memory between 16-bit code units and UTF-8 bytes, and converts a
 * managed string to native UTF-8. Each public conversion runs its worker twice: first with a null
 * buffer to count, then into a zeroed calloc block sized from that count. The release helpers pair
 * each kind of buffer with a matching release call. ReleaseBuffer returns buffers through the
 * session's connection.
 */
using std;
using System;
using System.Text;

namespace NeoCoreLib
{
    public partial class NeoSession : IDisposable
    {
        /// <summary>
        /// ReleaseBuffer hands buffers back to the native side through this connection.
        /// </summary>
        protected unsafe SessionManagedNeoConnection* connection;
        protected unsafe sbyte* host;
        protected unsafe sbyte* uid;
        protected int ip;
        protected unsafe sbyte* pwd;

        public NeoSession()
        {
        }

        /// <summary>
        /// Free the result with FreeString(sbyte*), which matches the calloc used here. *nBytesOut
        /// receives the byte count without the terminator.
        /// </summary>
        public unsafe static sbyte* utf16be_to_utf8(ushort* pUcsStr, int* nBytesOut)
        {
            sbyte* pUtf8Str;
            int num = (int)Module.wcslen(pUcsStr);
            *nBytesOut = NeoSession.utf16be_to_utf8_sub(null, pUcsStr, num, 1);
            // calloc zeroes the block; the second pass writes its terminator at index *nBytesOut,
            // which lies within the 3 spare bytes.
            pUtf8Str = (sbyte*)Module.calloc((uint)(*nBytesOut + 3), 1);
            NeoSession.utf16be_to_utf8_sub(pUtf8Str, pUcsStr, num, 0);
            return pUtf8Str;
        }

        /// <summary>
        /// Free the result with FreeString(ushort*). *nNumOut receives the unit count; the extra
        /// unit holds the terminator.
        /// </summary>
        public unsafe static ushort* utf8_to_utf16be(sbyte* pUtf8Str, int* nNumOut, int bBigEndian)
        {
            ushort* pUcs2Vec;
            int num = (int)Module.strlen(pUtf8Str);
            *nNumOut = NeoSession.utf8_to_utf16be_sub(null, pUtf8Str, num, 1, bBigEndian);
            pUcs2Vec = (ushort*)Module.calloc((uint)(*nNumOut + 1), 2);
            NeoSession.utf8_to_utf16be_sub(pUcs2Vec, pUtf8Str, num, 0, bBigEndian);
            return pUcs2Vec;
        }

        /// <summary>
        /// Encodes each unit by its numeric value: up to 127 takes one byte, up to 2047 two,
        /// anything higher three. When bCountOnly is nonzero, pUtf8 is never touched and may be
        /// null.
        /// </summary>
        private unsafe static int utf16be_to_utf8_sub(sbyte* pUtf8, ushort* pUcs2, int nUcsNum, int bCountOnly)
        {
            int num = 0;
            for (int i = 0; i < nUcsNum; i++)
            {
                if (pUcs2[i] <= 127)
                {
                    if (bCountOnly == 0)
                    {
                        pUtf8[num] = (sbyte)(pUcs2[i] & 127);
                    }
                    num++;
                }
                else if (pUcs2[i] <= 2047)
                {
                    if (bCountOnly == 0)
                    {
                        // For 0xE9 (233): (233 & 1984) >> 6 = 3, giving 195 (0xC3), and 233 & 63 =
                        // 41, giving 169 (0xA9).
                        pUtf8[num] = (sbyte)(((pUcs2[i] & 1984) >> 6) | 192);
                        pUtf8[num + 1] = (sbyte)((pUcs2[i] & 63) | 128);
                    }
                    num += 2;
                }
                else
                {
                    if (bCountOnly == 0)
                    {
                        // For 0x20AC: the top 4 bits give 0xE2, the middle 6 give 0x82 and the low
                        // 6 give 0xAC.
                        pUtf8[num] = (sbyte)(((pUcs2[i] & 61440) >> 12) | 224);
                        pUtf8[num + 1] = (sbyte)(((pUcs2[i] & 4032) >> 6) | 128);
                        pUtf8[num + 2] = (sbyte)((pUcs2[i] & 63) | 128);
                    }
                    num += 3;
                }
            }
            if (bCountOnly == 0)
            {
                pUtf8[num] = 0;
            }
            return num;
        }

        /// <summary>
        /// The lead byte alone picks the step: bit 7 clear takes 1 byte, 110xxxxx takes 2, and any
        /// other lead byte takes 3. Exactly one unit is produced per step.
        /// </summary>
        private unsafe static int utf8_to_utf16be_sub(ushort* pUcs2, sbyte* pUtf8, int nUtf8Num, int bCountOnly, int bBigEndian)
        {
            int num = 0;
            for (int i = 0; i < nUtf8Num;)
            {
                // pUtf8[i] is promoted to int with its sign, but masking with 128 still isolates
                // bit 7.
                if ((pUtf8[i] & 128) == 0)
                {
                    if (bCountOnly == 0)
                    {
                        pUcs2[num] = (ushort)(pUtf8[i] & 127);
                    }
                    i++;
                }
                else if ((pUtf8[i] & 224) == 192)
                {
                    if (bCountOnly == 0)
                    {
                        pUcs2[num] = (ushort)((pUtf8[i] & 31) << 6);
                        // If the text ends in the middle of a sequence, the missing bytes are
                        // skipped and contribute 0.
                        if (i + 1 < nUtf8Num)
                        {
                            pUcs2[num] = (ushort)(pUcs2[num] | (pUtf8[i + 1] & 63));
                        }
                    }
                    i += 2;
                }
                else
                {
                    if (bCountOnly == 0)
                    {
                        pUcs2[num] = (ushort)((pUtf8[i] & 15) << 12);
                        if (i + 1 < nUtf8Num)
                        {
                            pUcs2[num] = (ushort)(pUcs2[num] | ((pUtf8[i + 1] & 63) << 6));
                        }
                        if (i + 2 < nUtf8Num)
                        {
                            pUcs2[num] = (ushort)(pUcs2[num] | (pUtf8[i + 2] & 63));
                        }
                    }
                    i += 3;
                }
                // The two bytes of the unit are swapped only when bBigEndian is 0, so 0x00E9
                // becomes 0xE900.
                if (bCountOnly == 0 && bBigEndian == 0)
                {
                    sbyte b = (sbyte)((pUcs2[num] & 65280) >> 8);
                    sbyte b2 = (sbyte)(pUcs2[num] & 255);
                    pUcs2[num] = (ushort)((b2 << 8) | (b & 255));
                }
                num++;
            }
            if (bCountOnly == 0)
            {
                pUcs2[num] = 0;
            }
            return num;
        }

        /// <summary>
        /// Returns a zero-terminated UTF-8 copy of src in a block from Module.AllocateBuffer.
        /// DeleteString releases such blocks through Module.DeleteBuffer.
        /// </summary>
        private unsafe sbyte* unicode2utf8(string src)
        {
            sbyte* pvar;
            int srcNum;
            int i;
            byte[] buf;
            UTF8Encoding pUtf8Encoding = null;
            buf = null;

            pUtf8Encoding = new UTF8Encoding();

            srcNum = src.Length;
            srcNum = srcNum * 4; // 因為可能全部都要用 ucs4 來表示,因此須配置足夠的空間
            buf = new byte[srcNum];
            // A new byte array is already zeroed, so this leaves the contents unchanged.
            buf.Initialize();

            srcNum = src.Length;
            // srcNum now holds the actual UTF-8 byte count, which sizes the native block and the
            // copy loop.
            srcNum = pUtf8Encoding.GetBytes(src, 0, srcNum, buf, 0);
            pvar = (sbyte*)Module.AllocateBuffer((uint)(srcNum + 1));
            pvar[srcNum] = 0;

            for (i = 0; i < srcNum; i++)
            {
                pvar[i] = (sbyte)buf[i];
            }

            return pvar;
        }

        /// <summary>
        /// Null is ignored; anything else goes to Module.DeleteBuffer.
        /// </summary>
        private unsafe void DeleteString(sbyte* target)
        {
            if (target != null)
            {
                Module.DeleteBuffer(target);
            }
        }

        /// <summary>
        /// Matches the calloc in utf8_to_utf16be; null is ignored.
        /// </summary>
        private unsafe void FreeString(ushort* target)
        {
            if (target != null)
            {
                Module.free(target);
            }
        }

        /// <summary>
        /// Matches the calloc in utf16be_to_utf8; null is ignored.
        /// </summary>
        private unsafe void FreeString(sbyte* target)
        {
            if (target != null)
            {
                Module.free(target);
            }
        }

        /// <summary>
        /// A non-null buffer is returned through ConnectionReleaseBuffer on this session's
        /// connection.
        /// </summary>
        private unsafe void ReleaseBuffer(sbyte* resultXml)
        {
            if (resultXml != null)
            {
                Module.ConnectionReleaseBuffer(connection, resultXml);
            }
        }
    }
}
