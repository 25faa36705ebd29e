/*
 * Wraps one product or material record behind a single set of properties. The record comes from
 * whichever backend is configured: IMPRESS, INTOUCH, or otherwise the Material table. Callers can
 * then read code, id, flags, unit and description without knowing the backend. Instances come only
 * from the static lookups: GetProductByNumber and GetProductById check two shared sorted caches
 * under a lock and otherwise call CreateProduct, which loads the record, caches it and, when
 * asked, falls back to CreateUnknownProduct to insert a placeholder record. The update methods
 * write synced server data through the data access layer and mostly call Reset afterwards to drop
 * both caches. Which backend field a property reads depends on which of the three record fields is
 * set.
 */
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Model.Product_0;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Business.DataObjects
{
    /// <summary>
    /// DEPRECATION : 
    /// Product class is obsolete. For backward compatibility, attributes are not changed.
    /// For any new development, please use Material model class!
    /// </summary>
    public sealed class Product
    {
        #region Singleton Stuff

        /// <summary>
        /// Products keyed by the product code or material number passed to GetProductByNumber, or
        /// by the upper-cased key for unknown products. Filled by CreateProduct and
        /// CreateUnknownProduct; the dictionary instance itself serves as the lock object.
        /// </summary>
        private static SortedDictionary<string, Product> cache = new SortedDictionary<string, Product>();
        /// <summary>
        /// Products keyed by the id as a string (0 becomes "000000"), filled only when
        /// CreateProduct loads by id. Kept apart from cache so an id such as "42" never collides
        /// with a product code "42".
        /// </summary>
        private static SortedDictionary<string, Product> materialIdCache = new SortedDictionary<string, Product>();

        /// <summary>
        /// CreateProduct sets only one of these three records, chosen by ConfiguredBackendType, and
        /// GetProductByGTIN sets only material. Most getters check them in a fixed order and throw
        /// InvalidOperationException when none is set.
        /// </summary>
        private Model.Product_0.Product productImpress;
        private Model.Product productIntouch;
        private Model.Material material;
        /// <summary>
        /// Only set for unknown materials created on the Material-table backend, where it is
        /// inserted alongside the material row.
        /// </summary>
        private MaterialText materialDesc;

        /// <summary>
        /// One shared data access instance for the static methods; some paths instead create a
        /// fresh DataAccessManager per call or use its static methods.
        /// </summary>
        static DataAccessManager dataAccessManager = null;

        static Product()
        {
            dataAccessManager = new DataAccessManager();
        }

        // This constructor is private and its used internally by Create method only.
        // The purpose is to prevent new object creation without initialisation.
        private Product()
        {
        }

        #endregion

        /// <summary>
        /// Checks INTOUCH first, then IMPRESS, then material. IMPRESS stores unknown products under
        /// "000000", which is returned as "UNKNOWN"; GetProductByNumber maps "UNKNOWN" back, so the
        /// round trip holds.
        /// </summary>
        public string Code
        {

            get
            {
                if (productIntouch != null) return productIntouch.product_code;
                else if (productImpress != null)
                {
                    if (productImpress.productcode == "000000")
                        return "UNKNOWN";
                    else
                        return productImpress.productcode;
                }
                else if (material != null) return material.material_number;
                else throw new InvalidOperationException("Trying to access properties of a product which is not loaded!");
            }
        }

        public int Id
        {

            get
            {
                if (productIntouch != null) return productIntouch.id;
                else if (productImpress != null)
                {
                    // For IMPRESS the product code is parsed as an integer: "004711" gives 4711,
                    // while a code such as "AB12" fails TryParse, which leaves id at 0, so 0 is
                    // returned.
                    Int32 id;
                    if (Int32.TryParse(productImpress.productcode, out id))
                        return Convert.ToInt32(productImpress.productcode);
                    else
                        return id; // Assuming as not integer, thus not an id ...
                }
                else if (material != null) return material.id;
                else throw new InvalidOperationException("Trying to access properties of a product which is not loaded!");
            }
        }

        public string MaterialType
        {
            get
            {
                // For INTOUCH the follow-up number is returned as text, e.g. 1 becomes "1";
                // IMPRESS returns its gas code type.
                if (productIntouch != null) return Convert.ToString(productIntouch.indo_follow_up);
                else if (productImpress != null)
                    return productImpress.gascodetype;
                else if (material != null) return material.material_type;
                else throw new InvalidOperationException("Trying to access properties of a product which is not loaded!");
            }
        }

        #region Unknown Material Stuff

        /// <summary>
        /// Returns an indicator if the material is known or not.
        /// At first, we are using this indicator for informing the user about a not existing material
        /// at a certain facility.
        /// This is important, if it's allowed to create unknown materials or not. This could depend on the
        /// available archetype file.
        /// </summary>
        public bool IsUnknownMaterial
        {
            get
            {
                // Unlike Code and Id, the material record is checked first. Records built by
                // CreateProduct have IsUnknown forced to false, so only CreateUnknownProduct can
                // make this true (for INTOUCH only when no matDetails were given).
                if (material != null)
                    return material.is_unknown_material > 0;
                else if (productIntouch != null)
                    return productIntouch.IsUnknown;
                else if (productImpress != null)
                    return productImpress.IsUnknown;
                else throw new InvalidOperationException("Trying to access properties of a product which is not loaded!");
            }
        }

        #endregion

        public bool IsICC
        {
            get
            {
                // The same INTOUCH field serves two flags: indo_follow_up equal to TRUE means ICC
                // here, while IsBatchManaged compares it with BATCH.
                if (material != null)
                    return material.icc_container == (int)LNGBooleanEnum.TRUE;
                else if (productImpress != null)
                    return productImpress.indfollowup == (int)LNGBooleanEnum.TRUE;
                else if (productIntouch != null) return productIntouch.indo_follow_up == (int)LNGBooleanEnum.TRUE;
                else throw new InvalidOperationException("Trying to access properties of a product which is not loaded!");
            }
        }

        public bool IsBatchManaged
        {
            get
            {
                if (material != null)
                    return material.batch_management == (int)LNGBooleanEnum.TRUE;
                else if (productImpress != null)
                    return productImpress.batchrelevant == (int)LNGBooleanEnum.TRUE;
                else if (productIntouch != null)
                    return productIntouch.indo_follow_up == (int)LNGBooleanEnum.BATCH;
                else throw new InvalidOperationException("Trying to access properties of a product which is not loaded!");
            }
        }

        public bool IsVarVolManaged
        {
            get
            {
                // Only the Material-table backend can report true; IMPRESS and INTOUCH records
                // always give false.
                if (material != null)
                    return material.is_variable_volume == (int)LNGBooleanEnum.TRUE;
                else if (productImpress != null)
                    return false; // IMPRESS doesn't support variable volume manageable materials
                else if (productIntouch != null)
                    return false; // INTOUCH doesn't support variable volume manageable materials
                else throw new InvalidOperationException("Trying to access properties of a product which is not loaded!");
            }
        }

        public bool IsVendorBatch
        {
            get
            {
                if (material != null)
                    return material.is_vendor_batch_number == (int)LNGBooleanEnum.TRUE;
                else if (productImpress != null)
                    return false; // IMPRESS doesn't support vendor batch numbers
                else if (productIntouch != null)
                    return false; // INTOUCH doesn't support vendor batch numbers
                else throw new InvalidOperationException("Trying to access properties of a product which is not loaded!");
            }
        }

        public string Description
        {

            get
            {
                // Uses the logged-in user's language id as text; GetDescription then falls back to
                // the default language and finally to an empty string.
                return GetDescription(ConfigurationManager.Instance.CurrentUser.language.id.ToString());
            }
        }

        public string GasCodeType
        {
            get
            {
                // Returns null when only a material record is loaded, because the null-conditional
                // stops at the missing INTOUCH record.
                if (productImpress != null)
                    return productImpress.gascodetype;
                else
                    return productIntouch?.gascode_type;
            }
        }

        public int IndoFollowUp
        {
            get
            {
                // Checks IMPRESS before INTOUCH, then reads material with no null check and no
                // InvalidOperationException, so with no record loaded this throws a
                // NullReferenceException.
                if (productImpress != null)
                    return productImpress.indfollowup;
                else if (productIntouch != null)
                    return productIntouch.indo_follow_up;
                else
                    return material.icc_container;
            }
        }

        public string UOM
        {
            get
            {
                // For the Material-table backend the sales unit of measure is returned.
                if (productImpress != null)
                    return productImpress.unit;
                else if (productIntouch != null)
                    return productIntouch.unit;
                else
                    return material.sales_uom;
            }
        }

        /// <summary>
        /// Checks if the materialin consideration is of LDB type or not.
        /// </summary>
        public bool IsLDB
        {
            get
            {
                // With no material record, material?.is_ldb is null, which never equals TRUE, so
                // IMPRESS and INTOUCH products always report false.
                return material?.is_ldb == (int)LNGBooleanEnum.TRUE;
            }
        }

        /// <summary>
        /// The raw Material row; null unless the Material-table backend or the GTIN lookup produced
        /// this product.
        /// </summary>
        public Draravo.LiMA_NG.Model.Material Material { get { return material; } }


        /// <summary>
        /// This and the accessors down to Tareweightflag read and write the IMPRESS record
        /// directly. With any other backend productImpress is null and access throws
        /// NullReferenceException. Setters change only the in-memory record, and because cached
        /// instances are shared, every holder of this product sees the change.
        /// </summary>
        public string ADRqty
        {
            get
            {
                return productImpress.adrqty;
            }

            set
            {
                productImpress.adrqty = value;
            }
        }


        public string Content
        {
            get
            {
                return productImpress.content;
            }

            set
            {
                productImpress.content = value;
            }
        }


        public string Netweight
        {
            get
            {
                return productImpress.netweight;
            }

            set
            {
                productImpress.netweight = value;
            }
        }


        public string Grossweight
        {
            get
            {
                return productImpress.grossweight;
            }

            set
            {
                productImpress.grossweight = value;
            }
        }


        public string Unit
        {
            get
            {
                return productImpress.unit;
            }

            set
            {
                productImpress.unit = value;
            }
        }


        public string UNno
        {
            get
            {
                return productImpress.unno;
            }

            set
            {
                productImpress.unno = value;
            }
        }


        public string UNdescription
        {
            get
            {
                return productImpress.undescription;
            }

            set
            {
                productImpress.undescription = value;
            }
        }


        public string ADRlabel
        {
            get
            {
                return productImpress.adrlabel;
            }

            set
            {
                productImpress.adrlabel = value;
            }
        }


        public string NOSdesc
        {
            get
            {
                return productImpress.nosdesc;
            }

            set
            {
                productImpress.nosdesc = value;
            }
        }


        public string Tremcards
        {
            get
            {
                return productImpress.tremcards;
            }

            set
            {
                productImpress.tremcards = value;
            }
        }


        public string Quickcode
        {
            get
            {
                return productImpress.quickcode;
            }

            set
            {
                productImpress.quickcode = value;
            }
        }

        /// <summary>
        /// Customerowned and Tareweightflag pass integers through unchanged, unlike the string
        /// fields above.
        /// </summary>
        public int Customerowned
        {
            get
            {
                return productImpress.customerowned;
            }

            set
            {
                productImpress.customerowned = value;
            }
        }


        public int Tareweightflag
        {
            get
            {
                return productImpress.tareweightflag;
            }

            set
            {
                productImpress.tareweightflag = value;
            }
        }

        /// <summary>
        /// Clear Cache
        /// </summary>
        public static void Reset()
        {
            // Each cache is swapped for a new empty dictionary inside a lock on the old instance.
            // Later lookups lock and read the new one. Products already handed out stay usable but
            // are no longer returned by lookups.
            lock (cache)
            {
                cache = new SortedDictionary<string, Product>();
            }

            // reset the cache dictionary used for getting the products by id
            lock (materialIdCache)
            {
                materialIdCache = new SortedDictionary<string, Product>();
            }
        }

        /// <summary>
        /// Get material(a.k.a product) by number.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="isCreateMaterialRequired"></param>
        /// <returns></returns>
        public async static Task<Product> GetProductByNumber(string key, bool isCreateMaterialRequired = false, bool isBarcodeScanned = false, Material matDetails = null, bool isICC = false)
        {
            // On IMPRESS the returned code "UNKNOWN" is mapped back to the stored code "000000"
            // before lookup, the reverse of the Code getter.
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress && key == "UNKNOWN")
                key = "000000";

            lock (cache)
            {
                // First an exact-key hit. Otherwise the upper-cased key is tried, because
                // CreateUnknownProduct caches under key.ToUpper(): after "ab12" created an unknown
                // product, a later "ab12" finds the "AB12" entry. A known product under the
                // upper-cased key is not reused and the lookup continues with the original key.
                if (cache.ContainsKey(key))
                {
                    return cache[key];
                }
                else if (cache.ContainsKey(key.ToUpper()))
                {
                    Product productfromCache = cache[key.ToUpper()];
                    if (productfromCache.IsUnknownMaterial)
                    {
                        return productfromCache;
                    }
                }
            }

            // On a miss, CreateProduct loads by number, caches under key and returns null if
            // nothing is found, unless isCreateMaterialRequired asks for an unknown product
            // instead.
            return await CreateProduct(key,false,isCreateMaterialRequired,isBarcodeScanned,matDetails, isICC);
        }

        /// <summary>
        /// Get material(a.k.a product) by GTIN barcode. Only for backend system=LiMA
        /// </summary>
        /// <param name="gtin">Scanned gtin barcode</param>        
        /// <returns></returns>
        public static Product GetProductByGTIN(string gtin)
        {
            // Only the LiMA backend supports GTIN lookup; every other backend, and a barcode
            // without a matching material, give null.
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsLiMA)
            {
                var productMat = dataAccessManager.GetMaterialByGTINBarcode(gtin);
                if (productMat != null)
                {
                    lock (cache)
                    {
                        // A cached product with the same material number is preferred so callers
                        // share one instance. Otherwise a new Product around the loaded row is
                        // returned without being added to either cache.
                        if (cache.ContainsKey(productMat.material_number))
                        {
                            return cache[productMat.material_number];
                        }
                    }
                    return new Product { material = productMat };
                }
                else return null;
            }
            return null;
        }

        /// <summary>
        /// Update method for Product archetype that can update single Product 
        /// </summary>
        /// <param name="product">Product archetype that returns from the Server -> SyncData. </param>
        /// <returns>Task to update single product </returns>
        public async static Task UpdateProduct(Draravo.LiMA_NG.Model.Product product)
        {
            // Writes one INTOUCH-model product through the static Update; unlike UpdateProducts it
            // does not call Reset, so cached Products keep their loaded data.
            await DataAccessManager.Update<Draravo.LiMA_NG.Model.Product>(product);
        }

        /// <summary>
        /// Batch update method for Product archetype that can update list of Products 
        /// </summary>
        /// <param name="product">List of Product archetype that returns from the Server -> SyncData. </param>
        /// <returns>Task to update list of products </returns>
        public async static Task UpdateProducts(List<Draravo.LiMA_NG.Model.Product> products)
        {
            // Runs on a thread-pool task. OprFlag "RS" marks rows to update and "Del" rows to
            // delete; any other flag is ignored. For example, flags RS, Del and X give one delete,
            // one update and one skipped row.
            await Task.Run(() =>
            {
                //List for the batch processing
                List<Draravo.LiMA_NG.Model.Product> productsToBeUpdated = new List<Model.Product>();
                List<Draravo.LiMA_NG.Model.Product> productsToBeDeleted = new List<Model.Product>();

                foreach (Draravo.LiMA_NG.Model.Product product in products)
                {
                    if (product.OprFlag == "RS")
                    {
                        productsToBeUpdated.Add(product);
                    }
                    else if (product.OprFlag == "Del")
                    {
                        productsToBeDeleted.Add(product);
                    }
                }

                bool isCacheClearRequired = false;

                //Update the database
                if (productsToBeDeleted.Count() > 0)
                {
                    // Deletes run before updates, each as one batch call. Reset follows only when
                    // at least one batch ran, so input with only other flags leaves the caches
                    // intact.
                    dataAccessManager.BatchDeleteProducts(productsToBeDeleted);
                    isCacheClearRequired = true;
                }

                if (productsToBeUpdated.Count() > 0)
                {
                    dataAccessManager.BatchUpdateProducts(productsToBeUpdated);
                    isCacheClearRequired = true;
                }


                if (isCacheClearRequired == true)
                    Reset();
            });
        }


        #region Localisation Stuff

        /// <summary>
        /// Returns the product description for the given language.
        /// </summary>
        /// <returns></returns>
        public string GetDescription(string languageID)
        {
            if (this.productIntouch != null)
            {
                try
                {
                    // The INTOUCH descriptions map is indexed by language id. A missing key falls
                    // back to DefaultLanguageID, and if that is missing too, to an empty string.
                    return this.productIntouch.descriptions[languageID];
                }
                catch (KeyNotFoundException)
                {
                    try
                    {
                        return this.productIntouch.descriptions[ConfigurationManager.Instance.DefaultLanguageID];
                    }
                    catch (KeyNotFoundException)
                    {
                        return string.Empty;
                    }
                }
                catch (Exception)
                {
                    // Any other failure also yields an empty string, such as descriptions being
                    // null, as CreateUnknownProduct leaves it when matDetails has no description.
                    return string.Empty;
                }
            }
            else if (this.productImpress != null)
            {
                // IMPRESS keeps a list of productname rows: the first row with the requested
                // language wins, then the first with the default language, then an empty string.
                productname descr = this.productImpress.descriptions.Where(s => s.languageid == languageID).FirstOrDefault();
                
                if (descr == null) descr = this.productImpress.descriptions.Where(s => s.languageid == ConfigurationManager.Instance.DefaultLanguageID).FirstOrDefault();

                if (descr == null) return string.Empty;
                else return descr.ProductName;
            }
            else
            {
                // A null material or a blank description such as "   " both give an empty string.
                if (this.material == null || String.IsNullOrWhiteSpace(this.material.description))
                {
                    return string.Empty;
                }
                else
                {
                    // The description is taken from the Material table, as the MaterialText table is not synced from the server
                    return material.description;
                }
            }
        }
        #endregion

        #region Data Retrieval (Product or Materials)

        /// <summary>
        /// Get Product ( / Material) by ID.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public async static Task<Product> GetProductById(int key)
        {
            // Material number 000000 now assigned to Medical Gases 
            string keyAsString = (key == 0) ? "000000" : key.ToString();

            lock (materialIdCache)
            {
                if (materialIdCache.ContainsKey(keyAsString))
                {
                    return materialIdCache[keyAsString];
                }
            }

            // Loads by id with isCreateMaterialRequired false, so an id that is not found returns
            // null and nothing is cached for it.
            return await CreateProduct(keyAsString, true);
        }

        /// <summary>
        /// Update method for Material archetype that can update a single Material 
        /// </summary>
        /// <param name="material">Material archetype that returns from the Server -> SyncData. </param>
        /// <returns>Task to update single material </returns>
        public async static Task UpdateMaterial(Material material)
        {
            await Task.Run(() =>
            {
                // A single upsert through the shared data access instance; no Reset follows, so
                // cached Products keep their loaded data.
                dataAccessManager.UpsertMaterial(material);
            });
        }

        /// <summary>
        /// Batch update method for Material archetype that can update list of Materials 
        /// </summary>
        /// <param name="material">List of Material archetype that returns from the Server -> SyncData. </param>
        /// <returns>Task to update list of materials </returns>
        public async static Task UpdateMaterials(IEnumerable<Material> materials)
        {
            await Task.Run(() =>
            {
                bool isCacheClearRequired = false;

                //Update 
                if (materials.Count() > 0)
                {
                    // An empty sequence does nothing. Otherwise the batch is written and both
                    // caches are cleared. materials is enumerated once by Count() and again by the
                    // batch call.
                    dataAccessManager.BatchUpdateMaterials(materials);
                    isCacheClearRequired = true;
                }

                if (isCacheClearRequired == true)
                    Reset();

            });
        }


        private async static Task<Product> CreateProduct(string key, bool keyIsID = false,bool isCreateMaterialRequired = false,bool isBarcodeScanned = false, Material matDetails=null, bool isIcc = false)
        {
            // The Product is created before loading so the catch can still replace it with null or
            // with an unknown product.
            var createdProduct = new Product();

            try
            {
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                {
                    // A record that loads is known, so IsUnknown is forced to false; a missing
                    // record surfaces as MaterialNotFoundException in the catch below.
                    createdProduct.productImpress = new DataAccessManager().LoadProductImpress(key);
                    createdProduct.productImpress.IsUnknown = false;
                }
                else if (ConfigurationManager.Instance.ConfiguredBackendType.IsIntouch)
                {
                    createdProduct.productIntouch = DataAccessManager.LoadProductIntouch(key, keyIsID);
                    createdProduct.productIntouch.IsUnknown = false;
                    // INTOUCH descriptions are rebuilt as one entry, the gas code description
                    // under the default language, so GetDescription returns it for any requested
                    // language through its fallback.
                    createdProduct.productIntouch.descriptions = new Dictionary<string, string> { { ConfigurationManager.Instance.DefaultLanguageID, createdProduct.productIntouch.gas_code_description } };
                }
                else
                {
                    createdProduct.material = new DataAccessManager().LoadMaterial(key, keyIsID);
                    // A null or empty material description is normalised to an empty string.
                    if(String.IsNullOrEmpty(createdProduct.material.description)) { createdProduct.material.description = String.Empty; }
                }

                // Id lookups go into materialIdCache and number lookups into cache;
                // SortedDictionary.Add throws ArgumentException if the key is already present.
                if (keyIsID)
                    lock (materialIdCache)
                    {
                        materialIdCache.Add(key, createdProduct);
                    }
                else
                    lock (cache)
                    {
                        cache.Add(key, createdProduct);
                    }
            }
            catch (Common.LiMA_NGExceptions.MaterialNotFoundException)
            {
                // Only MaterialNotFoundException is handled here; other exceptions from loading
                // reach the caller. With isCreateMaterialRequired the miss is logged and an
                // unknown product is created under the upper-cased key; otherwise null is
                // returned.
                if (isCreateMaterialRequired)
                {
                    NGLog.Logger().Warning("Product with " + (keyIsID ? "ID" : "number") + "=" + key + " not found in the product / material register - considered as unknown");
                    return await CreateUnknownProduct(key.ToUpper(), matDetails, isIcc);
                }
                else
                    createdProduct = null;
            }

            return createdProduct;
        }

        /// <summary>
        /// Insert Unknown product into Database
        /// </summary>
        /// <param name="key"></param>
        /// <param name="matDetails"></param>
        /// <param name="isICC"></param>
        /// <returns></returns>
        private async static Task<Product> CreateUnknownProduct(string key, Material matDetails = null,bool isICC=false)
        {
            // Builds a record for the configured backend from the key and, when given, matDetails.
            // It then inserts the record and caches it under key, which CreateProduct has already
            // upper-cased.
            var createdProduct = new Product();

            if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
            {
                // ICC flag: matDetails.icc_container if given, else 1 when isICC and 0 otherwise.
                // The single description row holds an empty name encoded as Windows-1252 bytes.
                // The record is added to the IMPRESS PRODUCT table.
                createdProduct.productImpress = new Model.Product_0.Product { productcode = key, IsUnknown = true, indfollowup = matDetails == null ? (isICC ? 1 : 0) : matDetails.icc_container, gascodetype = matDetails != null ? matDetails.material_type : string.Empty, descriptions = new List<productname> { new productname { languageid = ConfigurationManager.Instance.DefaultLanguageID, productcode = key, ProductNameRawBytes = System.Text.Encoding.GetEncoding("windows-1252").GetBytes(string.Empty) } } };
                await DataAccessManager.AddToImpressDatabase(createdProduct.productImpress, "PRODUCT");
            }
            else if (ConfigurationManager.Instance.ConfiguredBackendType.IsIntouch)
            {
                // With matDetails the row takes its description, follow-up and type and is flagged
                // known. Without matDetails it is flagged unknown, with an empty description and
                // the follow-up taken from isICC.
                createdProduct.productIntouch = new Model.Product { product_code = key, gas_code_description = matDetails != null ? matDetails.description : string.Empty, product_name = string.Empty, indo_follow_up = matDetails != null ? matDetails.icc_container : (isICC ? 1 : 0), gascode_type = matDetails != null ? matDetails.material_type : null, IsUnknown = matDetails != null ? false : true };
                await DataAccessManager.Add(createdProduct.productIntouch);
                // After inserting, the row is reloaded by code, so IsUnknown and descriptions are
                // set again on the reloaded object.
                createdProduct.productIntouch = DataAccessManager.LoadProductIntouch(key, false); //Query it again. As like Impress we are loading based on Key
                createdProduct.productIntouch.IsUnknown = matDetails != null ? false : true;
                if (matDetails != null && !String.IsNullOrEmpty(matDetails.description))
                {
                    // matDetails is always instance of material class
                    createdProduct.productIntouch.descriptions = new Dictionary<string, string> { { ConfigurationManager.Instance.DefaultLanguageID, matDetails.description } };
                }
                else
                {
                    // A null map makes GetDescription fall into its general catch and return an
                    // empty string.
                    createdProduct.productIntouch.descriptions = null;
                }

            }
            else
            {
                // When matDetails marks an ICC container, material_type is set to "01"; otherwise
                // it is matDetails.material_type or empty. is_unknown_material set to TRUE makes
                // IsUnknownMaterial report true.
                createdProduct.material = new Material
                {
                    material_number = key,
                    icc_container = matDetails == null ? (isICC ? 1 : 0) : matDetails.icc_container,
                    material_type = matDetails == null ? string.Empty : (matDetails.icc_container == (int)LNGBooleanEnum.TRUE ? "01" : matDetails.material_type),
                    is_unknown_material = (int)LNGBooleanEnum.TRUE,
                    description = matDetails == null ? string.Empty : Convert.ToString(matDetails.description),
                    f_e_id = matDetails == null ? string.Empty : Convert.ToString(matDetails.f_e_id),
                    sales_uom = matDetails == null ? string.Empty : Convert.ToString(matDetails.sales_uom),
                    volume_uom =  matDetails == null ? string.Empty : Convert.ToString(matDetails.volume_uom)
                };


                // Added for the subsequent DB updates which expect a MaterialText object to be available
                createdProduct.materialDesc = new MaterialText
                {
                    material_number = key,
                    language_code = "EN", 
                    description = matDetails == null ? string.Empty : Convert.ToString(matDetails.description)
                };


                //Setting primary keys of archetype    
                createdProduct.material.id = dataAccessManager.GetPrimaryKeyValue("Material") + 1;
                // Each id is GetPrimaryKeyValue for its table plus one. The material row is
                // inserted first, and its id is then copied into MaterialText.material_id.
                await DataAccessManager.Add(createdProduct.material);

                createdProduct.materialDesc.id = dataAccessManager.GetPrimaryKeyValue("MaterialText") + 1;
                createdProduct.materialDesc.material_id = createdProduct.material.id;
                await DataAccessManager.Add(createdProduct.materialDesc);

            }


            lock (cache)
            {
                // Cached by number only, never in materialIdCache, so GetProductById for such a
                // product goes to the store again.
                cache.Add(key, createdProduct);
            }


            return createdProduct;
        }

        /// <summary>
        /// Delete unknow materials
        /// </summary>
        public static void DeleteUnknownProducts()
        {
            // IMPRESS keeps its unknown products; INTOUCH and the Material-table backend delete
            // theirs through a fresh DataAccessManager.
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
            {
                // Unknown products are not deleted for this backend
            }
            else if (ConfigurationManager.Instance.ConfiguredBackendType.IsIntouch)
            {
                new DataAccessManager().DeleteUnknownMaterialsIntouch();
            }
            else
            {
                new DataAccessManager().DeleteUnknownMaterial();
            }

            // Cache should not be deleted - else the cases where products need a cylinder type assigned won't be re-usable without another app restart
        }
        #endregion
    }
}
