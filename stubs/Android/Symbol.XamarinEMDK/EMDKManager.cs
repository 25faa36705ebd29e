// Stand-in for Symbol EMDK: a device that is not here.
using Android.Content;

namespace Symbol.XamarinEMDK
{
    public partial class EMDKManager : Java.Lang.Object
    {
        public enum FEATURE_TYPE
        {
            Barcode,
            Scanandpair
        }

        public partial interface IEMDKListener
        {
            void OnClosed();

            void OnOpened(EMDKManager p0);
        }

        // The EMDK service opens at once (so the app does not wait for it); its features are not
        // here: GetInstance gives null.
        public static EMDKResults GetEMDKManager(Context context, IEMDKListener listener)
        {
            listener.OnOpened(new EMDKManager());
            return new EMDKResults { StatusCode = EMDKResults.STATUS_CODE.Success };
        }

        public virtual Java.Lang.Object GetInstance(FEATURE_TYPE featureType)
        {
            return null;
        }

        public virtual void Release(FEATURE_TYPE featureType)
        {
        }

        public virtual void Release()
        {
        }
    }
}
