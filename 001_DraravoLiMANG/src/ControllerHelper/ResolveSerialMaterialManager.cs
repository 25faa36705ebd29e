/*
 * Picks a serial-material resolver from the backend type given at construction: LiMA5 gets the
 * LiMA resolver, NIPP gets the NIPP one, and any other backend throws.
 */
using System;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Delivery;

namespace Draravo.LiMA_NG.ControllerHelper
{
    public class ResolveSerialMaterialManager
    {
        private BackendType _backend;
        public ResolveSerialMaterialManager(BackendType backend)
        {
            _backend = backend;
        }
        public ISerialMaterialResolver SerialMaterialResolver
        {
            // A new resolver is created on every read. If both flags were set, LiMA5 would win
            // because it is checked first.
            get {
                if (_backend.IsLiMA5) {
                    return new ResolveSerialMaterialLiMA();
                }
                else if (_backend.IsNIPP){
                    return new ResolveSerialMaterialNIPP();
                }
                else{
                    throw new Exception("Not implemented");
                }
            }
        }
    }
}
