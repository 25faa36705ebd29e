/*
 * Pairs an integer id with a display name as a Java object, so it can be held by Android
 * components that take Java objects, such as spinner adapters. ToString returns the name for
 * display, and two pairs are equal when they have the same runtime type, name and id.
 */
using Java.Lang;

namespace Draravo.LiMA_NG.Droid.Common
{
    public class LNGSpinnerKeyValuePair : Object
    {
        private int id;
        private string name;

        public LNGSpinnerKeyValuePair (int id, string name) 
        {
            this.id = id;
            this.name = name;
        }

        public int GetId ()
        {
            return id;
        }

        public void SetId(int id)
        {
            this.id = id;
        }

        public string GetName ()
        {
            return name;
        }

        public void SetName(string name)
        {
            this.name = name;
        }

        public override string ToString ()
        {
            return this.name;
        }

        /// <summary>
        /// Both name and id must match; a pair of a derived type never equals a base pair because
        /// the runtime types are compared.
        /// </summary>
        public override bool Equals (object obj) 
        {
            if (obj != null && this.GetType ().Equals (obj.GetType ())) 
            {
                LNGSpinnerKeyValuePair pair = (LNGSpinnerKeyValuePair)obj;

                if (pair.GetName ().Equals (name) && (pair.GetId () == id)) 
                {
                    return true;
                }
            }

            return false;
        }
    }
}
