using System;

namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// Arguments handed to a state when it is entered (<see cref="IState.Enter"/>) or to a machine
    /// when it is started or continued: a name saying what the value means, and the value itself.
    /// </summary>
    public class StateMachineEventArgs : EventArgs
    {
        /// <summary>
        /// Name of the argument that asks a state to show its screen in paperless mode.
        /// </summary>
        public const string PaperlessString = "Paperless";

        public string name;

        public object args;

        public StateMachineEventArgs(string name, object args)
        {
            this.name = name;
            this.args = args;
        }
    }
}
