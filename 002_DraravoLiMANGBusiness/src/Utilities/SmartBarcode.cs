/*
 * Classifies a scanned or typed code and resolves the product behind it. The string-based Create
 * handles a barcode plus a separately entered material; the LNGBarcode-based Create handles a scan
 * by itself. Both test for a temporary tag before an ICC serial, using DetectTempTag and
 * DetectICC, which share prefix rules loaded once from the database into a static cache. ICC
 * serials may then be mapped to a product through cylinder batch data. Callers cannot change the
 * resulting instance, which exposes the type, cleaned sequence, batch data, product and whether it
 * came from a scan.
 */
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Database;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Model.CylinderBatch;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Common;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG.Business.Utilities
{
    /// <summary>
    /// SmartBarcode class, which is used for all scanned and manually entered material on cGDP
    /// The product object is resolved within the constructor, so the object can be used as-is in the
    /// business logic
    /// </summary>
    public sealed class SmartBarcode
    {
        /// <summary>
        /// All callers share this cache, which is filled on first use; later changes to the prefix
        /// table are not seen while it lives.
        /// </summary>
        private static List<BarcodePrefix> barcodePrefixes;
        /// <summary>
        /// Aliases share the value of the member they name, so Type == ICC_1_0 holds exactly when
        /// Type == ICC.
        /// </summary>
        public enum BarcodeTypes { ICC, TempTag, Material, GTIN, Other,InvalidMaterial,UNKNOWN,
            Type_1,
            // the names other callers use for the members above: a cylinder's serial and a
            // temporary tag (the direct delivery's ICC entry)
            ICC_1_0 = ICC,
            ICC_1_1 = TempTag,
            Product = Material,
            PRODUCT_INTERNAL = Material,
            GTIN_EXTENDED = GTIN
        }
        /// <summary>
        /// Defines the type of the barcode
        /// </summary>
        public BarcodeTypes Type { get; private set; }

        public bool WeakICCValidation { get; private set; }

        public string BarcodeSequence { get; private set; }

        public CylinderBatch BatchInfo { get; private set; }

        /// <summary>
        /// Reference to the product object if available
        /// </summary>
        public Product Product { get; private set; }

        public bool IsScanned { get; private set; }

        private SmartBarcode() : base() { }

        /// <summary>
        /// Material is stripped of every character outside 0x21-0x7F, so spaces, control characters
        /// and non-ASCII letters vanish, e.g. " AB 12" becomes "AB12". A non-empty barcode always
        /// yields an instance marked as not scanned, whatever isFromScan says; isFromScan is used
        /// only for manual entries.
        /// </summary>
        public static async Task<SmartBarcode> Create(string barcode, string material, bool isFromScan = false)
        {
            material = Regex.Replace(material, @"[^\x21-\x7F]+", "");
            SmartBarcode batchInfoBarcode = null;
            if (!String.IsNullOrEmpty(barcode))
            {
                batchInfoBarcode = new SmartBarcode() { BarcodeSequence = barcode, IsScanned = false };

                // The temp tag check comes first, so a code matching both a temp-tag and an ICC
                // prefix is treated as a temp tag. A code matching neither is still returned, with
                // Type at its default value and no product.
                if (await DetectTempTag(barcode))
                {
                    //temp tag scenario
                    batchInfoBarcode.Type = BarcodeTypes.TempTag;
                    batchInfoBarcode.Product =
                        await LoadProduct(material);
                }
                else if (await DetectICC(barcode))
                {
                    //Now check if I have a ICC barcode scanned, then should check the cylinder batch data
                    if (DatabaseManager.HasCylinderBatch())
                    {
                        // The batch lookup uses the full barcode. A hit supplies the product code,
                        // and the product is fetched with creation allowed and an ICC container
                        // template; otherwise the entered material is used.
                        batchInfoBarcode.BatchInfo =
                            await DataAccessManager.GetProductFromBatchData(barcode);
                        //ICC processing scenario
                        batchInfoBarcode.Type = BarcodeTypes.ICC;

                        if (batchInfoBarcode.BatchInfo != null)
                        {
                            batchInfoBarcode.Product =
                            await Product.GetProductByNumber(batchInfoBarcode.BatchInfo.productcode, true, false, new Material { icc_container = 1 });
                        }
                        else
                        {
                            batchInfoBarcode.Product =
                               await LoadProduct(material);
                        }
                    }
                    else
                    {
                        //no cylinder batch data, can not use the code for product mapping
                        batchInfoBarcode.Product =
                                await LoadProduct(material);

                        batchInfoBarcode.Type = BarcodeTypes.ICC;
                    }
                }
            }
            else
            {
                //man entered product
                Product mat = await LoadProduct(material);

                if (mat != null)
                {
                    batchInfoBarcode = new SmartBarcode()
                    {
                        Type = BarcodeTypes.Material,
                        BarcodeSequence = material,
                        Product = mat,
                        IsScanned = isFromScan
                    };
                }
            }

            return batchInfoBarcode;
        }


        /// <summary>
        /// Codes are classified in this order: temp tag, ICC serial, GTIN, then anything else as a
        /// material code. Every instance returned here is marked as scanned.
        /// </summary>
        public static async Task<SmartBarcode> Create(LNGBarcode barcode)
        {
            DataAccessManager dataAccess = new DataAccessManager();
            if (await DetectTempTag(barcode.Content))
            {
                // Temp tags carry no product.
                return new SmartBarcode()
                {
                    Type = BarcodeTypes.TempTag,
                    BarcodeSequence = barcode.Content,
                    IsScanned = true
                };
            }
            else if (await DetectICC(barcode.Content))
            {
                //ICC image scanned
                var res = new SmartBarcode() { Type = BarcodeTypes.ICC, IsScanned = true };

                // With product codes embedded, the product comes from the extracted code and the
                // sequence drops it; without them, the whole content is the sequence.
                if (ConfigurationManager.Instance.HasProductCodeInBarcode)
                {
                    //resolve product code from GS1 barcode
                    var extractedCodes = ExtractProductCode(barcode.Content);
                    res.Product = await LoadProduct(extractedCodes.Item1);
                    //barcodeSequence should have cleaned sequence now
                    res.BarcodeSequence = extractedCodes.Item2;
                }
                else
                {
                    res.BarcodeSequence = barcode.Content;
                }

                if (DatabaseManager.HasCylinderBatch())
                {
                    // Batch data is looked up with the uncut content; when found, its product
                    // replaces one resolved from the embedded code.
                    res.BatchInfo =
                        await DataAccessManager.GetProductFromBatchData(barcode.Content);
                    if (res.BatchInfo != null)
                    {
                        res.Product = await Product.GetProductByNumber(res.BatchInfo.productcode, true, true, new Material { icc_container = 1 });
                    }
                }

                // When neither route found a product, the product numbered "UNKNOWN" is looked up
                // instead.
                if (res.Product == null)
                {
                    res.Product = await Product.GetProductByNumber("UNKNOWN", true);
                }
                return res;
            }
            else if (barcode.IsGTIN)
            {
                var res = new SmartBarcode
                {
                    Type = BarcodeTypes.GTIN,
                    BarcodeSequence = barcode.Content,
                    Product = await LoadProduct(barcode.Content, true),
                    IsScanned = true
                };
                return res;
            }
            else
            {
                // productNo is the cleaned form kept as the sequence, but the product is looked up
                // with the raw content and flagged as scanned.
                string productNo = Regex.Replace(barcode.Content, @"[^\x21-\x7F]+", "");

                var product = await LoadProduct(barcode.Content, false, false, true);
                string productCodeSizeValidation = string.Empty;
                productCodeSizeValidation = ConfigurationManager.Instance.GetKeyAsString("EnterCylinder\\ProdCodeFixed");


                // With ProdCodeType "Num", any non-digit character yields InvalidMaterial before
                // the length check runs; empty content still passes the pattern.
                if (ConfigurationManager.Instance.GetKeyAsStringOrDefault("EnterCylinder\\ProdCodeType", "") == "Num")
                {
                    Regex Num = new Regex(@"^[0-9]*$");
                    //To check data in right format
                    if (!Num.IsMatch(barcode.Content))
                        return new SmartBarcode()
                        {
                            Type =
                        BarcodeTypes.InvalidMaterial,
                            BarcodeSequence = productNo,
                            Product = product,
                            IsScanned = true
                        };
                }


                // With ProdCodeFixed "Yes" in any case, content longer than ProdCodeSize yields
                // Other; e.g. size 8 rejects a 9-character code, while shorter codes pass. Both
                // rejected types still carry whatever product was found.
                if (productCodeSizeValidation.Equals("Yes", StringComparison.OrdinalIgnoreCase))
                {
                    productCodeSizeValidation = ConfigurationManager.Instance.GetKeyAsString("EnterCylinder\\ProdCodeSize");

                    if (barcode.Content.Length > Convert.ToInt32(productCodeSizeValidation))
                    {
                        return new SmartBarcode()
                        {
                            Type = BarcodeTypes.Other,
                            BarcodeSequence = productNo,
                            Product = product,
                            IsScanned = true
                        };
                    }
                }

                // Once all checks pass, a found product gives Material and a missing one gives
                // UNKNOWN with a null Product.
                if (product != null)

                    return new SmartBarcode()
                    {
                        Type = BarcodeTypes.Material,
                        BarcodeSequence = productNo,
                        Product = product,
                        IsScanned = true
                    };
                else
                {
                    return new SmartBarcode()
                    {
                        Type = BarcodeTypes.UNKNOWN,
                        BarcodeSequence = productNo,
                        Product = product,
                        IsScanned = true
                    };
                }
            }
        }


        /// <summary>
        /// Length and character rules apply only when SerialNbrValidation is "Yes". SerialNbrSize
        /// lists allowed lengths separated by semicolons, with spaces ignored and non-numeric
        /// entries skipped; e.g. "10; 12" accepts 10 or 12 characters and rejects 11, while an
        /// empty setting skips the length check. The barcode itself is then passed as the value for
        /// ValidSerialChar, and a false answer rejects it. Whatever passes must still match a "C"
        /// prefix.
        /// </summary>
        public static async Task<bool> DetectICC(string barcode)
        {
            if (ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "SerialNbrValidation", "Yes"))
            {
                if (ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "SerialNbrFixed", "Yes"))
                {
                    var length =
                        ConfigurationManager.Instance.GetKeyAsStringOrDefault($"{"EnterCylinder"}\\{"SerialNbrSize"}", "");

                    if (!string.IsNullOrEmpty(length))
                    {
                        bool isLengthMatching = false;
                        length = length.Replace(" ", "");

                        var values = length.Split(';');
                        foreach (var val in values)
                        {
                            int l;
                            if (Int32.TryParse(val, out l))
                            {
                                if (barcode.Length == l)
                                {
                                    isLengthMatching = true;
                                    break;
                                }
                            }
                        }

                        if (!isLengthMatching)
                        {
                            return false;
                        }
                    }
                }

                if (!ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ValidSerialChar", barcode))
                {
                    return false;
                }
            }

            return await MatchesPrefix(barcode, false);
        }

        /// <summary>
        /// Compares the barcode with all predefined prefixes and if
        /// a match is found returns true
        /// If nothing is configured it returns the opposite of @param temptag
        /// </summary>
        /// <param name="barcode"></param>
        /// <param name="temptag"></param>
        /// <returns></returns>
        private static async Task<bool> MatchesPrefix(string barcode, bool temptag = false)
        {
            // With no prefixes configured, every code counts as an ICC serial and none as a temp
            // tag. Matching ignores case, so a "C" prefix "ab" matches "AB123".
            var prefixes = await LoadBarcodePrefixes();
            //if nothing is set in barcodePrefixes return the opposite of temptag
            if (prefixes.Count == 0)
            {
                return !temptag;
            }
            string check = temptag ? "T" : "C";

            return prefixes.Exists(e => (e.barcode_type == check && barcode.ToLower().StartsWith(e.valid_barcode.ToLower())));
        }

        /// <summary>
        /// Only a null cache triggers a load, so an empty list is kept and not reloaded.
        /// </summary>
        private static async Task<List<BarcodePrefix>> LoadBarcodePrefixes()
        {
            if (barcodePrefixes == null)
            {
                barcodePrefixes =
                    await DataAccessManager.GetBarcodePrefixes();
            }
            return barcodePrefixes;
        }

        public static async Task<bool> DetectTempTag(string barcode)
        {
            //check for prefix combination              
            return await MatchesPrefix(barcode, true);
        }
        /// <summary>
        /// Extracts for a gven barcode (with embedded product code)
        /// the start and length of the embedded product code -> to lookup the product
        /// </summary>
        /// <param name="barcode">the barcode to check</param>
        /// <returns>Tuple<string,string> where first is the product code, second is the barcode stripped of the product code</returns>
        private static Tuple<string, string> ExtractProductCode(string barcode)
        {
            // ProdCodePosition holds a 1-based start and optionally a length. With "5,3",
            // "ABCD123XYZ" gives product "123" and sequence "ABCD", and the trailing "XYZ" is
            // dropped; with "5" alone the product runs to the end, "123XYZ". The whole barcode is
            // left as the sequence, with an empty product code, when the barcode is too short for
            // the setting, when the setting has another count of values, or on any exception such
            // as a non-numeric value or start 0.
            try
            {
                string[] tempProductCodeForPosition = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ProdCodePosition").Replace(" ", "").Split(',');

                string sequenceToCheck = string.Empty, productCodeData = string.Empty;

                int startPos = -1;
                int endPos = -1;

                if (tempProductCodeForPosition != null)
                {
                    if (tempProductCodeForPosition.Count() == 2)
                    {
                        startPos = Convert.ToInt32(tempProductCodeForPosition[0]);
                        endPos = Convert.ToInt32(tempProductCodeForPosition[1]);
                        // The two-value form needs at least start-1+length characters, e.g. 7 for
                        // "5,3"; exactly that many is accepted.
                        if (barcode.Length < (startPos - 1 + endPos))
                        {
                            NGLog.Logger().Warning("Barcode is shorter than configured barcode + product code length! Product code cannot be extracted!");
                            return new Tuple<string, string>(string.Empty, barcode);
                        }

                        sequenceToCheck = barcode.Substring(0, (startPos - 1));
                        return new Tuple<string, string>(barcode.Substring((startPos - 1), endPos), sequenceToCheck);
                    }
                    else if (tempProductCodeForPosition.Count() == 1)
                    {
                        startPos = Convert.ToInt32(tempProductCodeForPosition[0]);

                        if (barcode.Length < startPos)
                        {
                            NGLog.Logger().Warning("Barcode is shorter than configured barcode + product code length! Product code cannot be extracted!");
                            return new Tuple<string, string>(string.Empty, barcode);
                        }
                        sequenceToCheck = barcode.Substring(0, (startPos - 1));
                        return new Tuple<string, string>(barcode.Substring((startPos - 1), (barcode.Length - sequenceToCheck.Length)), sequenceToCheck);
                    }
                }

            }
            catch (Exception)
            {
                NGLog.Logger().Error("Failed to extract product code from the scanned barcode - seems to be faulty configuration on the server!");
            }

            return new Tuple<string, string>(string.Empty, barcode);
        }

        /// <summary>
        /// The GTIN route calls the product lookup synchronously. Every other key goes through the
        /// number lookup, with the creation and scan flags passed on.
        /// </summary>
        private async static Task<Product> LoadProduct(string key, bool keyIsGTIN = false,
            bool isCreateMaterialRequired = false, bool isBarcodeScanned = false)
        {
            if (keyIsGTIN)
            {
                return Product.GetProductByGTIN(key);
            }
            else
            {
                return await Product.GetProductByNumber(key, isCreateMaterialRequired, isBarcodeScanned);
            }
        }
    }
}
