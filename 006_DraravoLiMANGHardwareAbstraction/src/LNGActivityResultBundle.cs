using System.Collections.Generic;

namespace Draravo.LiMA_NG.HardwareAbstraction
{
    /// <summary>
    /// String key/value data a screen hands back to the workflow, independent of the platform's own
    /// bundle type. The platform subclass registers an Instance that converts to and from that
    /// type.
    /// </summary>
    public abstract class LNGActivityResultBundle
    {
        public static LNGActivityResultBundle Instance { get; protected set; }

        protected Dictionary<string, string> Content { get; set; }

        /// <summary>
        /// Reads the platform's bundle, or makes an empty bundle when none is given.
        /// </summary>
        public static LNGActivityResultBundle Create(object platformSpecificBundle = null)
        {
            return Instance.InstantiateBundle(platformSpecificBundle);
        }

        /// <summary>
        /// A key that is not in the bundle reads as null.
        /// </summary>
        public string this[string key]
        {
            get
            {
                string value;
                if (Content != null && Content.TryGetValue(key, out value))
                {
                    return value;
                }
                return null;
            }
            set
            {
                if (Content == null)
                {
                    Content = new Dictionary<string, string>();
                }
                Content[key] = value;
            }
        }

        /// <summary>
        /// The content as the platform's bundle type.
        /// </summary>
        public abstract object ToBundle();

        protected abstract LNGActivityResultBundle InstantiateBundle(object platformSpecificBundle);
    }
}
