using System;

namespace Draravo.LiMA_NG.Common
{
    public class ProgressUpdateEventArgs: EventArgs
    {
        /// <summary>
        /// Generic data obect. The type is known by usercode and is cast appropriately.
        /// </summary>
        public object Data{get;private set;}

        public ProgressUpdateEventArgs(object data)
        {
            // The only place Data is set, so it never changes afterwards; null is stored
            // unchanged.
            Data = data;
        }
    }
}
