using System;

namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// A controller's status change: started or stopped, or a location event captured or not.
    /// </summary>
    public class StatusUpdateEventArgs : EventArgs
    {
        public bool status { get; private set; }

        public StatusUpdateEventArgs(bool status)
        {
            this.status = status;
        }
    }
}
