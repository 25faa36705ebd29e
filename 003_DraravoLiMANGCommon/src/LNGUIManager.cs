using Android.Widget;
namespace Draravo.LiMA_NG.Common
{
	/// <summary>
	/// Abstract screen and keyboard service. The platform layer supplies the concrete subclass
	/// through Instance.
	/// </summary>
	public abstract class LNGUIManager
	{
		public abstract void DisplayScreen (string screenID ,int requestCode, int controllerID=0, object data=null);
		public abstract void ShowSoftKeyboard (EditText sender,bool isNUmberKeypad,bool isDecimalKeypad, bool isMultiLineRequired = false);

		/// <summary>
		/// Stays null until a subclass assigns it, so screens cannot be shown before that subclass
		/// exists.
		/// </summary>
		public static LNGUIManager Instance { get; protected set;}

		protected LNGUIManager ()
		{
		}
	}
}
