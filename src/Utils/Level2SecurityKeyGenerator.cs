/*
 * Creates random passwords of 9 to 13 characters from a 59-character alphabet. Every random choice
 * comes from a cryptographic generator and goes through rejection sampling, so each index is
 * equally likely.
 */
using System.Security.Cryptography;

namespace privaLia.Utils {
    public static class Level2SecurityKeyGenerator {
        private const string Characters = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz23456789!#";

        public static string Generate() {
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create()) {
                int maxPasswordBonusLength = 5;
                // GetRandomIndex with 5 yields 0 to 4, and adding 9 gives a length of 9 to 13.
                char[] password = new char[GetRandomIndex(generator, maxPasswordBonusLength) + 9];
                for (int position = 0; position < password.Length; position++) {
                    password[position] = Characters[GetRandomIndex(generator, Characters.Length)];
                }
                return new string(password);
            }
        }

        private static int GetRandomIndex(RandomNumberGenerator random, int maxExclusive) {
            // Bytes at or above the limit are drawn again. For 59 characters, 256 % 59 is 20, so
            // bytes 236–255 are discarded and each index keeps exactly 4 byte values. maxExclusive
            // must be between 1 and 256; 0 causes a division by zero.
            int limit = 256 - (256 % maxExclusive);
            byte[] buffer = new byte[1];  
            do {
                random.GetBytes(buffer);
            } while (buffer[0] >= limit);

            return buffer[0] % maxExclusive;
        }
    }
}
