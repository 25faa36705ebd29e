/*
 * Stores communication settings as string key/value pairs and reads them back as text or integers.
 * A missing key gives the caller's default. A protocol keeps the pack it was configured with and
 * reads it on every request, so later AddOrReplace calls affect later requests.
 */
using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Integration.Communication
{

    public class CommunicationConfigurationPack
    {

        Dictionary<string, string> config = new Dictionary<string, string>();

        public void AddOrReplace(string key, string val)
        {
            // A null value is stored as empty, so Get returns null only when the caller passes a
            // null def.
            if (val == null)
            {
                val = string.Empty;
            }

            if (config.ContainsKey(key))
            {
                config[key] = val;
                return;
            }

            config.Add(key, val);
        }

        public string Get(string key, string def = "")
        {
            string val = def;
            try
            {
                val = config[key];
                return val;
            }
            catch (KeyNotFoundException)
            {
                /* just return default value. */
                 return val;
            }
          }

        /// <summary>
        /// Only a missing key, or text that int.Parse rejects as badly formatted, falls back to
        /// def; for example "abc" and "" give def, while "8080" gives 8080.
        /// </summary>
        public int GetAsInt(string key, int def=-1)
        {
            try
            {
                string v = config[key];
                int iv = int.Parse(v);
                return iv;
            }
            catch (KeyNotFoundException)
            {
                return def;
            }
            catch (FormatException)
            {
                return def;
            }
        }

        public bool ContainsKey(string key)
        {
            return config.ContainsKey(key);
        }
    }

}
