/*
 * Holds two integer counts, one uploaded and one total, with no logic.
 */
namespace Draravo.LiMA_NG.Model
{
    public class ConfigResponseUploadDetails
    {
        public int UploadedCnfgResponseCount { get; set; }
        public int TotalCnfgResponseCount { get; set; }
    }
}
