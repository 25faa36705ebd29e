/*
 * Backs a list of configurable form types, drawing each entry as a row that shows its type code
 * and title in a font bundled with the app. Lookups go straight to the list it was given, and an
 * entry's position serves as its id.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    public class ConfigFormAdapter : BaseAdapter<ConfigurableFormType>
    {
        Activity context;
        List<ConfigurableFormType> listForms;

        public ConfigFormAdapter(Activity context, List<ConfigurableFormType> listForms)
        {
            this.context = context;
            this.listForms = listForms;
        }

        public override ConfigurableFormType this[int position]
        {
            get { return listForms[position]; }
        }

        public override int Count
        {
            get { return listForms.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = null;
            try
            {
                ConfigurableFormType currentForm = listForms[position];

                // The font is loaded from the app's assets each time a row is built.
                Typeface typeface = Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, @"fonts/LINDEDAXOMED.TTF");

                // convertView is ignored, so a new row layout is inflated for every call.
                view = context.LayoutInflater.Inflate(Resource.Layout.ConfigureFormTypeItem, parent, false);

                // The type code goes into the layout's txtNumOfItems view and the title into
                // txtCylSerialNumber.
                var txtFormType = view.FindViewById(Resource.Id.txtNumOfItems) as TextView;
                txtFormType.Typeface = typeface;
                txtFormType.Text = currentForm.type_code;

                var txtFormTitle = view.FindViewById(Resource.Id.txtCylSerialNumber) as TextView;
                txtFormTitle.Text = currentForm.title;
                txtFormTitle.Typeface = typeface;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            // After an exception, this returns the row as far as it was built, or null if
            // inflation failed.
            return view;
        }
    }
}
