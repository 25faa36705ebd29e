/*
 * Converts result data between a string dictionary and an Android Bundle that stores it as two
 * parallel string lists, "keys" and "values". ToBundle writes them by index, so {a:1, b:2} becomes
 * keys [a, b] and values [1, 2]. This relies on a Dictionary enumerating Keys and Values in
 * matching order. The private Bundle constructor rebuilds the dictionary pair by pair.
 */
using Android.OS;
using System;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid
{
    // Bundle object depends on platform
    public class LNGActivityResultBundleDroid : LNGActivityResultBundle
    {
        private LNGActivityResultBundleDroid()
        { }

        /// <summary>
        /// A null bundle, missing lists or lists of different lengths are rejected with an
        /// exception, and a repeated key also throws from Dictionary.Add.
        /// </summary>
        private LNGActivityResultBundleDroid (Bundle bundle)
        {
            if (bundle != null)
            {
                var keys = bundle.GetStringArrayList("keys");
                var values = bundle.GetStringArrayList("values");
                if (keys != null && values != null)
                {
                    if (keys.Count == values.Count)
                    {
                        Content = new Dictionary<string, string>();

                        for (int i = 0; i < keys.Count; i++)
                        {
                            Content.Add(keys[i], values[i]);
                        }
                    }
                    else
                    {
                        throw new Exception("Number of keys must correspont to the number of values!");
                    }
                }
                else
                {
                    throw new Exception("Bundle expected to have lists of keys and values!");
                }
            }
            else
            {
                throw new Exception("Non null bundle object expected!");
            }
        }

        public static void Initialize()
        {
            LNGActivityResultBundle.Instance = new LNGActivityResultBundleDroid();
        }

        public override object ToBundle()
        {
            var bundle = new Bundle();

            bundle.PutStringArrayList("keys", new List<string>(Content.Keys));
            bundle.PutStringArrayList("values", new List<string>(Content.Values));

            return bundle;
        }

        /// <summary>
        /// A null platform bundle gives an empty dictionary rather than an error. A Bundle is
        /// parsed by the constructor, and any other type throws NotSupportedException naming that
        /// type.
        /// </summary>
        protected override LNGActivityResultBundle InstantiateBundle(object platformSpecificBundle)
        {
            if (platformSpecificBundle == null)
                return new LNGActivityResultBundleDroid { Content = new Dictionary<string, string>() };

            if (platformSpecificBundle is Bundle)
            {
                return new LNGActivityResultBundleDroid(platformSpecificBundle as Bundle); ;
            }

            throw new NotSupportedException("Not supported type for LNGActivityResultBundle: " + platformSpecificBundle.GetType().ToString());
        }
    }
}
