namespace Draravo.LiMA_NG
{
	/// <summary>
	/// Outcome returned from controller event handling: a result code telling the view what to do,
	/// plus optional data and an owner tag naming the event.
	/// </summary>
	public class LNGControllerResult
	{
		public enum ResultCode
		{
			Ok,
			Cancel,
			ShowError,
			ShowMessage,
			ShowMessageAndWaitForOK,
			ShowQuestion,
			AlreadyExists,
			FinishWithResult,
			DoNothing,
			EnterBatchNumber,
			EnterReasonCode,
			EnterVarVol,
			RefreshUI, 
            ReloadUI, 
			GetSerial
		}

		public ResultCode Result { get; set; }

		/// <summary>
		/// The content depends on Result: a message string for errors, or a payload such as a
		/// layout tuple.
		/// </summary>
		public object Data { get; set; }
		public string Owner { get; set; }

		/// <summary>
		/// Each access builds a new instance, so callers may change the returned object without
		/// affecting others.
		/// </summary>
		public static LNGControllerResult OkResult
		{
			get { return new LNGControllerResult { Result = ResultCode.Ok }; }
		}

		public static LNGControllerResult CancelResult
		{
			get { return new LNGControllerResult { Result = ResultCode.Cancel }; }
		}

		public static LNGControllerResult DoNothingResult
		{
			get { return new LNGControllerResult { Result = ResultCode.DoNothing }; }
		}
	}
}
