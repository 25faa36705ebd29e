/*
 * Replaces one of Android's static Typeface fields through Java reflection, so text using that
 * default typeface draws with a bundled Arial asset. The field named "SERIF" gets the regular font
 * file, and any other name gets the bold file. The change applies to the whole process, and
 * failures are logged without being rethrown.
 */
using System;
using Android.Content;
using Android.Graphics;
using Draravo.LiMA_NG.Common;
using Java.Lang.Reflect;


namespace Draravo.LiMA_NG.Droid
{
    public class TypefaceUtil
    {
        // Using reflection to override default typeface
        public static void overrideFont(Context context, String defaultFontNameToOverride, String customFontFileNameInAssets)
        {
            try
            {
                if (defaultFontNameToOverride == "SERIF")
                {
                    try
                    {
                        Typeface customFontRegular = Typeface.CreateFromAsset(context.Assets, "fonts/ARIAL.TTF");
                        // GetDeclaredField looks the name up on the Typeface class, setting
                        // Accessible lets reflection write it despite its modifiers, and Set with
                        // a null target writes the static field.
                        Field fontRegular = Typeface.Default.Class.GetDeclaredField(defaultFontNameToOverride);
                        fontRegular.Accessible = true;
                        fontRegular.Set(null, customFontRegular);
                    }
                    catch (Exception e)
                    {
                        NGLog.Logger().Error(e, "Exception");
                        // Any failure, such as a missing asset or an unknown field name, is logged
                        // and the typeface is left unchanged.
                        Android.Util.Log.Debug("Can not set custom font ", customFontFileNameInAssets + " instead of " + defaultFontNameToOverride);
                    }
                }
                else
                {
                    try
                    {
                        Typeface customFontBold = Typeface.CreateFromAsset(context.Assets, "fonts/ARIALBD.TTF");
                        Field fontBold = Typeface.Default.Class.GetDeclaredField(defaultFontNameToOverride);
                        fontBold.Accessible = true;
                        fontBold.Set(null, customFontBold);
                    }
                    catch (Exception e)
                    {
                        NGLog.Logger().Error(e, "Exception");
                        Android.Util.Log.Debug("Can not set custom font ", customFontFileNameInAssets + " instead of " + defaultFontNameToOverride);
                    }
                }
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }
        }
    }
}
