using System;

namespace Draravo.LiMA_NG.Integration.Communication
{
    public partial class LiMAv1Protocol:  IProtocol
    {
        /// <summary>
        /// Protocol identifier reported by this protocol implementation.
        /// </summary>
        public String Version => "LiMAv1";
    }
}
