/*
 * Sets up app-wide state when the Android process starts by asking TypefaceUtil to map the "SERIF"
 * family to a bundled font file, logging any exception instead of letting startup fail.
 */
using System;
using Android.App;
using Android.Runtime;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    [Application]
    public class LimaNGApplication : Application
    {
        /// <summary>
        /// Xamarin.Android needs this JNI-handle constructor to wrap the Java-side Application
        /// instance.
        /// </summary>
        public LimaNGApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            // If base.OnCreate throws, the font override is skipped as well; the app still
            // continues after the error is logged.
            try
            {
                base.OnCreate();
               // Runs in Application.OnCreate, before any activity is created.
               TypefaceUtil.overrideFont(this, "SERIF", "LINDEDAXOMED.ttf");
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }
}
