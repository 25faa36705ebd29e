/*
 * Holds the current, new and confirmation password strings, each set once by the constructor and
 * never checked here, so any of them may be null or empty.
 */
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Flows;

namespace Draravo.LiMA_NG.Controllers
{
    public class ChangePasswordPack
    {
        public ChangePasswordPack(string current, string newone, string confirm)
        {
            Current = current;
            New = newone;
            Confirm = confirm;
        }

        public string Current { get; private set; }
        public string New { get; private set; }
        public string Confirm { get; private set; }
    }
}
