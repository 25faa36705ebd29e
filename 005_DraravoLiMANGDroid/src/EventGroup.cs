using static Draravo.LiMA_NG.CustomerBlindAuditController;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// The customer inventory (blind audit) screens and their events, as CustomerBlindAuditController
    /// dispatches on them: each screen is one of its views, each event one of its user events.
    /// </summary>
    public static class EventGroup
    {
        public const int EnterCustomerNumber = (int)CustomerBlindAuditViews.CustomerNumber;

        public const int EnterInventoryQuantity = (int)CustomerBlindAuditViews.CustomerQuantity;

        public const int FinalizeAudit = (int)CustomerBlindAuditViews.Finalize;

        public enum EnterCustomerNumberEvents
        {
            Submit = (int)CustomerBlindAuditUserEvents.Submit,
            Cancel = (int)CustomerBlindAuditUserEvents.Cancel
        }

        public enum EnterInventoryQuantityEvents
        {
            Submit = (int)CustomerBlindAuditUserEvents.Submit,
            Cancel = (int)CustomerBlindAuditUserEvents.Cancel
        }

        /// <summary>
        /// Default is what the finalize screen asks GetInteractionData for on load; DeleteAudit
        /// leaves the audit the way Cancel does.
        /// </summary>
        public enum FinalizeAuditEvents
        {
            Default = (int)CustomerBlindAuditUserEvents.Load,
            Finalize = (int)CustomerBlindAuditUserEvents.Submit,
            Cancel = (int)CustomerBlindAuditUserEvents.Cancel,
            DeleteAudit = (int)CustomerBlindAuditUserEvents.Cancel,
            PrintPreview = (int)CustomerBlindAuditUserEvents.PrintPreview,
            EvaluatePart2 = (int)CustomerBlindAuditUserEvents.AnswerYes,
            CancelEvaluatePart2 = (int)CustomerBlindAuditUserEvents.AnswerNo
        }
    }
}
