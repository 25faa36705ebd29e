/*
 * Declares async callback contracts: list adapters pass a user event or action code with data to
 * their owner, and fragments report results, request data or validate input.
 */
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Droid.Common
{
    public interface IExpandableListAdapterOwner
    {
        Task ProcessUserEvent(int e, object data);
        Task<LNGControllerResult> ProcessUserAction(int e, object data);
    }

    public interface IFragmentOwner
    {
        Task ProcessFragmentResult(int who, int what, object data);
        Task<object> RequestData(int who, int what, object data);
        Task<object> ValidateUserInput(int who, int what, object data);
    }
}
