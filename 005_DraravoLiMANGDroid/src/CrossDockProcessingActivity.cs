/*
 * A cross-dock delivery is built here: barcodes and materials are scanned or added by hand, saved
 * through CrossDockController, and shown in a two-group expandable list. One group holds ICC
 * lines, which are items of material type "i", one line per barcode. The other holds NICC lines,
 * which are all other items, one line per material with a summed quantity. Every change is written
 * to the controller first. The screen is then rebuilt in a fixed order: GetDeliveryItems reloads
 * the stored items, CountChildItems recomputes the totals and labels, and BindExpandableListView
 * makes a new adapter. Continue first runs a lookup that resolves unknown ICC barcodes and locks
 * scanning, then builds the TDG report and returns it to the caller. The static lists, views and
 * flags are shared with CrossDockExpandableListAdapter and outlive any one instance of the
 * activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Business.Delivery;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using LNGBarcode = Draravo.LiMA_NG.HardwareAbstraction.LNGBarcode;
using Delivery = Draravo.LiMA_NG.Model.Delivery;

namespace Draravo.LiMA_NG.Droid 
{
    /// <summary>
    /// Portrait only and not a launcher entry; the activity reports back to its caller only through
    /// SetResult with one of the two result codes below.
    /// </summary>
    [Activity(Label = "CrossDockProcessingActivity", ScreenOrientation = ScreenOrientation.Portrait, MainLauncher = false, Icon = "@drawable/icon")]
    public class CrossDockProcessingActivity : LNGActivity
    {
        /// <summary>
        /// Result code set by ExitReconfirmation after the delivery's items have been deleted and
        /// the cross-dock instance cleared.
        /// </summary>
        private const int ExitCrossDockResult = 5;
        /// <summary>
        /// Result code set by PreviewTDGReport, sent with the rendered report text in the
        /// "renderedText" extra.
        /// </summary>
        private const int RequestPrinterPreviewResult = 18300;

        /// <summary>
        /// Scratch lists for DeleteSelectedItems: it collects the barcodes and item ids to delete,
        /// passes each list to the controller in one call, and then clears both.
        /// ResetCrossDockProcessing also clears them.
        /// </summary>
        private List<string> deleteBarcodesList = new List<string>();
        private List<int> deleteMaterialsList = new List<int>();
        /// <summary>
        /// Group 0 is ICC and group 1 is NICC. previousGroup lets the GroupExpand handler collapse
        /// the group that was open before. expandedGroup is the group that each rebind expands
        /// again, and it decides which manual-add fragment FabManualAdd_Click opens.
        /// </summary>
        public int previousGroup = 0, expandedGroup = 0;

        /// <summary>
        /// Static, so every instance of the activity shares these views;
        /// SetupViewForUserInteraction reassigns them from the current layout each time OnCreate
        /// runs.
        /// </summary>
        public static TextView lblTotalWeight, lblLoadedItems;
        public static ImageButton btnEdit, btnContinue, btnDelete;

        /// <summary>
        /// In-memory group lists. lstICC holds one line per scanned barcode. lstNICC holds one line
        /// per material number, and repeated adds are merged into that line's quantity.
        /// </summary>
        public static List<CrossDockProcessingLineItem> lstICC = null, lstNICC = null;
        /// <summary>
        /// Group titles read from string resources: index 0 is the ICC title and index 1 the NICC
        /// title. listDataChild uses those same strings as keys for the two lists.
        /// </summary>
        public static List<string> listDataHeader;
        /// <summary>
        /// Set true only after a successful TriggerSAPSynchronization. While it is true, scanning
        /// and manual add are hidden and barcodes are deregistered, and Continue goes to the report
        /// preview. Reset and exit set it back to false. Because it is static, it carries over into
        /// the next instance of this activity.
        /// </summary>
        public static bool isSAPSynchronized = false;
        public static Dictionary<string, List<CrossDockProcessingLineItem>> listDataChild;
        /// <summary>
        /// Stored items of the current delivery, reloaded by GetDeliveryItems. This list, not
        /// lstICC or lstNICC, feeds the weight total, the edit dropdown, the unresolved-barcode
        /// check in Continue and the synchronization request.
        /// </summary>
        public static List<DeliveryItemActual> _crossDockItems;
        /// <summary>
        /// _iccCount is the number of ICC lines. _niccCount is the sum of NICC quantities, kept as
        /// a float so fractional quantities add up. _totalWeight is the sum of quantity times
        /// volume over the stored items.
        /// </summary>
        int _iccCount = 0;
        float _niccCount = 0, _totalWeight = 0;
        /// <summary>
        /// Set by BtnContinue_Click just before PreviewTDGReport; its negation is stored as
        /// IsCrossDockTDGIncomplete.
        /// </summary>
        bool isTDGFullyResolved;
        /// <summary>
        /// Layout produced by PrintController.PrintDataCooking in PreviewTDGReport; its
        /// RenderedText is returned to the caller.
        /// </summary>
        private ParsedLayout ParsedPrintingLayout = null;
        
        #region Widgets

        ImageButton btnScan;
        FloatingActionButton fabManualAdd;
        /// <summary>
        /// The current cross-dock record. Once InitializeExpandableListView has run, its
        /// CrossDockDeliveryId is expected to be set, and every other method reads it with .Value.
        /// </summary>
        CrossDockInfo instance = null;
        /// <summary>
        /// Created in OnCreate before any list setup, because every load, insert, update and delete
        /// in this activity goes through it.
        /// </summary>
        CrossDockController controller = null;        
        ExpandableListView expListView;
        CrossDockExpandableListAdapter listAdapter;
        DrawerLayout drawerLayout;
        NavigationView navigationView;
        #endregion

        /// <summary>
        /// The order matters. Views must be found before the drawer is set up, because the drawer
        /// uses navigationView. The controller must exist before the list is initialised, and the
        /// lists must be filled before the counts and the adapter are built. If an exception
        /// occurs, it is logged and the remaining steps, including the button handlers, are
        /// skipped.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.CrossDockProcessingLayout);

                SetupViewForUserInteraction();
                
                SetupDrawerMenuNavigation();

                controller = new CrossDockController();
                // May return no instance, or one without a delivery id;
                // InitializeExpandableListView creates the delivery in that case.
                instance = controller.GetCrossDockInstance();               

                InitializeExpandableListView();
                CountChildItems();
                BindExpandableListView(expandedGroup);
                
                btnScan.Click += delegate
                {
                    Scan();
                };
                
                fabManualAdd.Click += FabManualAdd_Click;
                btnContinue.Click += BtnContinue_Click;
                btnEdit.Click += BtnEdit_Click;
                btnDelete.Click += BtnDelete_Click;

                // The adapter's edit-mode flag is static, so it is reset here; otherwise a visit
                // that ended in edit mode would reopen in edit mode.
                CrossDockExpandableListAdapter.bEditableMode = false;
                
            }
            catch (Exception ex)
            { NGLog.Logger().Error(ex, "Exception"); }
        }

        /// <summary>
        /// Process Barcode Scanned
        /// </summary>
        /// <param name="barcodeResult"></param>
        protected override void ProcessBarcode(LNGBarcode barcodeResult)
        {
            // This try only covers posting the work to the UI thread. Errors inside
            // ProcessScannedData are caught there, and scanning resumes in its finally block.
            try
            {
                RunOnUiThread(() => //event is raised in not on UI Thread, needs handling
                {
                    //validate
                    ProcessScannedData(barcodeResult);
                });
            }
            catch (Exception ex)
            { NGLog.Logger().Error(ex, "Exception"); }
        }

        /// <summary>
        /// Finds every view the activity uses and sets the scan and manual-add controls from
        /// isSAPSynchronized. Barcode registration follows the same flag, so a synchronized
        /// delivery ignores scans from the start.
        /// </summary>
        private void SetupViewForUserInteraction()
        {
            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            navigationView = FindViewById<NavigationView>(Resource.Id.nav_view);
            lblLoadedItems = FindViewById<TextView>(Resource.Id.lblLoadedItems);
            lblTotalWeight = FindViewById<TextView>(Resource.Id.lblTotalWeight);
            btnEdit = FindViewById<ImageButton>(Resource.Id.btnEdit);
            btnContinue = FindViewById<ImageButton>(Resource.Id.btnContinue);
            btnDelete = FindViewById<ImageButton>(Resource.Id.btnDelete);
            btnScan = FindViewById<ImageButton>(Resource.Id.btnScan);
            btnScan.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
            fabManualAdd = FindViewById<FloatingActionButton>(Resource.Id.fabManualAdd);
            expListView = FindViewById<ExpandableListView>(Resource.Id.lvExp);
            btnScan.Visibility = isSAPSynchronized ? ViewStates.Gone : ViewStates.Visible;
            fabManualAdd.Visibility = isSAPSynchronized ? ViewStates.Gone : ViewStates.Visible;

            if (isSAPSynchronized)
            {
                DeregisterForBarcodes();
            }
            else
            {
                RegisterForBarcodes();
            }
        }

        /// <summary>
        /// Builds fresh headers, lists and dictionary, creates the delivery if none exists, loads
        /// its stored items, splits them into the two groups and attaches the expand and collapse
        /// handlers. It always returns an empty string; errors are only logged.
        /// </summary>
        private string InitializeExpandableListView()
        {
            try
            {
                // New collections on every call, so the two dictionary Adds below never meet an
                // existing key.
                listDataHeader = new List<string>();
                listDataChild = new Dictionary<string, List<CrossDockProcessingLineItem>>();

                listDataHeader.Add(Resources.GetString(Resource.String.ICC));
                listDataHeader.Add(Resources.GetString(Resource.String.NICC));

                lstICC = new List<CrossDockProcessingLineItem>();
                lstNICC = new List<CrossDockProcessingLineItem>();

                // With no instance or no delivery id, a placeholder delivery is stored:
                // customer_id -1, delivery number "CROSS_DOCK" and status "U". The id returned by
                // CreateCrossDockDelivery becomes the current instance, so later reads of
                // CrossDockDeliveryId.Value have a value.
                if (instance == null || instance.CrossDockDeliveryId == null)
                {
                    Delivery delivery = new Delivery
                    {
                        customer_id = -1,
                        delivery_type_id = 12,
                        delivery_number = "CROSS_DOCK",
                        delivery_status = "U"
                    };
                    int deliveryId = controller.CreateCrossDockDelivery(delivery);
                    instance = controller.SetCrossDockInstance(deliveryId);
                }

                // Must run after the delivery exists, since it reads CrossDockDeliveryId.Value.
                GetDeliveryItems();              

                if (_crossDockItems != null)
                {
                    foreach (DeliveryItemActual material in _crossDockItems)
                    {
                        // Only type "i" goes to the ICC group, keeping its barcode and no
                        // description. All other types, such as the "n" and "h" items created by
                        // this activity, go to NICC with a null barcode. A missing volume becomes
                        // 0 in both groups.
                        if (material.material_type == "i")
                        {
                            lstICC.Add(
                                             new CrossDockProcessingLineItem
                                             {
                                                 Barcode = material.barcode,
                                                 MaterialNumber = material.material_number,
                                                 Quantity = material.quantity_actual,
                                                 Volume = material.volume == null ? 0 : (float)material.volume,
                                                 Id = material.id
                                             });
                        }
                        else
                        {
                            lstNICC.Add(
                                             new CrossDockProcessingLineItem
                                             {
                                                 Barcode = null,
                                                 MaterialNumber = material.material_number,
                                                 MaterialDesc = material.material_description,
                                                 Quantity = material.quantity_actual,
                                                 Volume = material.volume == null ? 0 : (float)material.volume,
                                                 Id = material.id
                                             });
                        }
                    }
                }

                // Fills the counts and labels before the adapter is built, because the adapter
                // constructor takes the counts.
                CountChildItems();

                //Adding data to Group
                listDataChild.Add(listDataHeader[0], lstICC);
                listDataChild.Add(listDataHeader[1], lstNICC);

                //Updating Group if ExpandableListView is Expanded.
                expListView.GroupExpand += (sender, groupExpandEventArgs) =>
                {
                    if (groupExpandEventArgs.GroupPosition != previousGroup)
                    {
                        expListView.CollapseGroup(previousGroup);
                    }
                    previousGroup = groupExpandEventArgs.GroupPosition;
                    expandedGroup = groupExpandEventArgs.GroupPosition;

                    btnScan.Enabled = true;
                    fabManualAdd.Enabled = true;

                    CrossDockExpandableListAdapter.SelectedICCItems.Clear();
                    CrossDockExpandableListAdapter.SelectedNICCItems.Clear();
                    if (groupExpandEventArgs.GroupPosition == 1) expListView.SetGroupIndicator(Resources.GetDrawable(Resource.Mipmap.ic_up_arrow));
                    else expListView.SetGroupIndicator(Resources.GetDrawable(Resource.Mipmap.ic_down_arrow));
                };

                // Collapsing only disables manual add. expandedGroup keeps its value, so a later
                // rebind reopens the collapsed group.
                expListView.GroupCollapse += (sender, groupCollapseEvent) =>
                {
                    fabManualAdd.Enabled = false;                
                };
            }
            catch (Exception ex)
            { NGLog.Logger().Error(ex, "Exception"); }

            return string.Empty;
        }

        /// <summary>
        /// Update The ExpandList
        /// </summary>
        private void BindExpandableListView(int expandedGroup)
        {

            // A new adapter is built on every refresh, with the current counts and the current
            // _crossDockItems list. GetDeliveryItems replaces that list with a new object, which
            // is why every change ends by rebinding. The chosen group is expanded again
            // afterwards.
            listAdapter = new CrossDockExpandableListAdapter(this, listDataHeader, _iccCount, _niccCount, instance.CrossDockDeliveryId.Value, _crossDockItems);
            expListView.SetAdapter(listAdapter);
            expListView.ExpandGroup(expandedGroup);
        }


        /// <summary>
        /// Gets all the delivery items for Cross Dock Instance
        /// </summary>
        private void GetDeliveryItems()
        {
            // OrderByDescending on a bool puts true first, so items with no material description
            // come before described ones, and each part is sorted by material number. For example,
            // a null-description item "B" comes before a described item "A".
            _crossDockItems = controller.GetCrossDockDeliveryItems(instance.CrossDockDeliveryId.Value)
                                .OrderByDescending(x => x.material_description == null).ThenBy(x => x.material_number)
                                .ToList();
        }

        /// <summary>
        /// Loaded items are the ICC line count plus the NICC quantity sum. For example, 3 ICC lines
        /// with NICC quantities 2 and 1.5 show 6.5. Weight is taken from the stored items instead,
        /// counting only items with both a quantity and a volume: quantity 4 with volume 0.25 adds
        /// 1, shown as "1.000" by the N3 format. Continue is hidden while the item sum is 0.
        /// </summary>
        private void CountChildItems()
        {
            _totalWeight = 0;

            this._iccCount = lstICC.Count();
            this._niccCount = lstNICC.Sum(x => Convert.ToSingle(x.Quantity));
            //update volumes

            if (_crossDockItems != null)
            {
                foreach (DeliveryItemActual item in _crossDockItems)
                {
                    if (item.quantity_actual != null)
                    {
                        if (item.volume != null)
                        {
                            if (item.volume != null)
                                _totalWeight += Convert.ToSingle(item.quantity_actual) * (item.volume.Value);
                        }
                    }
                }
            }

            lblLoadedItems.Text = string.Format(Resources.GetString(Resource.String.number_loaded_items), _iccCount + _niccCount);
            lblTotalWeight.Text = string.Format(Resources.GetString(Resource.String.total_weight), _totalWeight.ToString("N3"));
            btnContinue.Visibility = (_iccCount + _niccCount) == 0 ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// Routes a scan. An empty barcode gets a toast. If ValidateBarcode returns text, the
        /// barcode is an ICC scan. Otherwise a GTIN is mapped to a material, then the raw code is
        /// tried as an NICC material, then the unknown-material path runs if allowed. If none of
        /// these apply, the scan is rejected with a toast. Any exception, including a duplicate ICC
        /// barcode, is logged, shown as a toast and signalled with the error sound.
        /// </summary>
        private void ProcessScannedData(LNGBarcode barcodeResult)
        {
            try
            {
                bool allowUnknownProd = controller.AllowUnknownProdCodes();
                // Confirm Unknown Prod if fIsUnknownProdConfirmBeforeScan = 1
                bool showUnknownProdConfirm = !controller.AcceptScannedUnknownProd();

                // Each scan counts as a quantity of one.
                string scanQuantity = "1";
                string barcode = barcodeResult.Content;

                string matDesc = string.Empty;

                if (!string.IsNullOrEmpty(barcode))
                {
                    // This lookup runs for every non-empty scan, but its result is only used when
                    // the barcode is neither an ICC barcode nor a GTIN.
                    string[] materialDescription = controller.ValidateNICCMaterial(barcode, scanQuantity);
                    matDesc = new ValidateController().ValidateBarcode(barcode, true, true, true, false);

                    if (!string.IsNullOrEmpty(matDesc))
                    {
                        // Throws on a barcode already in lstICC, which skips the rest of the
                        // branch and lands in the catch below.
                        ValidateDuplicateBarcodes(barcode);

                        // For TemporaryBarcode
                        if (matDesc.Contains("Temp"))
                        {
                            ShowAlertPopup(barcode);
                        }
                        else
                        {
                            // A scanned ICC barcode is stored under material "UNKNOWN" and
                            // resolved later, through synchronization or through the Edit button.
                            DisplayScannedData(barcode, "UNKNOWN", string.Empty, scanQuantity, true);
                        }
                    }
                    // Check if it is GTIN - Ticket #267607 - Validate Material Barcode for NI Materials
                    else if (barcodeResult.IsGTIN)
                    {
                        // If the GTIN maps to no material, or the material is UNKNOWN, nothing is
                        // added and no message is shown.
                        var materialNumber = controller.GetMaterialByGTINBarcode(barcode);

                        if (!string.IsNullOrEmpty(materialNumber))
                        {
                            var materialDescription1 = controller.ValidateNICCMaterial(materialNumber, scanQuantity);

                            if (materialDescription1 != null && materialDescription1[0] != "UNKNOWN")
                            {
                                ProcessNICCMaterial(materialNumber, materialDescription1[0], scanQuantity);
                            }
                        }
                    }
                    else if (materialDescription != null && materialDescription[0] != "UNKNOWN")
                    {
                        // The scanned text itself, upper-cased, is used as the material number.
                        ProcessNICCMaterial(barcode.ToUpper(), materialDescription[0], scanQuantity);
                    }
                    else if (allowUnknownProd)
                    {
                        // Unknown codes are added as NICC lines (isICC false, no barcode); the
                        // last argument decides whether the user must confirm first.
                        ShowUnknownMaterialPopUpConfirmation(null, barcode.ToUpper(), "UNKNOWN",
                                                                                  scanQuantity, false, showUnknownProdConfirm);
                                                                                
                        OnResume(); //Fix: quantity was overlap prompt
                    }
                    else
                    {
                        Toast.MakeText(this, Resources.GetString(Resource.String.msg_not_supported_barcode), ToastLength.Long).Show();
                    }
                }
                else
                {
                    Toast.MakeText(this, Resources.GetString(Resource.String.barcodeLength), ToastLength.Long).Show();
                }

            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
                Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
                CommonBase.playRumble(CommonBase.Sound.Error);
            }
            finally
            {            
                // Scanning resumes after every scan, whatever the outcome, including when a popup
                // has just been opened.
                ContinueWithBarcodeScanning();               
            }
        }

        /// <summary>
        /// Tries ValidateNICCMaterialForScan and then ValidateHGMaterialForScan, and adds an NICC
        /// line when either passes. If both fail, nothing is added and no message is shown.
        /// </summary>
        private void ProcessNICCMaterial(string materialNumber, string materialDesc, string scanQuantity)
        {
            bool isValidationSuccess = controller.ValidateNICCMaterialForScan(materialNumber);
            if (isValidationSuccess)
            {
                DisplayScannedData(null, materialNumber.ToUpper(), materialDesc, scanQuantity, false);
                return;
            }
            isValidationSuccess = controller.ValidateHGMaterialForScan(materialNumber);
            if (isValidationSuccess)
            {
                DisplayScannedData(null, materialNumber.ToUpper(), materialDesc, scanQuantity, false);
                return;
            }
        }

        /// <summary>
        /// Compares case-insensitively against every ICC line with a barcode. "abc" and "ABC" count
        /// as the same barcode. A duplicate throws an exception carrying the localized message;
        /// otherwise an empty string is returned.
        /// </summary>
        internal string ValidateDuplicateBarcodes(string barcode)
        {
            if (lstICC.Any(x => x.Barcode != null && x.Barcode.Equals(barcode, StringComparison.InvariantCultureIgnoreCase)))
            {
                throw new Exception(Resources.GetString(Resource.String.errorICCDuplicateScan));
            }

            return string.Empty;
        }

        /// <summary>
        /// Stores one item for the current delivery and returns its new id, which becomes the
        /// line's Id for later quantity updates and deletes. The material id is looked up by number
        /// or GTIN. The quantity and the UTC timestamp are stored as strings. isScanned is 1 for
        /// scans and 0 for manual entries.
        /// </summary>
        private int CreateDeliveryItem(string barcode, string materialNumber, string materialType, float quantity, int isScanned, bool isICC)
        {
            DeliveryItemActual deliveryItemActual = new DeliveryItemActual()
            {
                delivery_id = instance.CrossDockDeliveryId.Value,
                material_id = controller.GetMaterialByNumberOrGTIN(materialNumber),
                material_type = materialType,
                barcode = barcode,
                is_scanned = isScanned,
                quantity_actual = quantity.ToString(),
                time_stamp = DateTime.UtcNow.ToString()
            };

            return controller.CreateDeliveryItemActual(deliveryItemActual);
        }

        /// <summary>
        /// Display Scanned Data
        /// </summary>
        /// <param name="matNumber">Material Number - "UNKNOWN" if unknown</param>
        /// <param name="matDesc">Material Description - "UNKNOWN" if unknown</param>
        /// <param name="matQty">Material Qty</param>
        /// <param name="isICC">Material type</param>
        public void DisplayScannedData(string matBarcode, string matNumber, string matDesc, string matQty, bool isICC)
        {
            // The ICC branch always adds a new line saved with quantity 1. The NICC branch merges
            // into an existing line for the same material: for example, an existing quantity of 3
            // plus a scan of 1 gives "4". The old line is removed, the stored item is updated to
            // 4, and the new line is added at the end. Errors are only logged.
            try
            {
                if (isICC)
                {
                    lstICC.Add(new CrossDockProcessingLineItem
                    {
                        Barcode = matBarcode,
                        MaterialNumber = matNumber,
                        Quantity = matQty,
                        Id = CreateDeliveryItem(matBarcode, matNumber, "i", 1, 1, true),
                        Volume = controller.GetMaterialVolumeByNumber(matNumber)
                    });


                    // Removes and re-adds the ICC key so that listDataChild points at lstICC.
                    listDataChild.Remove(listDataHeader[0]);
                    listDataChild.Add(listDataHeader[0], lstICC);
                }
                else
                {
                    // index stays -1 when no line has this material; the loop also carries the
                    // existing line's id and volume into the replacement line.
                    int index = -1, id = 0;
                    float volume = 0;
                    foreach (var crossDockNICCItem in lstNICC)
                    {
                        if (crossDockNICCItem.MaterialNumber.Equals(matNumber, StringComparison.InvariantCultureIgnoreCase))
                        {
                            index = lstNICC.IndexOf(crossDockNICCItem);
                            matQty = (Convert.ToSingle(matQty) + Convert.ToSingle(crossDockNICCItem.Quantity)).ToString();
                            id = crossDockNICCItem.Id;
                            volume = crossDockNICCItem.Volume;
                        }
                    }

                    if (index != -1)
                    {
                        lstNICC.RemoveAt(index);
                        controller.UpdateDeliveryItemQuantity(id, Convert.ToSingle(matQty));
                    }
                    else
                    {
                        // A material type of 2 is stored as "h" and any other type as "n"; the new
                        // item is saved with quantity 1.
                        string tyeMaterial = controller.GetMaterialTypeByNumber(matNumber) == 2 ? "h" : "n";

                        id = CreateDeliveryItem(null, matNumber, tyeMaterial, 1, 1, false);
                        volume = controller.GetMaterialVolumeByNumber(matNumber);
                    }

                    lstNICC.Add(new CrossDockProcessingLineItem
                    {
                        Barcode = null,
                        MaterialNumber = matNumber,
                        MaterialDesc = matDesc,
                        Quantity = matQty,
                        Id = id,
                        Volume = volume
                    });

                    listDataChild.Remove(listDataHeader[1]);
                    listDataChild.Add(listDataHeader[1], lstNICC);
                }

                // Reopens the group that was just changed.
                expandedGroup = isICC ? 0 : 1;

                // Reloads from the store before counting, so the weight total includes the item
                // just saved.
                GetDeliveryItems();

                CountChildItems();
                                
                BindExpandableListView(expandedGroup);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Asks whether the temporary tag should be given a material. The barcode, in quotes,
        /// replaces every "0" in the resource text. Yes opens the material picker; No has no
        /// handler, so nothing is added.
        /// </summary>
        internal void ShowAlertPopup(string tempTagBarcode)
        {
            AlertDialog dialog = null;
            try
            {
                // dialog is assigned before any click can happen, so the handler can dismiss it.
                dialog = ShowPopupYesNo(Resources.GetString(Resource.String.msg_tempTag_used).Replace("0", "'" + tempTagBarcode + "'"), (s, e) =>
                {
                    DismissDialog(dialog);
                    DisplayAddMaterialPopup(tempTagBarcode);
                },null );

                ////Handled all Exceptions because we don't want Temporary Tag Materilal code to break the implementation
            }
            catch (Exception ex)
            { NGLog.Logger().Error(ex, "Exception"); }
        }
                            /// <summary>
                            /// Barcodes are deregistered while the picker is open, so scans cannot
                            /// add items behind it. An older fragment tagged "dialog" is removed
                            /// first. When the picker finishes with data, the temporary barcode is
                            /// added as an ICC line under the chosen material. Scanning is
                            /// registered again whether a material was chosen or not, and also if
                            /// opening the picker throws.
                            /// </summary>
                            private void DisplayAddMaterialPopup(string tempTagBarcode)
                            {
                                try
                                {
                                    DeregisterForBarcodes();

                                    var ft = FragmentManager.BeginTransaction();
                                    var prev = FragmentManager.FindFragmentByTag("dialog");
                                    if (prev != null)
                                        ft.Remove(prev);
                                    ft.AddToBackStack("dailog");

                                    CrossDockAddTempTagMaterial crossDockAddTempTagMaterial = CrossDockAddTempTagMaterial.NewInstance();
                                    crossDockAddTempTagMaterial.OnFinished += (s, e) =>
                                    {
                                        if (e != null && e.Data != null)
                                        {
                                            var resultet = (CrossDockAddTempTagMaterial.TempTagMaterialResultSet) e.Data;
                                            DisplayScannedData(tempTagBarcode, resultet.Material, resultet.MaterialDescription, "1", true);
                                        }

                                        RegisterForBarcodes();
                                    };

                                    crossDockAddTempTagMaterial.Cancelable = false;
                                    crossDockAddTempTagMaterial.Show(ft, "dialog");

                                    drawerLayout.CloseDrawer(navigationView);
                                }
                                catch
                                {
                                    RegisterForBarcodes();
                                }
                             }
        
        /// <summary>
        /// Manual adding of unknown Materials - Popup
        /// </summary>
        /// <param name="matNumber">Material Number</param>
        /// <param name="matDesc">Material Description</param>
        /// <param name="matQty">Material Qty</param>
        /// <param name="isICC">Material Type</param>
        private void ShowUnknownMaterialPopUpConfirmation(string matBarcode, string matNumber, string matDesc, string matQty, bool isICC, bool showPopUp)
        {
            // A material id of 0 means the code is not a known material; InsertUnknownMaterial
            // then creates it before the line is added.
            var materialId = controller.GetMaterialIDByNumber(matNumber);

            if (_crossDockItems != null)
            {
                // The confirmation is skipped when the delivery already holds this material
                // (case-insensitive). With confirmation on, the first scan of "ABC" asks and adds
                // quantity 1. A second scan goes straight to DisplayScannedData, which merges it
                // to 2.
                showPopUp = showPopUp && !_crossDockItems.Any(x => x.material_number != null && x.material_number.Equals(matNumber, StringComparison.InvariantCultureIgnoreCase));
            }

            if (showPopUp)
            {
                AlertDialog dialog = null;

                dialog = ShowPopupYesNo(Resource.String.msg_unknown_material_confirmation, (s, e) =>
                {
                    DismissDialog(dialog);

                    try
                    {
                        // Uses the id read before the popup opened, so the insert decision
                        // reflects the state at scan time.
                        if (materialId == 0)
                        {
                            controller.InsertUnknownMaterial(matNumber, 0);
                        }

                        DisplayScannedData(matBarcode, matNumber, matDesc, matQty, isICC);
                    }
                    catch (Exception ex)
                    {
                        NGLog.Logger().Error(ex, "Exception");
                        Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
                    }
                }, null);
            }
            else
            {
                if (materialId == 0)
                {
                    controller.InsertUnknownMaterial(matNumber, 0);
                }
                // Unknown to Known if fIsUnknownProdConfirmBeforeScan = 0
                DisplayScannedData(matBarcode, matNumber.ToUpper(), matDesc, matQty, isICC);
            }
        }

        /// <summary>
        /// Method to edit the ICC barcode whose Material had not been resolved
        /// </summary>
        private void BtnEdit_Click(object sender, EventArgs e)
        {
            // The dropdown offers each resolved ICC material once, compared case-insensitively and
            // keeping the first spelling. Only the first selected ICC barcode is passed to
            // CrossDockResolveMaterials.
            List<string> listOfMaterials = new List<string>();

            foreach (DeliveryItemActual material in _crossDockItems.Where(x => x.material_type == "i" && x.barcode != null && !string.IsNullOrWhiteSpace(x.material_number) && x.material_number != "UNKNOWN"))
            {
                if (!listOfMaterials.Any(x => x.Equals(material.material_number, StringComparison.InvariantCultureIgnoreCase)))
                {
                    listOfMaterials.Add(material.material_number); // prevents adding duplicate materials to dropdown
                }
            }

            // Without a selected non-blank ICC barcode, only a toast is shown.
            if (CrossDockExpandableListAdapter.SelectedICCItems.Count > 0 && !string.IsNullOrWhiteSpace(CrossDockExpandableListAdapter.SelectedICCItems[0]))
            {
                var ft = FragmentManager.BeginTransaction();
                var prev = FragmentManager.FindFragmentByTag("ResolveItems");
                if (prev != null)
                    ft.Remove(prev);
                ft.AddToBackStack("ResolveItems");

                CrossDockResolveMaterials newFragment = CrossDockResolveMaterials.NewInstance(null, listOfMaterials, CrossDockExpandableListAdapter.SelectedICCItems[0]);
                newFragment.Cancelable = false;
                newFragment.Show(ft, "ResolveItems");

                OnAttachFragment(newFragment);
            }
            else
            {
                Toast.MakeText(this, "Please select a barcode.", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Group 0 opens the ICC manual-add fragment and group 1 the NICC one, which also receives
        /// lstNICC. expandedGroup is only ever 0 or 1, so one branch runs. Barcodes are
        /// deregistered while the fragment is open and registered again when it finishes.
        /// </summary>
        private void FabManualAdd_Click(object sender, EventArgs e)
        {
            if (expandedGroup == 0)
            {
                DeregisterForBarcodes();

                var ft = FragmentManager.BeginTransaction();
                var prev = FragmentManager.FindFragmentByTag("ICCDialog");
                if (prev != null)
                    ft.Remove(prev);
                ft.AddToBackStack("ICCDialog");

                CrossDockICCManualAddFragment newFragment = CrossDockICCManualAddFragment.NewInstance(null);
                newFragment.Cancelable = false;
                newFragment.Show(ft, "ICCDialog");
                newFragment.OnFinished += (s, e1) =>
                {
                    RegisterForBarcodes();
                };

                OnAttachFragment(newFragment);
            }

            if (expandedGroup == 1)
            {
                DeregisterForBarcodes();

                var ft = FragmentManager.BeginTransaction();
                var prev = FragmentManager.FindFragmentByTag("NICCDialog");
                if (prev != null)
                    ft.Remove(prev);
                ft.AddToBackStack("NICCDialog");

                CrossDockNICCManualAddFragment newFragment = CrossDockNICCManualAddFragment.NewInstance(null, lstNICC);
                newFragment.Cancelable = false;
                newFragment.Show(ft, "NICCDialog");
                newFragment.OnFinished += (s, e1) =>
                {
                    RegisterForBarcodes();
                };

                OnAttachFragment(newFragment);
            }
        }

        /// <summary>
        /// Display Manual Data
        /// </summary>
        /// <param name="matNumber">Material Number - "UNKNOWN" if unknown</param>
        /// <param name="matDesc">Material Description - "UNKNOWN" if unknown</param>
        /// <param name="matQty">Material Qty</param>
        /// <param name="isICC">Material type</param>
        public void DisplayData(string matBarcode, string matNumber, string matDesc, string matQty, bool isICC)
        {
            // Works like DisplayScannedData for manual entries: items are stored with isScanned 0.
            // An ICC line for "UNKNOWN" gets volume 0 without a lookup. A new NICC item is stored
            // with the entered quantity rather than 1. A merge adds to the existing quantity, so 2
            // plus an entered 5 becomes 7. Errors are only logged.
            try
            {
                if (isICC)
                {
                    lstICC.Add(new CrossDockProcessingLineItem
                    {
                        Barcode = matBarcode,
                        MaterialNumber = matNumber,
                        Quantity = matQty,
                        Id = CreateDeliveryItem(matBarcode, matNumber, "i", 1, 0, true),
                        Volume = (matNumber.Equals("UNKNOWN", StringComparison.InvariantCultureIgnoreCase)) ? 0 : controller.GetMaterialVolumeByNumber(matNumber)
                    });

                    listDataChild.Remove(listDataHeader[0]);
                    listDataChild.Add(listDataHeader[0], lstICC);
                }
                else
                {
                    int index = -1, id = 0;
                    float volume = 0;
                    foreach (var crossDockNICCItem in lstNICC)
                    {
                        if (crossDockNICCItem.MaterialNumber.Equals(matNumber, StringComparison.InvariantCultureIgnoreCase))
                        {
                            index = lstNICC.IndexOf(crossDockNICCItem);
                            volume = crossDockNICCItem.Volume;
                            id = Convert.ToInt32(crossDockNICCItem.Id);
                            matQty = (Convert.ToSingle(matQty) + Convert.ToSingle(crossDockNICCItem.Quantity)).ToString();
                        }
                    }

                    if (index != -1)
                    {
                        lstNICC.RemoveAt(index);
                        controller.UpdateDeliveryItemQuantity(id, Convert.ToSingle(matQty));
                    }
                    else
                    {
                        string tyeMaterial = controller.GetMaterialTypeByNumber(matNumber) == 2 ? "h" : "n";

                        id = CreateDeliveryItem(null, matNumber, tyeMaterial, Convert.ToSingle(matQty), 0, false);
                        volume = controller.GetMaterialVolumeByNumber(matNumber);
                    }

                    lstNICC.Add(new CrossDockProcessingLineItem
                    {
                        Barcode = null,
                        MaterialNumber = matNumber,
                        MaterialDesc = matDesc,
                        Quantity = matQty,
                        Id = id,
                        Volume = volume
                    });

                    listDataChild.Remove(listDataHeader[1]);
                    listDataChild.Add(listDataHeader[1], lstNICC);
                }

                expandedGroup = isICC ? 0 : 1;

                GetDeliveryItems();

                CountChildItems();

                BindExpandableListView(expandedGroup);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public void ResolveBarcodeMaterial(string barcode, string materialText)
        {
            try
            {
                // The entered text is upper-cased and looked up as a material number or GTIN; 0
                // means no match.
                int matID = controller.GetMaterialByNumberOrGTIN(materialText.ToUpper());

                if (matID != 0)
                {
                    // Only a matched material is saved for this barcode in the current delivery,
                    // followed by a full refresh.
                    controller.ResolveBarcodeMaterial(barcode, matID, instance.CrossDockDeliveryId.Value);

                    GetDeliveryItems();

                    CountChildItems();

                    BindExpandableListView(expandedGroup);

                    // Updates the in-memory ICC line's material number, which the reload above
                    // does not do for lstICC.
                    lstICC.FirstOrDefault(x => x.Barcode.Equals(barcode, StringComparison.InvariantCultureIgnoreCase)).MaterialNumber = materialText;
                }

                // Edit mode ends even when no material matched, so nothing is saved in that case.
                btnEdit.Visibility = ViewStates.Gone;

                CrossDockExpandableListAdapter.bEditableMode = false;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// After confirmation, every stored item of the delivery is deleted, but the delivery and
        /// the instance are kept. The synchronization flag is cleared and scanning and manual add
        /// come back. The in-memory lists are emptied, and recounting hides Continue. The list is
        /// rebound with group 0 open.
        /// </summary>
        private void ResetCrossDockProcessing()
        {
            AlertDialog dialog = null;

            dialog = ShowPopupYesNo(Resource.String.msg_reset_crossdock_processing, (s, e) =>
            {
                DismissDialog(dialog);

                isSAPSynchronized = false;
                RegisterForBarcodes();
                btnContinue.Visibility = ViewStates.Gone;
                btnEdit.Visibility = ViewStates.Gone;
                btnDelete.Visibility = ViewStates.Gone;
                btnScan.Visibility = ViewStates.Visible;
                fabManualAdd.Visibility = ViewStates.Visible;

                controller.DeleteCrossDockDeliveryItems(instance.CrossDockDeliveryId.Value);

                _crossDockItems.Clear();
                lstICC.Clear();
                lstNICC.Clear();
                deleteBarcodesList.Clear();
                deleteMaterialsList.Clear();
                CountChildItems();
                expandedGroup = 0;

                BindExpandableListView(expandedGroup);
            }, null);
        }

        /// <summary>
        /// Method to delete the ICC barcode which are scanned and Materials which are mannually added
        /// </summary>
        private void BtnDelete_Click(object btnDeleteSender, EventArgs btnDeleteEventArgs)
        {
            // Does nothing when neither group has a selection; otherwise deletes after a yes/no
            // confirmation.
            if (CrossDockExpandableListAdapter.SelectedICCItems.Count > 0 || CrossDockExpandableListAdapter.SelectedNICCItems.Count > 0)
            {
                AlertDialog alertDialog = null;

                alertDialog = ShowPopupYesNo(Resource.String.msg_delete_barcode_from_list, (s, e) =>
                {
                    DismissDialog(alertDialog);

                    DeleteSelectedItems();
                },
                null);
            }
        }

        /// <summary>
        /// Leaves edit mode, deletes the selected ICC barcodes and then the selected NICC materials
        /// from the lists and the store, and refreshes. If both groups had selections, the NICC
        /// group ends up open.
        /// </summary>
        private void DeleteSelectedItems()
        {
            List<CrossDockProcessingLineItem> objCrossDockProcessingLineItem = new List<CrossDockProcessingLineItem>();

            CrossDockExpandableListAdapter.bEditableMode = false;
            btnEdit.Visibility = ViewStates.Gone;

            if (CrossDockExpandableListAdapter.SelectedICCItems.Count > 0)
            {
                expandedGroup = 0;

                objCrossDockProcessingLineItem = new List<CrossDockProcessingLineItem>(lstICC);

                foreach (String itemICC in CrossDockExpandableListAdapter.SelectedICCItems)
                {
                    foreach (var item in objCrossDockProcessingLineItem)
                    {
                        // ICC selections are matched by case-insensitive equality, so a selected
                        // value removes only the line with that barcode. The list is
                        // iterated over a copy so lines can be removed from lstICC during the
                        // loop.
                        if (item.Barcode != null && item.Barcode.Equals(itemICC, StringComparison.InvariantCultureIgnoreCase))
                        {
                            lstICC.Remove(item);
                            listDataChild.Remove(listDataHeader[0]);
                            listDataChild.Add(listDataHeader[0], lstICC);
                            deleteBarcodesList.Add(item.Barcode);
                        }
                    }
                }
                objCrossDockProcessingLineItem.Clear();
                CrossDockExpandableListAdapter.SelectedICCItems.Clear();
                // Deletes the collected barcodes from this delivery in one call.
                controller.DeleteDeliveryItemBarcodes(deleteBarcodesList, instance.CrossDockDeliveryId.Value);
            }

            if (CrossDockExpandableListAdapter.SelectedNICCItems.Count > 0)
            {
                expandedGroup = 1;

                // The NICC lines are also iterated over a copy, so matching lines can be removed
                // from lstNICC inside the loop.
                objCrossDockProcessingLineItem = new List<CrossDockProcessingLineItem>(lstNICC);

                foreach (String selectedNiccItem in CrossDockExpandableListAdapter.SelectedNICCItems)
                {
                    foreach (var item in objCrossDockProcessingLineItem)
                    {
                        // Only the text before the first comma is compared to the material number.
                        // For example, a selection "M1,..." removes the line "m1". The removed
                        // line's item id is collected for the store delete.
                        if (item.MaterialNumber.Equals(selectedNiccItem.Split(',')[0], StringComparison.InvariantCultureIgnoreCase))
                        {
                            lstNICC.Remove(item);
                            listDataChild.Remove(listDataHeader[1]);
                            listDataChild.Add(listDataHeader[1], lstNICC);

                            deleteMaterialsList.Add(item.Id);
                        }
                    }
                }
                objCrossDockProcessingLineItem.Clear();
                CrossDockExpandableListAdapter.SelectedNICCItems.Clear();
                controller.DeleteDeliveryItemMaterials(deleteMaterialsList, instance.CrossDockDeliveryId.Value);
            }

            // Reload, clear the scratch lists, recount and rebind, in that order, so the totals
            // and list match the store.
            GetDeliveryItems();

            deleteBarcodesList.Clear();
            deleteMaterialsList.Clear();
            CountChildItems();

            BindExpandableListView(expandedGroup);
        }

        /// <summary>
        /// Before synchronization, Continue asks to run it. After synchronization, it checks for
        /// ICC barcodes still without a material (blank or UNKNOWN). If there are any, an OK notice
        /// is shown and the report is marked incomplete; otherwise the report is marked complete.
        /// Either way the report preview opens.
        /// </summary>
        private void BtnContinue_Click(object sender, EventArgs eventArgs)
        {
            if (!CrossDockProcessingActivity.isSAPSynchronized)
            {
                AlertDialog dialog = null;

                dialog = ShowPopupYesNo(Resource.String.msg_get_TDG_from_SAP, (s, e) =>
                {
                    DismissDialog(dialog);
                    TriggerSAPSynchronization();
                }, null);
            }
            else
            {
                var crossDockItems = _crossDockItems.Where(x => x.material_type == "i" && x.barcode != null &&
                (string.IsNullOrWhiteSpace(x.material_number) || x.material_number == "UNKNOWN")).ToList();

                if (crossDockItems.Count() > 0)
                {
                    AlertDialog dialog = null;

                    dialog = ShowPopupOk(Resource.String.msg_resolve_barcodes, (s, e) =>
                    {
                        DismissDialog(dialog);
                        isTDGFullyResolved = false;
                        PreviewTDGReport();
                    });
                }
                else
                {
                    isTDGFullyResolved = true;
                    PreviewTDGReport();
                }
            }
        }

        /// <summary>
        /// Sends the unresolved ICC barcodes for lookup when there is connectivity. On success, the
        /// flag is set, the returned barcode materials are saved, and scanning and manual add are
        /// hidden and deregistered. A failed request shows its error, and an unsynchronized
        /// response shows its message. The progress dialog is then closed and the list refreshed in
        /// every case.
        /// </summary>
        private async void TriggerSAPSynchronization()
        {
            ProgressDialog progressDialog = ProgressDialog.Show(this, string.Empty, Resources.GetString(Resource.String._updating), false);
            progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);

            progressDialog.Show();
            // Cleared before the request, so any failure leaves the delivery unsynchronized and
            // Continue offers synchronization again.
            CrossDockProcessingActivity.isSAPSynchronized = false;
            SerialMaterialRequest request = new SerialMaterialRequest
            {
                Barcodes = new List<string>()
            };

            // Only unresolved ICC barcodes (material id 0, or the UNKNOWN material that scans are
            // stored under) are sent for lookup.
            request.Barcodes = _crossDockItems.Where(x => x.barcode != null && x.material_type == "i" && (x.material_id == 0 || x.material_number == "UNKNOWN")).Select(y => y.barcode).ToList();

            var validateController = new ValidateController();
            if (validateController.CheckForConnectivity())
            {
                SerialMaterialResponse serialMaterialResponse = null;
                try
                {
                    // Request errors are only reported; the response stays null, and the code
                    // below skips straight to the refresh.
                    serialMaterialResponse = await controller.GetSerialMaterial(request);
                }
                catch (Exception ex)
                {
                    NGLog.Logger().Error(ex, "Exception");
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
                }
                LoadResponse loadResponse = serialMaterialResponse?.Response;

                if (serialMaterialResponse != null)
                {
                    if (serialMaterialResponse.IsSAPSynchronized)
                    {
                        try
                        {
                            expandedGroup = 0;
                            CrossDockProcessingActivity.isSAPSynchronized = serialMaterialResponse.IsSAPSynchronized;
                            if (loadResponse.BarcodeMaterials != null)
                            {
                                // Saves the returned barcode-to-material pairs for this delivery;
                                // the refresh at the end shows them.
                                controller.ResolveBarcodeMaterials(loadResponse.BarcodeMaterials.ToList(), instance.CrossDockDeliveryId.Value);
                            }
                            btnScan.Visibility = (ViewStates.Gone);
                            fabManualAdd.Visibility = (ViewStates.Gone);                            
                            DeregisterForBarcodes();
                        }
                        catch (Exception ex)
                        {
                            NGLog.Logger().Error(ex, "Exception");
                            CommonBase.playRumble(CommonBase.Sound.Error);                           
                            Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
                        }
                    }
                    else
                    {
                        CommonBase.playRumble(CommonBase.Sound.Error);
                        Toast.MakeText(this, string.Format("Failed Downloading! Reason : {0}", loadResponse.Message), ToastLength.Long).Show();
                    }
                }
            }
            else
            {
                CommonBase.playRumble(CommonBase.Sound.Error);
                Toast.MakeText(this, Resources.GetString(Resource.String.tryAgainlater), ToastLength.Long).Show();
            }

            if (progressDialog != null)
            {
                progressDialog.Dismiss();
            }

            GetDeliveryItems();

            CountChildItems();
            BindExpandableListView(expandedGroup);
        }

        /// <summary>
        /// Exit needs two confirmations in a row. Declining either one leaves the activity
        /// unchanged.
        /// </summary>
        private void ExitConfirmation()
        {
            AlertDialog dialog = null;

            dialog = ShowPopupYesNo(Resource.String.msg_exit_conformation, (s, e) =>
            {
                DismissDialog(dialog);
                ExitReconfirmation();
            }, null);
        }

        /// <summary>
        /// On the second yes, the delivery's stored items are deleted, the cross-dock instance is
        /// cleared and the synchronization flag is reset. The activity then stops listening for
        /// barcodes and finishes with ExitCrossDockResult.
        /// </summary>
        private void ExitReconfirmation()
        {
            AlertDialog dialog = null;

            dialog = ShowPopupYesNo(Resource.String.msg_unsaved_conformation, (s, e) =>
            {
                DismissDialog(dialog);
                controller.DeleteCrossDockDeliveryItems(instance.CrossDockDeliveryId.Value);
                controller.ClearCrossDockInstance();
                isSAPSynchronized = false;

                DeregisterForBarcodes();
                SetResult((Result)ExitCrossDockResult);
                Finish();
            }, null);
        }

        /// <summary>
        /// Builds the TDG report for this delivery with the first signature bitmap. The parsed
        /// layout and the cross-dock flags go on TripDeliveryInfo.Instance, and the rendered text
        /// goes back to the caller with RequestPrinterPreviewResult. Unlike exit, this keeps the
        /// stored items and the instance.
        /// </summary>
        private void PreviewTDGReport()
        {
            var data = new Dictionary<string, object>
            {
                { "dataobject", new TDGReportCooking() },
                { "deliveryId", instance.CrossDockDeliveryId.Value },
                { "signature", signModel.Bitmap[0] } // get signature
            };

            ParsedPrintingLayout = PrintController.PrintDataCooking("TdgReportNG", data, null);
            PrintController.DeliveryType = GetString(Resource.String.TDG);

            var tripInfo = TripDeliveryInfo.Instance;
            tripInfo.IsFromCrossDock = true;
            tripInfo.IsCrossDockTDGIncomplete = !isTDGFullyResolved;
            tripInfo.ParsedLayout = ParsedPrintingLayout;

            // Pass data back to TripProcessing activity
            SetResult((Result)RequestPrinterPreviewResult, new Intent().PutExtra("renderedText", ParsedPrintingLayout.RenderedText));
            Finish();
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            try
            {
                base.OnWindowFocusChanged(hasFocus);

                // Puts the group indicator at the right edge, from 100 px left of the list's right
                // edge to its width. For example, with Right and Width both 1080 it spans 980 to
                // 1080. This runs on focus change because view sizes are only known after layout.
                expListView.SetIndicatorBoundsRelative(expListView.Right - 100, expListView.Width);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// In edit mode, Back only leaves edit mode: selections are cleared, the menu icon returns,
        /// and the list is rebound with the same group open. Otherwise it starts the exit
        /// confirmation. The base handler is never called.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                if (CrossDockExpandableListAdapter.bEditableMode)
                {
                    btnEdit.Visibility = ViewStates.Gone;
                    CrossDockExpandableListAdapter.bEditableMode = false;
                    CrossDockExpandableListAdapter.SelectedICCItems.Clear();
                    CrossDockExpandableListAdapter.SelectedNICCItems.Clear();

                    ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu);
                    BindExpandableListView(expandedGroup);
                }
                else
                {
                    ExitConfirmation();
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Makes the toolbar the action bar, with the menu icon as the home indicator. Tapping it
        /// opens the drawer, or cancels edit mode. The header's home button only closes the drawer.
        /// Menu items open About or reset, and every item closes the drawer.
        /// </summary>
        private void SetupDrawerMenuNavigation()
        {
            //Setup HomeToolbar and Add navigation drawer icon
            Android.Widget.Toolbar toolbar = FindViewById<Android.Widget.Toolbar>(Resource.Id.home_toolbar);
            toolbar.SetTitleTextColor(Color.White);
            SetActionBar(toolbar);
            ActionBar.SetDisplayHomeAsUpEnabled(true);
            ActionBar.SetDisplayShowTitleEnabled(false);
            ActionBar.SetHomeButtonEnabled(true);
            ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu);
            toolbar.NavigationOnClick += Toolbar_NavigationOnClick;

            AddNavigationMenuItems();

            // The first header view holds the home button.
            View View = navigationView.GetHeaderView(0);
            ImageButton hbtnHome = View.FindViewById<ImageButton>(Resource.Id.btnHome);
            hbtnHome.Click += delegate
            {
                if (drawerLayout.IsDrawerOpen(navigationView))
                {
                    drawerLayout.CloseDrawer(navigationView);
                }
            };


            navigationView.NavigationItemSelected += (sender, eventArgs) =>
            {
                switch (eventArgs.MenuItem.ItemId)
                {
                    case Resource.Id.nav_item_about:
                        // Any earlier fragment tagged "dialog" is removed before About is shown,
                        // so only one is on screen.
                        var ft = FragmentManager.BeginTransaction();
                        var prev = FragmentManager.FindFragmentByTag("dialog");
                        if (prev != null)
                            ft.Remove(prev);
                        ft.AddToBackStack("dailog");
                        AboutDetails newFragment = AboutDetails.NewInstance(null, true);
                        newFragment.Cancelable = false;
                        newFragment.Show(ft, "dialog");

                        OnAttachFragment(newFragment);

                        drawerLayout.CloseDrawer(navigationView);

                        break;

                    case Resource.Id.nav_item_resetCrossDock:

                        // The drawer closes at once while the reset confirmation stays open.
                        ResetCrossDockProcessing();
                        drawerLayout.CloseDrawer(navigationView);

                        break;

                    default:
                        drawerLayout.CloseDrawer(navigationView);
                        break;
                }
            };
        }

        //Init Navigation View menu header before drawer opens
        private void Toolbar_NavigationOnClick(object sender, EventArgs e)
        {
            // In edit mode the toolbar icon acts as cancel. Unlike Back, it also reopens group 0.
            if (CrossDockExpandableListAdapter.bEditableMode)
            {                
                CrossDockExpandableListAdapter.bEditableMode = false;
                CrossDockExpandableListAdapter.SelectedICCItems.Clear();
                CrossDockExpandableListAdapter.SelectedNICCItems.Clear();
                expandedGroup = 0;

                BindExpandableListView(expandedGroup);
                ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu);
            }
            else
            {
                drawerLayout.OpenDrawer(navigationView);
            }
        }

        /// <summary>
        /// The drawer offers About and resetting the cross dock processing, in that order.
        /// </summary>
        private void AddNavigationMenuItems()
        {
            // Clearing first means a second call does not add the items twice.
            navigationView.Menu.Clear();
            navigationView.Menu.Add(0, Resource.Id.nav_item_about, 0, Resource.String.About);
            navigationView.Menu.Add(0, Resource.Id.nav_item_resetCrossDock, 1, Resource.String.menu_reset_crossdock);
            ChangeMenuItemFontSize();
        }

        private void ChangeMenuItemFontSize()
        {
            // Each titled item gets a CustomTypefaceSpan and a RelativeSizeSpan of 1.2, so its
            // title is drawn 20% larger than the default size.
            for (int i = 0; i < navigationView.Menu.Size(); i++)
            {
                IMenuItem mi = navigationView.Menu.GetItem(i);
                string mText = Convert.ToString(navigationView.Menu.GetItem(i).TitleFormatted);

                if (!String.IsNullOrEmpty(mText))
                {
                    SpannableString s = new SpannableString(mText);
                    s.SetSpan(new CustomTypefaceSpan(String.Empty), 0, s.Length(), SpanTypes.ExclusiveExclusive);
                    s.SetSpan(new RelativeSizeSpan(1.2f), 0, s.Length(), SpanTypes.ExclusiveExclusive);
                    mi.SetTitle(s);

                    navigationView.Menu.GetItem(i).SetTitle(s);
                }
            }
        }

    }
}
