/*
 * Defines an exception type that carries only a message string, passed unchanged to
 * System.Exception.
 */
using System;

namespace Draravo.LiMA_NG.Business
{
    public class BarcodeValidationException : Exception
    {
        public BarcodeValidationException (String msg) : base(msg)
        {
        }
    }
}
