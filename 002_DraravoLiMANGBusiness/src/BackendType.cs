using System;

namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// The kind of backend a country's system entry names in its type attribute (for example
    /// "LiMA5", "LiMA6", "LiMA-LT2", "NIPP-INTOUCH", "NIPP-IMPRESS", "DECOS", "VERCELLI" or
    /// "LOCATRONIC"). Case, '-' and '_' are ignored when the type is read; an unknown type throws.
    /// </summary>
    public class BackendType
    {
        public enum BackendTypes
        {
            LIMA,
            BACKEND_LIMA_LT2,
            DECOS,
            VERCELLI,
            LOCATRONIC,
            BACKEMD_NIPP_INTOUCH,
            BACKEND_NIPP_IMPRESS
        }

        /// <summary>
        /// The LiMA generation (5 or 6) for a LiMA backend, 0 for every other backend.
        /// </summary>
        private readonly int limaGeneration;

        public BackendType(string type)
        {
            string normalizedType = (type ?? string.Empty).ToUpperInvariant().Replace("-", string.Empty).Replace("_", string.Empty);
            switch (normalizedType)
            {
                case "LIMA":
                case "LIMA5":
                    TypeOfBackend = BackendTypes.LIMA;
                    limaGeneration = 5;
                    break;
                case "LIMA6":
                    TypeOfBackend = BackendTypes.LIMA;
                    limaGeneration = 6;
                    break;
                case "LIMALT2":
                    TypeOfBackend = BackendTypes.BACKEND_LIMA_LT2;
                    break;
                case "DECOS":
                    TypeOfBackend = BackendTypes.DECOS;
                    break;
                case "VERCELLI":
                    TypeOfBackend = BackendTypes.VERCELLI;
                    break;
                case "LOCATRONIC":
                    TypeOfBackend = BackendTypes.LOCATRONIC;
                    break;
                case "NIPPINTOUCH":
                    TypeOfBackend = BackendTypes.BACKEMD_NIPP_INTOUCH;
                    break;
                case "NIPPIMPRESS":
                    TypeOfBackend = BackendTypes.BACKEND_NIPP_IMPRESS;
                    break;
                default:
                    throw new ArgumentException("Unknown backend type: " + type);
            }
        }

        public BackendTypes TypeOfBackend { get; private set; }

        /// <summary>
        /// Both NIPP backends, Intouch and Impress.
        /// </summary>
        public bool IsNIPP
        {
            get { return IsIntouch || IsImpress; }
        }

        public bool IsIntouch
        {
            get { return TypeOfBackend == BackendTypes.BACKEMD_NIPP_INTOUCH; }
        }

        public bool IsImpress
        {
            get { return TypeOfBackend == BackendTypes.BACKEND_NIPP_IMPRESS; }
        }

        /// <summary>
        /// Every LiMA backend: generation five, six and LT2.
        /// </summary>
        public bool IsLiMA
        {
            get { return TypeOfBackend == BackendTypes.LIMA || TypeOfBackend == BackendTypes.BACKEND_LIMA_LT2; }
        }

        public bool IsLiMA5
        {
            get { return TypeOfBackend == BackendTypes.LIMA && limaGeneration == 5; }
        }

        public bool IsLiMA6
        {
            get { return TypeOfBackend == BackendTypes.LIMA && limaGeneration == 6; }
        }

        public override string ToString()
        {
            return limaGeneration > 0 ? TypeOfBackend.ToString() + limaGeneration : TypeOfBackend.ToString();
        }
    }
}
