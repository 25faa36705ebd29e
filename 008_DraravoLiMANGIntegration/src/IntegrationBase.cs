/*
 * Declares an empty base class that IntegrationManager derives from.
 */
namespace Draravo.LiMA_NG.Integration
{
    public class IntegrationBase
    {
    }
}
