/*
 * Accumulates register sync outcomes: each RegisterSyncInfo pairs a register name with a result
 * string, and entries are added one at a time or copied from another result.
 */
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Business.Others
{
    public class RegistersSyncResult
    {
        public IEnumerable<RegisterSyncInfo> SyncedRegisters { get; private set; }
        private List<RegisterSyncInfo> results = new List<RegisterSyncInfo>();

        public RegistersSyncResult()
        {
            // SyncedRegisters refers to the same list that the Add methods fill, so later
            // additions show through it.
            SyncedRegisters = results;
        }

        public void AddRegister(RegisterSyncInfo i)
        {
            results.Add(i);
        }

        public void AddRegisters(RegistersSyncResult rsr)
        {
            results.AddRange(rsr.SyncedRegisters);
        }
    }

    public class RegisterSyncInfo
    {
        public string RegisterName { get; private set; }
        public string Result { get; private set; }

        public RegisterSyncInfo(string registerName, string res)
        {
            RegisterName = registerName;
            Result = res;
        }
    }
}
