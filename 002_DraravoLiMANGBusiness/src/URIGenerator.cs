/*
 * Composes backend page addresses from the backend configured at the moment of the call. The
 * system information, user validation and password change pages get only a path. Every other query
 * type goes to the register streaming page with a query string. RegisterName and RegisterCommand
 * turn the query type into the register and command values.
 */
using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// Builds the addresses of the backend pages from the configured backend (scheme, host, port
    /// and path of ConfigurationManager.ConfiguredBackend). Register downloads go to the streaming
    /// page, which takes the register name, a command (GetAll, Updates or Deletes), the last update
    /// time and the language.
    /// </summary>
    public class URIGenerator
    {
        /// <summary>
        /// The last three values name separate pages; all others are register downloads whose name
        /// gives the register and whose suffix gives the command.
        /// </summary>
        public enum QueryType
        {
            MaterialGetAll,
            MaterialDescGetAll,
            MaterialBarcodeGetAll,
            UOMGetAll,
            HazardousMaterialGetAll,
            HazardousMaterialUpsert,
            HazardousMaterialDelete,
            HazardousMaterialDescGetAll,
            HazardousMaterialDescUpsert,
            HazardousMaterialDescDelete,
            DangerousGoodsGetAll,
            DangerousGoodsUpsert,
            DangerousGoodsDelete,
            DangerousGoodsDescGetAll,
            DangerousGoodsDescUpsert,
            DangerousGoodsDescDelete,
            SysInfo,
            UserValidation,
            PasswordChange
        }

        /// <summary>
        /// An address on the configured backend: its scheme (https only where usehttps is "1"),
        /// host and port.
        /// </summary>
        protected static UriBuilder BackendUriBuilder(Model.system system)
        {
            // A new UriBuilder starts with the http scheme, so any usehttps value other than "1"
            // leaves the address on http.
            UriBuilder builder = new UriBuilder();
            if (system.usehttps == "1")
            {
                builder.Scheme = "https";
            }
            builder.Host = system.host;
            // The port is stored as text and parsed here; a non-numeric value throws
            // FormatException.
            builder.Port = Convert.ToInt32(system.port);
            return builder;
        }

        /// <summary>
        /// The address for the given query. The last update time and language are used by the
        /// register queries only; the other pages get their parameters from the caller.
        /// </summary>
        public Uri GenerateURI(QueryType type, string lastUpdateTime = "", string languageCode = "")
        {
            // The backend is read on each call, so a changed configuration applies to the next
            // address.
            Model.system system = ConfigurationManager.Instance.ConfiguredBackend;

            UriBuilder builder = BackendUriBuilder(system);

            switch (type)
            {
                case QueryType.SysInfo:
                    builder.Path = system.path + "/" + CommonBase.sysInfoMediatorPath;
                    break;
                case QueryType.UserValidation:
                    builder.Path = system.path + "/" + CommonBase.userValidationMediatorPath;
                    break;
                case QueryType.PasswordChange:
                    builder.Path = system.path + "/" + CommonBase.ChangePasswordPath;
                    break;
                // Every register type reaches this branch; the current user supplies the userId
                // parameter.
                default:
                    UserDecriptor user = ConfigurationManager.Instance.CurrentUser;
                    builder.Path = system.path + "/" + CommonBase.materialRegStreamingPath;
                    // Register and Command are fixed names and go unescaped; the other values are
                    // escaped and null ones are sent empty. MaterialGetAll with no time gives
                    // Register=Material&Command=GetAll&UpdateTime=&Language=... followed by
                    // userId, did and Version.
                    var query = new List<string>
                    {
                        "Register=" + RegisterName(type),
                        "Command=" + RegisterCommand(type),
                        "UpdateTime=" + Uri.EscapeDataString(lastUpdateTime ?? string.Empty),
                        "Language=" + Uri.EscapeDataString(languageCode ?? string.Empty),
                        "userId=" + Uri.EscapeDataString(user.userId),
                        "did=" + Uri.EscapeDataString(ConfigurationManager.Instance.DeviceID),
                        "Version=" + Uri.EscapeDataString(CommonBase.VersionNumber ?? string.Empty)
                    };
                    builder.Query = string.Join("&", query);
                    break;
            }

            return builder.Uri;
        }

        /// <summary>
        /// Each register type maps to a name and the three page types never get here, so the
        /// exception is hit only by a query value outside the declared ones.
        /// </summary>
        private static string RegisterName(QueryType type)
        {
            switch (type)
            {
                case QueryType.MaterialGetAll:
                    return "Material";
                case QueryType.MaterialDescGetAll:
                    return "MaterialDescription";
                case QueryType.MaterialBarcodeGetAll:
                    return "MaterialBarcode";
                case QueryType.UOMGetAll:
                    return "UOM";
                case QueryType.HazardousMaterialGetAll:
                case QueryType.HazardousMaterialUpsert:
                case QueryType.HazardousMaterialDelete:
                    return "HazardousMaterial";
                case QueryType.HazardousMaterialDescGetAll:
                case QueryType.HazardousMaterialDescUpsert:
                case QueryType.HazardousMaterialDescDelete:
                    return "HazardousMaterialDescription";
                case QueryType.DangerousGoodsGetAll:
                case QueryType.DangerousGoodsUpsert:
                case QueryType.DangerousGoodsDelete:
                    return "DangerousGoods";
                case QueryType.DangerousGoodsDescGetAll:
                case QueryType.DangerousGoodsDescUpsert:
                case QueryType.DangerousGoodsDescDelete:
                    return "DangerousGoodsDescription";
                default:
                    throw new InvalidOperationException("No register for query " + type);
            }
        }

        /// <summary>
        /// Upsert types ask for Updates and Delete types for Deletes; every GetAll type falls to
        /// the default. HazardousMaterialDescDelete thus gives
        /// Register=HazardousMaterialDescription and Command=Deletes.
        /// </summary>
        private static string RegisterCommand(QueryType type)
        {
            switch (type)
            {
                case QueryType.HazardousMaterialUpsert:
                case QueryType.HazardousMaterialDescUpsert:
                case QueryType.DangerousGoodsUpsert:
                case QueryType.DangerousGoodsDescUpsert:
                    return "Updates";
                case QueryType.HazardousMaterialDelete:
                case QueryType.HazardousMaterialDescDelete:
                case QueryType.DangerousGoodsDelete:
                case QueryType.DangerousGoodsDescDelete:
                    return "Deletes";
                default:
                    return "GetAll";
            }
        }
    }
}
