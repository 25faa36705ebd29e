/*
 * Signals a failed material lookup and carries, in Result, which search key found nothing or that
 * GTIN lookup is unsupported; both constructors set it, the second also keeping an inner
 * exception.
 */
using System;

namespace Draravo.LiMA_NG.Common.LiMA_NGExceptions
{
    public class MaterialNotFoundException : Exception
    {
        public MaterialNotFoundException(string message, Reason r) : base(message)
        {
            this.Result = r;
        }

        public MaterialNotFoundException(string message, Exception e, Reason r) : base(message, e)
        {
            this.Result = r;
        }

        public Reason Result
        {
            get;
            private set;
        }

        public enum Reason : int
        {
            NotFoundByMaterialNumber = 0,
            NotFoundByMaterialId = 1,
            NotFoundByMaterialDescription = 2,
            NotFoundByGTIN = 3,
            GTINNotSupported = 4
        }
    }
}
