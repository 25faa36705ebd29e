/*
 * Reads AuxillaryMenuDescriptor.xml from the Settings directory and deserialises it into an
 * AuxillaryMenu or an AuxillaryMenuGenSix. Both methods read the same file. Null or empty content
 * yields a new default instance, and any exception is rethrown to the caller.
 */
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Business.Delivery
{
    /// <summary>
    /// Holds no state; every call reads the file again.
    /// </summary>
    public class Trip
    {

        public Trip()
        {
        }

        /// <summary>
        /// To be called after login. Loads auxillary menu.
        /// </summary>
        /// <returns></returns>
        public AuxillaryMenu GetAuxillaryMenuData()
        {
            try
            {
                string sFileName = LNGFileManager.Instance.GetDirectoryPath("Settings").AbsolutePath + "/AuxillaryMenuDescriptor.xml";
                string lAuxillartContent = LNGFileManager.Instance.ReadFile(sFileName);

                AuxillaryMenu lAuxillaryMenu = new AuxillaryMenu();

                if (String.IsNullOrEmpty(lAuxillartContent))
                {
                    return new AuxillaryMenu();
                }

                // The serializer is built for the requested type, so the same XML must fit
                // whichever of the two shapes the caller asks for.
                XmlSerializer lDserializer = new XmlSerializer(typeof(AuxillaryMenu));
                using (TextReader lReader = new StringReader(lAuxillartContent))
                {
                    lAuxillaryMenu = (AuxillaryMenu)lDserializer.Deserialize(lReader);
                }

                return lAuxillaryMenu;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// To be called after login. Loads auxillary menu.
        /// Generation six will include all options and orders with no filtering
        /// </summary>
        /// <returns></returns>
        public async Task<AuxillaryMenuGenSix> GetAuxillaryMenuDataGenSix()
        {
            // Contains no await, so the task has already completed when it is returned.
            try
            {
                string sFileName = LNGFileManager.Instance.GetDirectoryPath("Settings").AbsolutePath + "/AuxillaryMenuDescriptor.xml";
                string lAuxillartContent = LNGFileManager.Instance.ReadFile(sFileName);

                AuxillaryMenuGenSix lAuxillaryMenu = new AuxillaryMenuGenSix();

                if (String.IsNullOrEmpty(lAuxillartContent))
                {
                    return new AuxillaryMenuGenSix();
                }

                // Same steps as GetAuxillaryMenuData, deserialising into the GenSix shape instead.
                XmlSerializer lDserializer = new XmlSerializer(typeof(AuxillaryMenuGenSix));
                using (TextReader lReader = new StringReader(lAuxillartContent))
                {
                    lAuxillaryMenu = (AuxillaryMenuGenSix)lDserializer.Deserialize(lReader);
                }

                return lAuxillaryMenu;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
