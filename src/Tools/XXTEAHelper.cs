/*
 * Encrypts and decrypts byte arrays with XXTEA using a 128-bit key. The byte methods pack the data
 * into little-endian 32-bit words. Encryption appends the original byte length as an extra word,
 * so decryption can cut the padding off again. The uint[] methods run the rounds in place. String
 * keys become UTF-16 bytes first; key words past the fourth are never indexed, and shorter keys
 * are zero-padded.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Tools
{
    /// <summary>
    /// XXTEA加解密算法
    /// </summary>
    public class XXTEAHelper
    {
        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="data">需要加密的数据</param>
        /// <param name="key">密钥</param>
        /// <returns>加密后的数据</returns>
        public static byte[] Encrypt(byte[] data, string key)
        {
            // Encoding.Unicode gives two bytes per character, so eight characters fill the 16-byte
            // key.
            byte[] keys = Encoding.Unicode.GetBytes(key);
            return Encrypt(data, keys);
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="Data">需要加密的数据</param>
        /// <param name="Key">密钥</param>
        /// <returns>加密后的数据</returns>
        public static byte[] Encrypt(byte[] Data, byte[] Key)
        {
            // Empty input is returned as the same array, without being encrypted.
            if (Data.Length == 0)
                return Data;
            // The data gets a length word and the key does not. Every output word is kept, so, for
            // example, 5 input bytes become 2 words plus the length word, which is 12 bytes out.
            return ToByteArray(Encrypt(ToUInt32Array(Data, true), ToUInt32Array(Key, false)), false);
        }
        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="Data">需要解密的数据</param>
        /// <param name="key">密钥</param>
        /// <returns>解密后的数据</returns>
        public static byte[] Decrypt(byte[] Data, string key)
        {
            byte[] keys = Encoding.Unicode.GetBytes(key);
            return Decrypt(Data, keys);
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="Data">需要解密的数据</param>
        /// <param name="Key">密钥</param>
        /// <returns>解密后的数据</returns>
        public static byte[] Decrypt(byte[] Data, byte[] Key)
        {
            if (Data.Length == 0)
                return Data;
            // The ciphertext words are unpacked as they are. After decryption, the last word is
            // read as the original length, so 12 bytes in with a stored length of 5 return 5
            // bytes.
            return ToByteArray(Decrypt(ToUInt32Array(Data, false), ToUInt32Array(Key, false)), true);
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="v">数值数组</param>
        /// <param name="k">key数组</param>
        public static uint[] Encrypt(uint[] v, uint[] k)
        {
            int n = (v.Length - 1);
            // Arrays of fewer than two words are returned unchanged. Non-empty byte input always
            // reaches two words once the length word is added.
            if (n < 1)
                return v;
            if (k.Length < 4)
            {
                // A key shorter than four words is copied into a zero-filled four-word key.
                uint[] Key = new uint[4];
                k.CopyTo(Key, 0);
                k = Key;
            }
            uint z = v[n], y = v[0], delta = 0x9E3779B9, sum = 0, e;
            // The round count is 6 + 52/(n+1) for n+1 words. For example, 3 words give 6 + 17 = 23
            // rounds, so short inputs get more rounds.
            int p, q = 6 + 52 / (n + 1);
            while (q-- > 0)
            {
                sum += delta;
                // e takes bits 2 and 3 of sum; XORed with the word index, it picks which of the
                // four key words is mixed in.
                e = sum >> 2 & 3;
                for (p = 0; p < n; p++)
                {
                    y = v[p + 1];
                    // Each word is mixed with z, its already-updated previous word, and y, its
                    // next word, so the update order matters and v is changed in place.
                    z = v[p] += (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
                }
                y = v[0];
                // The last word wraps around and uses the first word as its next neighbour; p
                // equals n here.
                z = v[n] += (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
            }
            return v;
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="v">数值数组</param>
        /// <param name="k">key数组</param>
        public static uint[] Decrypt(uint[] v, uint[] k)
        {
            int n = (v.Length - 1);
            if (n < 1)
                return v;
            if (k.Length < 4)
            {
                uint[] Key = new uint[4];
                k.CopyTo(Key, 0);
                k = Key;
            }
            uint z = v[n], y = v[0], delta = 0x9E3779B9, sum, e;
            int p, q = 6 + 52 / (n + 1);

            // Sum starts at the value encryption ended with, rounds times delta modulo 2^32, using
            // a long multiply to avoid overflow. It counts back to zero, giving the same number of
            // rounds.
            sum = (uint)(q * (long)delta);
            while (sum != 0)
            {
                e = sum >> 2 & 3;
                // Words are walked backwards so each encryption step is undone in reverse; y is
                // the next word, which is already restored.
                for (p = n; p > 0; p--)
                {
                    z = v[p - 1];
                    y = v[p] -= (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
                }
                z = v[n];
                // p is 0 here, so the key word for the first word is chosen as it was during
                // encryption.
                y = v[0] -= (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
                sum -= delta;
            }
            return v;
        }

        /// <summary>
        /// 将 Byte 数组转换为四个八位数值的数组
        /// </summary>
        /// <param name="Data">利用 System.Text.UTF8Encoding 编码后得到的 Byte[] 数组</param>
        /// <param name="IncludeLength">是否包含转换后数组的数组长度</param>
        private static uint[] ToUInt32Array(byte[] Data, bool IncludeLength)
        {
            // The byte count is rounded up to whole words; for example, 5 bytes give 2 words.
            int n = ((((Data.Length & 3) == 0) ? (Data.Length >> 2) : ((Data.Length >> 2) + 1)));
            uint[] Result;
            if (IncludeLength)
            {
                Result = new uint[n + 1];
                // The original byte count is kept in an extra last word.
                Result[n] = (uint)Data.Length;
            }
            else
                Result = new uint[n];
            n = Data.Length;
            for (int i = 0; i < n; i++)
                Result[i >> 2] |= (uint)Data[i] << ((i & 3) << 3);
            return Result;
        }

        /// <summary>
        /// 将 UInt32[] 转换为 Byte[]
        /// </summary>
        /// <param name="Data">要转换的 UInt32[] </param>
        /// <param name="IncludeLength">转换后的 Byte[] 数组是否包含源数据长度</param>
        private static byte[] ToByteArray(uint[] Data, bool IncludeLength)
        {
            int n;
            if (IncludeLength)
                n = (int)Data[Data.Length - 1];
            else
                n = Data.Length << 2;
            byte[] Result = new byte[n];
            for (int i = 0; i < n; i++)
                Result[i] = (byte)(Data[i >> 2] >> ((i & 3) << 3));
            return Result;
        }
    }
}
