/*
 * Bundles the twenty-two string values of a register request into one object, which is passed
 * whole to IProtocol.SendRegisterRequest instead of a long parameter list. Every setter is private
 * and only the constructor assigns them, so values stay exactly as given once the object exists.
 */
namespace Draravo.LiMA_NG.Integration.Communication
{
    public class RegisterRequestParamPack
    {
        /// <summary>
        /// Every parameter is a string, so arguments given in the wrong position still compile;
        /// callers must follow this order exactly. Nothing is validated, so null or empty values
        /// are stored as they are.
        /// </summary>
        public RegisterRequestParamPack(
            string userPlant,
            string plant,
            string currentPlant,
            string stock,
            string language,
            string configuration,
            string message,
            string menu,
            string auxillaryMenu,
            string barcode,
            string currentLanguage,
            string currentConfig,
            string reasonCode,
            string userID,
            string did,
            string configFormMetaData,
            string vehicleCapacity,
            string memoPhrase,
            string memoSubject,
            string surcharge,
            string surchargeLabel,
            string version
            )
        {
            UserPlant = userPlant;
            Plant = plant;
            CurrentPlant = currentPlant;
            Stock = stock;
            Language = language;
            Configuration = configuration;
            Message = message;
            Menu = menu;
            AuxillaryMenu = auxillaryMenu;
            Barcode = barcode;
            CurrentLanguage = currentLanguage;
            CurrentConfig = currentConfig;
            ReasonCode = reasonCode;
            UserID = userID;
            DID = did;
            ConfigFormMetaData = configFormMetaData;
            VehicleCapacity = vehicleCapacity;
            MemoPhrase = memoPhrase;
            MemoSubject = memoSubject;
            Surcharge = surcharge;
            SurchargeLabel = surchargeLabel;
            Version = version;
        }

        /// <summary>
        /// Properties follow the constructor parameter order. Adding a field therefore means adding
        /// a parameter, an assignment and a property in matching places.
        /// </summary>
        public string UserPlant { get; private set; }

        public string Plant { get; private set; }

        public string CurrentPlant { get; private set; }

        public string Stock { get; private set; }

        public string Language { get; private set; }

        public string Configuration { get; private set; }

        public string Message { get; private set; }

        public string Menu { get; private set; }

        public string AuxillaryMenu { get; private set; }

        public string Barcode { get; private set; }

        public string CurrentLanguage { get; private set; }

        public string CurrentConfig { get; private set; }

        public string ReasonCode { get; private set; }

        public string UserID { get; private set; }

        public string DID { get; private set; }

        public string ConfigFormMetaData { get; private set; }

        public string VehicleCapacity { get; private set; }

        public string MemoPhrase { get; private set; }

        public string MemoSubject { get; private set; }

        public string Surcharge { get; private set; }

        public string SurchargeLabel { get; private set; }

        public string Version { get; private set; }
    }
}
