/*
 * Passes each kind of master-data list straight to one DataAccessManager created in the
 * constructor, whose Process methods do the work. No database path is passed, so the manager's
 * default connection is used.
 */
using System.Collections.Generic;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.DataAccess
{
    public class XMLDataAccessNIPP : DataAccessManager
    {
        /// <summary>
        /// A single manager shared by every call on this instance.
        /// </summary>
        DataAccessManager daMgr;

        public XMLDataAccessNIPP()
        {
            daMgr = new DataAccessManager();
        }

        
        public void processBarcodeData(List<BarcodePrefixModel> barcodePrefixes)
        {            
            daMgr.ProcessBarcodePrefixes(barcodePrefixes);
        }

        public void processStorageLocationData(List<StorageLocation> storageLocations)
        {            
            daMgr.ProcessStorageLocations(storageLocations);
        }

        public void processReasonCodeData(List<ReasonCodeModel> reasonCodes)
        {            
            daMgr.ProcessReasonCodes(reasonCodes);
        }

        public void processGasCodeData(List<Cylinder> cylinders)
        {            
            daMgr.ProcessGasCodes(cylinders);
        }

        public void processLanguages(List<Language> languages)
        {            
            // Forwards to ProcessLangauges, the manager's method under that spelling.
            daMgr.ProcessLangauges(languages);
        }


    }
}
