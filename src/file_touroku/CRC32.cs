/*
 * Computes the standard reflected CRC-32 of a byte array; the constructor builds a 256-entry
 * lookup table once and Calc reuses it.
 */
using System;

namespace file_touroku
{
    public class CRC32
    {
        private const int TABLE_LENGTH = 256; // 2^8
        // フィールド
        private UInt32[] crcTable; // テーブル
        // コンストラクタ
        public CRC32()
        {
            // 初期化
            BuildCRC32Table();
        }

        // テーブルを作成するメソッド
        private void BuildCRC32Table()
        {
            crcTable = new UInt32[TABLE_LENGTH];
            for (UInt32 i = 0; i < TABLE_LENGTH; i++)
            {
                UInt32 crcValue = i;
                for (int j = 0; j < 8; j++)
                {
                    if ((crcValue & 0x00000001) == 0) // false
                    {
                        crcValue >>= 1;
                    }
                    else // true
                    {
                        // A set low bit means the divisor applies, so the reflected polynomial is
                        // XORed in after the shift.
                        crcValue = 0xEDB88320 ^ (crcValue >> 1); // CRCのアルゴリズム
                    }
                }
                crcTable[i] = crcValue; // テーブルに要素を追加
            }
        }
        public UInt32 Calc(byte[] buf)
        {
            UInt32 crcValue = 0xFFFFFFFF; // crc値

            for (int i = 0; i < buf.Length; i++)
            {
                // Low byte of the running CRC XOR the input byte selects the precomputed eight-bit
                // step.
                byte index = (byte)((crcValue & 0xFF) ^ buf[i]);
                crcValue = (crcValue >> 8) ^ crcTable[index];
            }
            // Inverting undoes the all-ones start; an empty array gives 0.
            return (UInt32)~crcValue;
        }
    }
}
