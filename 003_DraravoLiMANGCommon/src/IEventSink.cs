namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// Generic interface for an object which receives device event messages (e.g. from Android Activities)
    /// </summary>
    public interface IEventSink
    {
        // return true if this receiver actually processed the event, false if the event should be ignored/overridden by owner
        bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data);
    }
}
