using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// Contract between UI windows and their controller. The int "who" identifies the window or sub
    /// window a call applies to, and "what" identifies the event.
    /// </summary>
    public interface ILNGController
    {
        /// <summary>
        /// The "who" of the common edit (validate) and save events, as the goods-receipt and
        /// cryo-batch controllers number them.
        /// </summary>
        public enum NGEvents
        {
            Edit = 0,
            Save = 1
        }

        event EventHandler OnProgressUpdate;

        event EventHandler OnControllerStartStop;
        event EventHandler OnParagonEventCapture;

        /// <summary>
        /// Transaction calls are meant to bracket work that must be committed or rolled back as a
        /// unit.
        /// </summary>
        void BeginTransaction();
        void RollbackTransaction();
        void CommitTransaction();

        /// <summary>
        /// This method retrieves the context of the controller for the specified
        /// UI window of the application (or sub window). 
        /// The caller is responsible to translate the context data so that ist fits to its local name space
        /// </summary>
        /// <param name="who">Identifier who the context applies to</param>
        object GetContext(int who);

        /// <summary>
        /// Sets the context for sub parts of the ui
        /// </summary>
        void SetContext(int who, object what);

        /// <summary>
        /// Gets the model for the specified object.
        /// </summary>
        Task<object> GetModel(object key);

        /// <summary>
        /// Validation is synchronous and returns its outcome directly, unlike ProcessUserEvent.
        /// </summary>
        LNGControllerResult ValidateUserInput(int who, object what);
        /// <summary>
        /// NOTE: This method does only return when processing of the user event 
        /// is complete. Return data may have been processed in the sub windows. 
        /// The data objects fullfill the purpose of parameter passing only
        /// A screen that has no data for the event leaves data out.
        /// </summary>
        Task<LNGControllerResult> ProcessUserEvent(int who, int what, object data = null);
        /// <summary>
        /// Returns the interaction data for the specified object.
        /// </summary>
        Task<Dictionary<string, object>> GetInteractionData(object data, int who = 0, int what = 0);
    }
}
