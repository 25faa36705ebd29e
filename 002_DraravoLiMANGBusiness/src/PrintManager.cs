/*
 * Connects the app's printing features to the printer drivers: it reads and stores the printer
 * type, transport and Bluetooth address in configuration, and turns business data into a laid-out
 * page. PrintDataCooking chooses a cooking class and a stored layout by document type and renders
 * them into a ParsedLayout. Print or PrintToPNGImage then sends that ParsedLayout to a driver made
 * by PrinterFactory. Printer failures come back to callers as PrinterManagerException.
 * TextToBitmap draws plain text lines into a PNG when no layout is needed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Android.Graphics;
using Android.Text;   
using Android.Content.Res;
using Android.OS;

using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.HardwareAbstraction.Printing;
using Draravo.LiMA_NG.Business.PrintAndDataCooking;

namespace Draravo.LiMA_NG.Business
{
	public class PrintManager : BusinessBase
	{
		/// <summary>
		/// Thrown by Print and PrintToPNGImage in place of a PrinterException, keeping its message
		/// and the original as inner exception.
		/// </summary>
		public class PrinterManagerException : Exception
		{
			public PrinterManagerException (string message, Exception innerException) : base (message, innerException)
			{
			}
		}

		/// <summary>
		/// Thrown by TextToBitmap when the image can't be built, for example when the text list is
		/// null or empty. PrintToPNGImage logs it and returns null.
		/// </summary>
		public class InvalidInputException : Exception
		{
			public InvalidInputException(string message, Exception innerException) : base (message, innerException)
			{
			}
		}

		public static List<string> ImplementedPrinters
		{
			get
			{
				return PrinterFactory.ImplementedPrinters;
			}
		}

		public static List<string> ImplementedTransports
		{
			get
			{
				return PrinterFactory.ImplementedTransports;
			}
		}

		/// <summary>
		/// Rebuilt from configuration on each read. If a key is missing, it falls back to a Toshiba
		/// B-EP printer over Bluetooth with an empty address.
		/// </summary>
		public static PrinterDescriptor PrinterDescriptor
		{
			get
			{
				return PrinterConfigToDescriptor (
					ConfigurationManager.Instance.GetKeyAsStringOrDefault ("PersistDataModel\\PrinterType", "Toshiba B-EP"),
					ConfigurationManager.Instance.GetKeyAsStringOrDefault ("PersistDataModel\\TransportType", "Bluetooth"),
					ConfigurationManager.Instance.GetKeyAsStringOrDefault ("PersistDataModel\\BTAddress", ""));
			}
		}

		/// <summary>
		/// Writes the three printer keys and serializes the configuration only when the descriptor
		/// differs from the stored one. An unchanged descriptor causes no write.
		/// </summary>
		public static async Task SavePrinterConfiguration (PrinterDescriptor desc)
		{
			string type = string.Empty;
			string transport = string.Empty;
			string address = string.Empty;

			DescriptorToPrinterConfig (desc, out type, out transport, out address);

			// Only do anything if the descriptor is really changed
			if (!PrinterDescriptor.Equals (desc))
			{
				DescriptorToPrinterConfig (desc, out type, out transport, out address);

				ConfigurationManager.Instance.SetKeyValue ("PersistDataModel\\PrinterType", type, true);
				ConfigurationManager.Instance.SetKeyValue ("PersistDataModel\\TransportType", transport, true);
				ConfigurationManager.Instance.SetKeyValue ("PersistDataModel\\BTAddress", address, true);

				await ConfigurationManager.Instance.Serialize ();
			}
		}

		/// <summary>
		/// Builds a test layout from the text and bitmap, then prints it through Print, so errors
		/// are wrapped the same way.
		/// </summary>
		public static async Task PrintTestPage (PrinterDescriptor conf, string text,Bitmap bitmap)
		{
			await Print (conf, LayoutParser.GenerateTestPrint (text, bitmap));
		}

		/// <summary>
		/// Returns null for an unknown type because no layout is loaded, so pr is never used.
		/// </summary>
		public static ParsedLayout PrintDataCooking(string type, Dictionary<string, object> data, string languageCode)
		{
			IPrintDataCooking pr = null;
			PrinterLayout pl = null;
			var rootKeyName = string.Empty;
			// Each branch picks the cooking class, the database and the third GetPrinterLayout
			// argument. rootKeyName must match the top-level key of the JSON that class produces.
			if (type == "DirectDeliveryReceiptNG")
			{
				DataAccessManager dam = new DataAccessManager();
				// On LiMA5 or LiMA6 backends, direct delivery uses its own cooking class with
				// false as the third argument. Other backends share the delivery report cooking
				// used by SignaturePadReceiptNG.
				if (ConfigurationManager.Instance.ConfiguredBackendType.IsLiMA5 || ConfigurationManager.Instance.ConfiguredBackendType.IsLiMA6)
				{
					pr = new DirectDeliveryPrintDataCooking();
					pl = dam.GetPrinterLayout(type, languageCode, false);
					rootKeyName = "DirectDelivery";
				}
				else
				{
					pr = new DeliveryReportCooking();
					pl = dam.GetPrinterLayout(type, languageCode, true);
					rootKeyName = "DeliveryReport";
				}
			}
			else if (type == "TripDeliveryNG")
			{
				pr = new TripDeliveryPrintDataCooking();
				DataAccessManager dam = new DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db");
				// Only this branch passes the backend's NIPP flag, as isNIPPRequest.
				pl = dam.GetPrinterLayout(type, languageCode, isNIPPRequest: ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP);
				rootKeyName = "TripDelivery";
			}
			else if (type == "TdgReportNG")
			{
				pr = new TDGReportPrintDataCooking();
				DataAccessManager dam = new DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db");
				pl = dam.GetPrinterLayout(type, languageCode, false);
				rootKeyName = "TdgReport";
			}
			else if (type == "ConfigFormNG")
			{
				pr = new ConfigFormsPrintDataCooking();
				DataAccessManager dam = new DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db");
				pl = dam.GetPrinterLayout(type, languageCode, false);
				rootKeyName = "ConfigForm";
			}
			else if (type == "CustomerInventoryNG")
			{
				pr = new CustomerBlindAuditPrintManager();
				DataAccessManager dam = new DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db");
				pl = dam.GetPrinterLayout(type, languageCode, false);
				rootKeyName = "CustomerInventory";
			}
			else if(type == "ADRReportNG")
            {
				pr = new ADRReportPrintDataCooking();
                DataAccessManager dam = new DataAccessManager();
                pl = dam.GetPrinterLayout(type, languageCode, true);
                rootKeyName = "ADRReport";
            }
			else if (type == "ComplaintDisposalDocumentNG")
			{
				pr = new DisposalDocumentNGPrintDataCooking();
				DataAccessManager dam = new DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db");
				pl = dam.GetPrinterLayout(type, languageCode, false);
				rootKeyName = "DisposalDocumentNG";
			}
			else if (type == "SignaturePadReceiptNG")
			{
				pr = new DeliveryReportCooking();
				DataAccessManager dam = new DataAccessManager();
				pl = dam.GetPrinterLayout(type, languageCode, true);
				rootKeyName = "DeliveryReport";
			}
			else if (type == "StreetFillingNG")
			{
				pr = new StreetFillingPrintDataCooking();
				DataAccessManager dam = new DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db");
				pl = dam.GetPrinterLayout(type, languageCode, true);
				rootKeyName = "StreetFillingInventory";
			}
			// A layout missing from the database also gives null, even for a known type.
			if (pl != null)
			{
				NGLog.Logger().Information("Layout Name = " + Convert.ToString((pl.layout_name)) + " and layout type = " + Convert.ToString((pl.layout_type)));
				var jsonData = pr.Process(data);
				var layout = pl.layout_def;
				// For example, TripDeliveryNG reads the "TripDelivery" property of the cooked
				// JSON. The renderer gets only that subtree.
				var parsedObject = JObject.Parse(jsonData)[rootKeyName];
				var output = new LayoutParser().renderFormStream(layout, parsedObject);
				return output;
			}
			return null;
		}

		/// <summary>
		/// Instance method, unlike the rest of the class. It forwards to the inherited
		/// dataAccessManager field.
		/// </summary>
		public string GetLayoutNameForPrint(string layoutType, int isSelected = 0)
		{
			return dataAccessManager.GetLayoutNameForPrint(layoutType, isSelected);
		}
		#region HelperFunctions

		/// <summary>
		/// Inverse of PrinterConfigToDescriptor. The factory translates the enum values into the
		/// strings stored in configuration.
		/// </summary>
		public static void DescriptorToPrinterConfig (PrinterDescriptor desc, out string type, out string transport, out string address)
		{
			address = desc.BTAddress;

			type = PrinterFactory.TranslatePrinterType (desc.Type);
			transport = PrinterFactory.TranslateTransportType (desc.Transport);
		}

		/// <summary>
		/// A null address becomes an empty string, so the descriptor always holds a non-null
		/// address.
		/// </summary>
		public static PrinterDescriptor PrinterConfigToDescriptor (string type, string transport, string address)
		{
			return new PrinterDescriptor (
				PrinterFactory.TranslatePrinterType (type), 
				PrinterFactory.TranslateTransportType (transport), 
				address ?? string.Empty);
		}

		/// <summary>
		/// Driver options are passed as a dictionary. Only the keys that fit the selected printer
		/// and transport are filled.
		/// </summary>
		public static async Task Print (PrinterDescriptor conf, ParsedLayout pl)
		{
			Dictionary<string, object> pars = new Dictionary<string, object> ();

			// Fill bluetooth address for the underlying printer driver
			if (conf.Transport == PrinterFactory.TransportType.BluetoothRFCOMM)
			{
				pars["btaddress"] = conf.BTAddress;
			}

			// For Zebra ZQ printers, the mode comes from Common\PrintModeZebra and defaults to
			// "ZPL".
			if (conf.Type == PrinterFactory.PrinterType.ZebraZQ)
			{
				pars["printmode"] = ConfigurationManager.Instance.GetKeyAsStringOrDefault(string.Join( "\\",
					"Common",
                    "PrintModeZebra"), "ZPL");
			}

			// Only PrinterException is wrapped. Other exceptions, including file write errors,
			// reach the caller as they are.
			try
			{
				IPrinter printer = PrinterFactory.Instance.CreatePrinter (conf.Type, conf.Transport, pars);
				await printer.Print (pl);

				// The image-file printer's page is kept as a PNG file in the app's Prints folder.
				byte[] image = printer.GetPrintedImageStream ();
				if (image != null)
				{
					string folder = System.IO.Path.Combine (LNGFileManager.Instance.GetDirectoryPath ("/LiMA-NG").AbsolutePath, "Prints");
					// CreateDirectory does nothing if the Prints folder already exists.
					Directory.CreateDirectory (folder);
					// The timestamp includes milliseconds, so prints a few milliseconds apart get
					// different file names.
					File.WriteAllBytes (System.IO.Path.Combine (folder, DateTime.Now.ToString ("yyyyMMdd-HHmmss-fff") + ".png"), image);
				}
			}
			catch (PrinterException pe)
			{
				throw new PrinterManagerException (pe.Message, pe);
			}
		}

		/// <summary>
		/// Either renders the layout through the image-file driver or, when isPrintRequired is
		/// false, draws the data lines with TextToBitmap and ignores pl. The result can then be
		/// flipped.
		/// </summary>
		public static async Task<byte[]> PrintToPNGImage (ParsedLayout pl, bool mirror,bool isPrintRequired=true, List<string> data=null,string materialNumber="")
		{
			try
			{
				byte[] btbytes = null;
				if (isPrintRequired)
				{
    				IPrinter printer;
    				// The Dummy transport means no hardware is used. The page exists only as the
    				// driver's image bytes.
    				printer = PrinterFactory.Instance.CreatePrinter (PrinterFactory.PrinterType.ImageFilePrinter, PrinterFactory.TransportType.Dummy, null);
    				await printer.Print (pl);
    				
					btbytes = printer.GetPrintedImageStream();
				}
				else
				{
					btbytes = TextToBitmap(data,materialNumber);
				}

				if(mirror)
				{
					var bitmap = BitmapFactory.DecodeByteArray(btbytes, 0, btbytes.Length);
					var matrix = new Android.Graphics.Matrix();
					// Scaling Y by -1 flips the image top to bottom, not left to right.
					matrix.PreScale(1, -1);
					var flippedImage = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
					using (var stream = new MemoryStream())
					{
						flippedImage.Compress(Bitmap.CompressFormat.Png, 100, stream);
						var bytes = stream.ToArray();
						return bytes;
					}
				}
				return btbytes;
			}
			catch (PrintManager.InvalidInputException ex)
			{
				NGLog.Logger().Error(ex, ex.Message);
				return null;
			}
			catch (PrinterException pe)
			{
				throw new PrinterManagerException (pe.Message, pe);
			}
		}

		/// <summary>
		/// Every line is measured first, so the bitmap fits the widest line and the sum of the line
		/// heights.
		/// </summary>
		public static byte[] TextToBitmap(List<string> imageText,string materialNumber)
		{
			try
			{
				byte[] data =null;
				int maxWidth=0;
				int maxHeight=0;

				Rect bounds = new Rect();
				Bitmap bitmap;
				using (TextPaint textPaint = new TextPaint(PaintFlags.AntiAlias | PaintFlags.LinearText))
				{
					textPaint.TextSize = 30;
					textPaint.Color = Color.Black;
					textPaint.SetTypeface(Typeface.Monospace);

					foreach(var s in imageText)
					{
						textPaint.GetTextBounds(s, 0, s.Length, bounds);

						// Every line adds the same font height, descent minus ascent, whatever its
						// content.
						maxHeight += ((int)(textPaint.Descent() - textPaint.Ascent()));

						// The width only grows when a raw measurement exceeds the stored width,
						// and the stored width already includes 25 px. For example, lines of 100
						// and 110 px give 125, then stay at 125 because 110 is not above 125.
						if(maxWidth < (int)Math.Ceiling(textPaint.MeasureText(s)))
						{
							maxWidth = (int)Math.Ceiling(textPaint.MeasureText(s))+25;
						}
					}
					// The extra 12 px together with the x offset of 6 in DrawText leaves 6 px on
					// each side. An empty list gives a height of 0, which CreateBitmap rejects.
					bitmap = Bitmap.CreateBitmap(maxWidth+12, maxHeight, Android.Graphics.Bitmap.Config.Argb8888);

					Canvas textCanvas = new Canvas(bitmap);
					textCanvas.DrawColor(Color.White);
		
					// Ascent is negative, so starting at minus ascent puts the first line's top at
					// the top edge of the bitmap.
					int yPos = (int)(-textPaint.Ascent());
					Paint text = new Paint();
					text.Color=Color.Black;
					text.SetTypeface(Typeface.Monospace);
					text.TextSize=30;
					var colorMatrix = new ColorMatrix();
    				colorMatrix.SetSaturation(0);
    				// Zero saturation turns the text grayscale before drawing.
    				text.SetColorFilter(new ColorMatrixColorFilter(colorMatrix));

					foreach(var s in imageText)
					{
						textCanvas.DrawText(s,6, yPos, text);
						yPos += ((int)(textPaint.Descent() - textPaint.Ascent()));
					}
				}

				using (MemoryStream stream = new MemoryStream())
				{
					// PNG is lossless, so Android ignores the quality value of 0.
					bitmap.Compress(Bitmap.CompressFormat.Png, 0, stream);
					data=stream.ToArray();
				}
				NGLog.Logger().Information("Generated Questionnaire Image for material : "+materialNumber);
				return data;
			}
			catch (Exception ex)
			{
				// Any failure, including a null list or a zero-sized bitmap, is reported as
				// InvalidInputException tagged with the material number.
				throw new InvalidInputException("Failed to Generate Questionnaire Image for material : "+materialNumber, ex);
			}
		}

		#endregion
	}
}
