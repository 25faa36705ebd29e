/*
 * Event data passing two group indexes, an editable-mode flag, a synchronisation flag and an Id to
 * handlers.
 */
using System;

namespace Draravo.LiMA_NG.Model
{
    public class EventArgsHandlerForFragment : EventArgs
    {
        public int expendedGroup { get; set; }
        public int groupPosition { get; set; }
        public bool bEditableMode { get; set; }
        public bool isSAPSynchronized { get; set; }
        public int Id { get; set; }
    }
}
