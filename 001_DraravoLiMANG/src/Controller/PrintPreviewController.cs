namespace Draravo.LiMA_NG.Controller
{
    /// <summary>
    /// Print preview of the delivery flows: the context slots in which a flow tells the controller
    /// driving its screens which state it is in and which state it came from, so that the preview
    /// returns to the right screen.
    /// </summary>
    public class PrintPreviewController
    {
        public static class ContextConstants
        {
            public const int ContextState = 9301;
            public const int ContextPreviousState = 9302;
        }
    }
}
