// スタブ: NuGet の Blake3 パッケージ (Blake3.Hasher / Blake3.Hash) の代わり。
// Blake3 パッケージは net7.0/net8.0 向けしか無く、net48 のプログラムからは読めないので、
// 計算は BouncyCastle.Cryptography の Blake3Digest (32 バイトのダイジェスト) に任せる。
using System;
using Org.BouncyCastle.Crypto.Digests;

namespace Blake3
{
    public class Hasher
    {
        private readonly Blake3Digest digest = new Blake3Digest();

        public static Hasher New()
        {
            return new Hasher();
        }

        public void Update(ReadOnlySpan<byte> data)
        {
            byte[] buffer = data.ToArray();
            digest.BlockUpdate(buffer, 0, buffer.Length);
        }

        public Hash Finalize()
        {
            byte[] bytes = new byte[digest.GetDigestSize()];
            // DoFinal resets the digest here, so later Updates start afresh; Blake3's Finalize
            // keeps the hasher state.
            digest.DoFinal(bytes, 0);
            return new Hash(bytes);
        }
    }

    public class Hash
    {
        private readonly byte[] bytes;

        public Hash(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public ReadOnlySpan<byte> AsSpan()
        {
            return bytes;
        }
    }
}
