/*
 * Holds one material line of a load as plain settable properties with no logic or validation:
 * identity (number, description, type, id, serial), quantity with its unit, weight with its own
 * unit, volume, and whether the quantity was edited.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Util;

namespace Draravo.LiMA_NG.Common
{
    public class AmendLoadData
    {
        private string materialNumber;
        public string MaterialNumber
        {
            get { return materialNumber; }
            set { materialNumber = value; }
        }

        private string materialDescription;
        public string MaterialDescription
        {
            get { return materialDescription; }
            set { materialDescription = value; }
        }

        private float loadQuantity;
        public float LoadQuantity
        {
            get {return loadQuantity;}
            set { loadQuantity = value; }
        }

        private string uom;
          public string Uom
        {
            get { return uom; }
            set { uom = value; }
        }
        
          private string materialType;
          public string MaterialType
          {
              get { return materialType; }
              set { materialType = value; }
          }

          private int materialId;
          public int MaterialId
          {
              get { return materialId; }
              set { materialId = value; }
          }

          public string SerialNumber { get; set; }

          public float weight { get; set; }

          /// <summary>
          /// Separate from Uom, so weight and LoadQuantity may be in different units.
          /// </summary>
          public string weight_uom { get; set; }

          public float volume { get; set; }

          /// <summary>
          /// False until a caller sets it; nothing here updates it when LoadQuantity changes.
          /// </summary>
          public bool LoadQuantityEdited { get; set;}
    }
}
