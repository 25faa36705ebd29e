/*
 * Derives PBKDF2 key bytes from a string and salt via Rfc2898DeriveBytes and returns them
 * Base64-encoded; Initialize registers this object as the shared Cryptography instance.
 */
using System.Security.Cryptography;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid
{
    public class CryptographyAndroid : Cryptography
    {
        public override void Initialize()
        {
            Instance = this;
        }

        public byte[] HashString(string s, byte[] salt, int iterations = 1000, int requiredHashSize = 32)
        {
            using (var hashing = new Rfc2898DeriveBytes(s, salt, iterations))
            {
                return hashing.GetBytes(requiredHashSize);
            }
        }

        public override string HashAndBase64Encode(string s, byte[] salt, int iterations = 1000, int requiredHashSize = 32)
        {
            // With the default 32 bytes the Base64 result is 44 characters long.
            return System.Convert.ToBase64String(HashString(s, salt, iterations, requiredHashSize));
        }
    }
}
