using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Garnovia;

namespace xpulsar.Util
{
    public static class CryptoUtil {
        public static string generateKey()
        {
            // Produces 64 uppercase letters drawn from a cryptographic random source.
            return RandomString(64, "ABCDEFGHIJKLMNOPQRSTUVWXYZ");
        }

        public static string RandomString(int length, string allowedChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ")
        {
            if (length < 0) throw new ArgumentOutOfRangeException("length", "length cannot be less than zero.");
            if (string.IsNullOrEmpty(allowedChars)) throw new ArgumentException("allowedChars may not be empty.");

            const int byteSize = 0x100;
            // Duplicate characters are removed so that repeated entries do not weight the draw.
            var allowedCharSet = new HashSet<char>(allowedChars).ToArray();
            if (byteSize < allowedCharSet.Length) {
                throw new ArgumentException(String.Format("allowedChars may contain no more than {0} characters.", byteSize));
            }

            // Guid.NewGuid and System.Random are not particularly random. By using a
            // cryptographically-secure random number generator, the caller is always
            // protected, regardless of use.
            var result = new StringBuilder();
            while (result.Length < length) {
                // Bytes are fetched in blocks of 128 and more are drawn until the length is met,
                // since discarded bytes shorten each yield.
                byte[] buf = GenerateRandom(128);
                for (var i = 0; i < buf.Length && result.Length < length; ++i) {
                    // Divide the byte into allowedCharSet-sized groups. If the
                    // random value falls into the last group and the last group is
                    // too small to choose from the entire allowedCharSet, ignore
                    // the value in order to avoid biasing the result.
                    var outOfRangeStart = byteSize - (byteSize % allowedCharSet.Length);
                    if (outOfRangeStart <= buf[i]) {
                        continue;
                    }
                    result.Append(allowedCharSet[buf[i] % allowedCharSet.Length]);
                }
            }
            return result.ToString();
        }

        public static byte[] GenerateRandom(int length)
        {
            byte[] buf = new byte[length];
            using (var rng = RandomNumberGenerator.Create()) {
                rng.GetBytes(buf);
            }
            return buf;
        }
    }
}
