using System;

namespace Audio
{
    // - ChaCha20 -
    // Bernstein ChaCha20 cipher.
    //  the state is an array of integer.
    //  the sigma value "expand 32-byte k" is in 4 integer.
    /// <summary>
    /// Provide methods to encrypt and decrypt a byte array.
    /// </summary>
    internal static class ChaCha20
    {
        /// <summary>
        /// Key stream block size in bytes. A partial last block discards the unused rest of its key
        /// stream.
        /// </summary>
        public const int BlockSize = 64;

        /// <summary>
        /// Encrypt a byte array using the ChaCha20 cipher stream.
        /// </summary>
        /// <param name="key">32 bytes (256 bits) encryption key.</param>
        /// <param name="nonce">12 bytes (96 bits) nonce.</param>
        /// <param name="counter">32-bit integer counter value.</param>
        /// <param name="data">The byte array to encrypt.</param>
        public static void Encrypt(byte[] key, byte[] nonce, int counter, byte[] data)
        {
            // This XORs data with the key stream, so the same call with the same key, nonce and
            // counter decrypts. Data is changed in place.
            Encrypt(key, nonce, counter, data, 0, data.Length);
        }

        /// <summary>
        /// Encrypt a part of a byte array using the ChaCha20 cipher stream.
        /// </summary>
        /// <param name="key">32 bytes (256 bits) encryption key.</param>
        /// <param name="nonce">12 bytes (96 bits) nonce.</param>
        /// <param name="counter">32-bit integer counter value.</param>
        /// <param name="data">The byte array to encrypt.</param>
        /// <param name="offset">The zero based position where to start encrypt data.</param>
        public static void Encrypt(byte[] key, byte[] nonce, int counter, byte[] data, int offset)
        {
            Encrypt(key, nonce, counter, data, offset, data.Length - offset);
        }

        /// <summary>
        /// Encrypt an array of byte using the ChaCha20 cipher stream.
        /// </summary>
        /// <param name="key">32 bytes (256 bits) encryption key.</param>
        /// <param name="nonce">12 bytes (96 bits) nonce.</param>
        /// <param name="counter">32-bit integer counter value.</param>
        /// <param name="data">The byte array to encrypt.</param>
        /// <param name="offset">The zero based position where to start encrypt data.</param>
        /// <param name="count">How many bytes to encrypt.</param>
        public static void Encrypt(byte[] key, byte[] nonce, int counter, byte[] data, int offset, int count)
        {
            // A null key or nonce also throws ArgumentOutOfRangeException, not
            // ArgumentNullException.
            if (key == null || key.Length != 32)
                throw new ArgumentOutOfRangeException(Resources.ChunkNames.KeyParamName());
            if (nonce == null || nonce.Length != 12)
                throw new ArgumentOutOfRangeException(Resources.ChunkNames.NonceParamName());

            uint[] state = new uint[16];

            // "expand 32-byte k" in LittleEndian order.
            state[0] = 0x61707865;
            state[1] = 0x3320646e;
            state[2] = 0x79622d32;
            state[3] = 0x6b206574;

            // Encryption key
            state[4] = ToUInt32(key, 0);
            state[5] = ToUInt32(key, 4);
            state[6] = ToUInt32(key, 8);
            state[7] = ToUInt32(key, 12);
            state[8] = ToUInt32(key, 16);
            state[9] = ToUInt32(key, 20);
            state[10] = ToUInt32(key, 24);
            state[11] = ToUInt32(key, 28);

            // 32-bit Counter
            state[12] = (uint)counter;

            // Nonce
            state[13] = ToUInt32(nonce, 0);
            state[14] = ToUInt32(nonce, 4);
            state[15] = ToUInt32(nonce, 8);

            // A count of zero or less writes nothing.
            int end = offset + count;
            while (offset < end)
            {
                // Block works on a copy, so state changes only through the counter below.
                uint[] keyStream = state.Clone() as uint[];
                Block(keyStream);

                // Each call starts a fresh block at counter. Splitting a message over several
                // calls matches a single call only if every piece but the last is a multiple of 64
                // bytes and counter advances by the blocks already used.
                int blockLength = count > 64 ? 64 : count;
                for (int i = 0; i < blockLength; i++)
                {
                    // Key stream bytes come out little-endian within each word: byte i is byte i %
                    // 4 of word i / 4.
                    byte streamByte = (byte)(keyStream[i / 4] >> ((i % 4) * 8));
                    data[offset + i] = (byte)(data[offset + i] ^ streamByte);
                }
                offset += blockLength;
                count -= blockLength;

                // The counter wraps to 0 after 2^32 blocks, which repeats the key stream.
                state[12]++;
            }
        }

        /// <summary>
        /// Return a uint from a byte arrays.
        /// First byte make the LSB.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        private static uint ToUInt32(byte[] data, int offset)
        {
            // Reads little-endian regardless of the platform's byte order.
            return (((uint)data[offset]) | (((uint)data[offset + 1]) << 8) | (((uint)data[offset + 2]) << 16) | (((uint)data[offset + 3]) << 24));
        }

        private static void QuarterRound(ref uint a, ref uint b, ref uint c, ref uint d)
        {
            a = a + b;
            d = d ^ a;
            d = (d << 16) | (d >> 16);

            c = c + d;
            b = b ^ c;
            b = (b << 12) | (b >> 20);

            a = a + b;
            d = d ^ a;
            d = (d << 8) | (d >> 24);

            c = c + d;
            b = b ^ c;
            b = (b << 7) | (b >> 25);
        }
        /// <summary>
        /// Adding the input words back after the rounds keeps the block from being run backwards to
        /// the key.
        /// </summary>
        private static void Block(uint[] state)
        {
            uint[] working = state.Clone() as uint[];

            // For 20 iterations
            for (int round = 0; round < 10; round++)
            {
                // Column round.
                QuarterRound(ref working[0], ref working[4], ref working[8], ref working[12]);
                QuarterRound(ref working[1], ref working[5], ref working[9], ref working[13]);
                QuarterRound(ref working[2], ref working[6], ref working[10], ref working[14]);
                QuarterRound(ref working[3], ref working[7], ref working[11], ref working[15]);

                // Diagonal round.
                QuarterRound(ref working[0], ref working[5], ref working[10], ref working[15]);
                QuarterRound(ref working[1], ref working[6], ref working[11], ref working[12]);
                QuarterRound(ref working[2], ref working[7], ref working[8], ref working[13]);
                QuarterRound(ref working[3], ref working[4], ref working[9], ref working[14]);
            }

            // Final addition
            for (int i = 0; i < 16; i++)
                state[i] += working[i];
        }
    }
}
