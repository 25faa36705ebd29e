namespace Draravo.LiMA_NG.HardwareAbstraction
{
    /// <summary>
    /// Password hashing. The platform subclass does the hashing and publishes itself through
    /// Instance in Initialize.
    /// </summary>
    public abstract class Cryptography
    {
        /// <summary>
        /// A fixed salt, the same on every call, so one password always gives the same hash with it;
        /// the password hashes sent to the server take a new random salt each instead.
        /// </summary>
        private static readonly byte[] defaultSalt =
        {
            0x4C, 0x69, 0x4D, 0x41, 0x2D, 0x4E, 0x47, 0x2D, 0x53, 0x61, 0x6C, 0x74, 0x2D, 0x30, 0x30, 0x31
        };

        public static Cryptography Instance { get; protected set; }

        /// <summary>
        /// A copy of the default salt, so no caller can change it for the others.
        /// </summary>
        public byte[] DefaultSalt
        {
            get { return (byte[])defaultSalt.Clone(); }
        }

        public abstract void Initialize();

        /// <summary>
        /// Hash of s with the given salt, iterations and size, as Base64.
        /// </summary>
        public abstract string HashAndBase64Encode(string s, byte[] salt, int iterations = 1000, int requiredHashSize = 32);
    }
}
