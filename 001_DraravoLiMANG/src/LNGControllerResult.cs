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
			GetSerial,
			ShowPopup,
			SwitchViews,
			TakeOverCommand,
			FinishMilestone,
			Default,
			// Results the screens test for besides the ones above.
			FINISH,
			Mismatch,
			MULTIPLE_BATCH_MAT_INDI,
			DELIVERY_QUANTITY_CHANGE_PRECONDITION_FAILED,
			DELIVERY_QUANTITY_CANNOT_BE_CHANGED,
			NoInventory,
			BatchAll,
			OperationInterruptionRequests,
			Restart,
			PaperLessDelivery,
			e_UserInteraction,
			e_UserAction,
			Conflict,
			ACT_CONTINUE_PROCESSING,
			// A cylinder date warning that asks whether to take the scan anyway: a result of its own,
			// tested before plain messages.
			CYLDATE_WARNING,
			// The names the screens and controllers use for the members above.
			OK = Ok,
			Success = Ok,
			SUCCESS = Ok,
			Sucess = Ok,
			Success_2 = Ok,
			e_OK = Ok,
			ResultOK = Ok,
			// LoginActivity's success code at both steps: the validation's and the login's OkResult.
			Ignore = Ok,
			ValidationOk = Ok,
			NO_ERROR = Ok,
			noErr = Ok,
			Completed = Ok,
			// The manual delivery screen's name for the created delivery's FinishWithResult.
			ResultComplete = FinishWithResult,
			DataEntryDone = Ok,
			// The shift and customer holding screens close with the Data of the controller's FinishWithResult.
			ResultAvailable = FinishWithResult,
			VIEW_TSN_LOADED = Ok,
			Error = ShowError,
			ERROR = ShowError,
			e_Error = ShowError,
			Failed = ShowError,
			FAILED = ShowError,
			Failure = ShowError,
			// The memo screens ask before leaving with an unsaved reply on the controller's ShowMessage.
			Fail = ShowMessage,
			fail = ShowError,
			BIZ_ERROR = ShowError,
			UserError = ShowError,
			userInputErr = ShowError,
			Validation = ShowError,
			ValidationError = ShowError,
			ValidationFailure = ShowError,
			ValidationFailed = ShowError,
			ResultValidationError = ShowError,
			Invalid = ShowError,
			NotValid = ShowError,
			InvalidState = ShowError,
			InvalidNetwork = ShowError,
			// The add barcode dialog's names for its check's (ValidateManualBarcodeFragment) results:
			// a temp tag or an online switch to confirm, and a barcode that passed.
			ExceptionOccurred = ShowMessage,
			VIEW_TSN_ERROR = ShowError,
			ERR_INVALID_VENDOR_NUMBER = ShowError,
			Warning = ShowMessage,
			WarningFromController = ShowMessage,
			MESSAGE = ShowMessage,
			Information = FinishWithResult,
			UserNotification = ShowMessage,
			PopupBox = ShowMessage,
			ActionPopup = ShowMessageAndWaitForOK,
			ShowMessageInPopup = ShowMessage,
			ShowMessageInToast = ShowMessage,
			VIEW_TSN_SHOW_POPUP = ShowMessage,
			// The plant inventory screen's name for the controller's questions and follow-ups.
			DoMoreWork = ShowMessage,
			Confirm = ShowQuestion,
			path = ShowQuestion,
			CONFIRM = ShowQuestion,
			Confirmation = ShowQuestion,
			Decision = ShowQuestion,
			ActionYesNo = ShowQuestion,
			// The trip preview asks its questions (start the trip?) with the controller's ShowMessage.
			ASK = ShowMessage,
			Approval = ShowQuestion,
			Cancelled = Cancel,
			Abort = Cancel,
			EXIT = Cancel,
			Finish = FinishWithResult,
			// The trip memo and trip preview screens end with the Data of an INTRODUCE result.
			INTRODUCE = FinishWithResult,
			// The odometer and change password screens end with the Data of a "Complete" result.
			Complete = FinishWithResult,
			// The trip number and trip date screens end with the Data of a "done" result.
			done = FinishWithResult,
			// The plant inventory screens' name for the controller's accepted entry.
			Successful = FinishWithResult,
			// The material movement type screen's names for the controller's results.
			EntryCompleted = FinishWithResult,
			SoftError = ShowMessage,
			Finished = FinishWithResult,
			IsFinished = FinishWithResult,
			FinishedWithData = FinishWithResult,
			CloseActivityOk = FinishWithResult,
			CheckFinished = FinishWithResult,
			ActionFinishAndRemoveTask = FinishWithResult,
			ActionReturn = FinishWithResult,
			TRANSITION = FinishWithResult,
			Navigate = FinishWithResult,
			Navigation = FinishWithResult,
			MOVE_FORWARD = FinishWithResult,
			None = DoNothing,
			NoAction = DoNothing,
			EnterBatchnumber = EnterBatchNumber,
			BatchMissing = EnterBatchNumber,
			EnterReasoncode = EnterReasonCode,
			VariableVol = EnterVarVol,
			SUCCESSGETSERIALMATERIAL = ReloadUI,
			VIEW_RLFD_UPDATED = RefreshUI,
			VIEW_RLFD_RELOADED = ReloadUI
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
