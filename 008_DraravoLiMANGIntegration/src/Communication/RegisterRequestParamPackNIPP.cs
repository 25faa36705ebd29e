/*
 * Carries the values for IProtocol.SendRegisterNippRequest: twenty strings plus a PlantsOnly flag.
 * All of them are fixed at construction, because every setter is private and nothing validates the
 * inputs.
 */
namespace Draravo.LiMA_NG.Integration.Communication
{
    public class RegisterRequestParamPackNIPP
    {
        /// <summary>
        /// Parameter order differs from the property order below: complaintReason comes before
        /// barcode here, and the flag is last. Because all but the last are strings, a swapped
        /// argument compiles without any error.
        /// </summary>
        public RegisterRequestParamPackNIPP(
            string currentPlant, 
            string currentLanguage, 
            string currentConfig, 
            string currentCluster, 
            string plant, 
            string menu, 
            string hhcUser, 
            string language, 
            string message, 
            string stock, 
            string configuration, 
            string product, 
            string gascode, 
            string complaintReason, 
            string barcode, 
            string cylinderStatus, 
            string auxillaryMenu, 
            string version, 
            string did, 
            string userID,
            bool plantsOnly
            )
        {
            CurrentPlant = currentPlant;
            CurrentLanguage = currentLanguage;
            CurrentConfig = currentConfig;
            CurrentCluster = currentCluster;
            Plant = plant;
            Menu = menu;
            HHCUser = hhcUser;
            Language = language;
            Message = message;
            Stock = stock;
            Configuration = configuration;
            Product = product;
            Gascode = gascode;
            ComplaintReason = complaintReason;
            Barcode = barcode;
            CylinderStatus = cylinderStatus;
            AuxillaryMenu = auxillaryMenu;
            Version = version;
            // RegisterRequestParamPack spells these DID and UserID, but here they are Did and
            // UserId. Code reading both packs must use each type's own spelling.
            Did = did;
            UserId = userID;
            PlantsOnly = plantsOnly;
        }

        /// <summary>
        /// The only non-string value in this pack, taken from the final constructor argument.
        /// </summary>
        public bool PlantsOnly { get; private set; }

        public string CurrentPlant { get; private set; }

        public string CurrentLanguage { get; private set; }

        public string CurrentConfig { get; private set; }

        public string CurrentCluster { get; private set; }

        public string Plant { get; private set; }

        public string Menu { get; private set; }

        public string HHCUser { get; private set; }

        public string Language { get; private set; }

        public string Message { get; private set; }

        public string Stock { get; private set; }

        public string Configuration { get; private set; }

        public string Product { get; private set; }

        public string Gascode { get; private set; }

        public string Barcode { get; private set; }

        public string CylinderStatus { get; private set; }

        public string AuxillaryMenu { get; private set; }

        public string ComplaintReason { get; private set; }

        public string Version { get; private set; }

        public string Did { get; private set; }

        public string UserId { get; private set; }
    }
}
