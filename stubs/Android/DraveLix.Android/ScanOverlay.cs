// Stand-in for the Evsanix barcode SDK's bound Java types: a device that is not here.
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Widget;

namespace DraveLix.Android
{
    public abstract partial class ScanOverlay : RelativeLayout
    {
        protected ScanOverlay(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract void SetBeepEnabled(bool p0);
        public abstract void SetCameraSwitchBackContentDescription(string p0);
        public abstract void SetCameraSwitchButtonMarginsAndSize(int p0, int p1, int p2, int p3);
        public abstract void SetCameraSwitchFrontContentDescription(string p0);
        public abstract void SetCameraSwitchImage(Bitmap p0, Bitmap p1);
        public abstract void SetCameraSwitchVisibility(int p0);
        public abstract void SetGuiStyle(int p0);
        public abstract void SetMatrixScanHighlightingColor(int p0, int p1);
        public abstract void SetMissingCameraPermissionInfoText(string p0);
        public abstract void SetProperty(string p0, Java.Lang.Object p1);
        public abstract void SetScanSoundResource(int p0);
        public abstract void SetTextRecognitionSwitchVisible(bool p0);
        public abstract void SetTorchButtonMarginsAndSize(int p0, int p1, int p2, int p3);
        public abstract void SetTorchEnabled(bool p0);
        public abstract void SetTorchOffContentDescription(string p0);
        public abstract void SetTorchOffImage(Bitmap p0);
        public abstract void SetTorchOffImage(Bitmap p0, Bitmap p1);
        public abstract void SetTorchOnContentDescription(string p0);
        public abstract void SetTorchOnImage(Bitmap p0);
        public abstract void SetTorchOnImage(Bitmap p0, Bitmap p1);
        public abstract void SetVibrateEnabled(bool p0);
        public abstract void SetViewfinderColor(float p0, float p1, float p2);
        public abstract void SetViewfinderDecodedColor(float p0, float p1, float p2);
        public abstract void SetViewfinderDimension(float p0, float p1, float p2, float p3);
        public abstract void SetViewfinderLandscapeDimension(float p0, float p1);
        public abstract void SetViewfinderPortraitDimension(float p0, float p1);
    }
}
