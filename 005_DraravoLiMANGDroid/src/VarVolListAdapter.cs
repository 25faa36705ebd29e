/*
 * Binds a list of variable-volume items to RecyclerView rows, each showing a volume and an
 * editable quantity. Each row's delete button and its quantity field's click and editor action
 * raise one of three adapter events. Every event carries the row view and the row's current
 * position, so the owning fragment can read the row's fields and update its own list.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using Android.Content;
using Draravo.LiMA_NG.Model;
using Android.Text;
using Draravo.LiMA_NG.Common;
using System.Timers;
using static Android.Views.View;
using static Android.App.ActionBar;

namespace Draravo.LiMA_NG.Droid
{
    public class VarVolListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// This is the caller's list object, not a copy, so RemoveItem changes the caller's list
        /// too.
        /// </summary>
        private List<VarVolNiccItem> _lstVarVolItems;
        private LayoutInflater mInflater;
        /// <summary>
        /// A subscriber is optional. Each raise method uses a null-conditional invoke, so events
        /// with no subscribers are ignored.
        /// </summary>
        public event EventHandler<VarVolAdapterArguments> deleteListner;
        public event EventHandler<VarVolAdapterArguments> oneditorAction;
        public event EventHandler<VarVolAdapterArguments> onEditorClickListner;

        public VarVolListAdapter(Context context, List<VarVolNiccItem> lstVarVolItems)
        {
            mInflater = LayoutInflater.From(context);
            _lstVarVolItems = lstVarVolItems;
        }

        private void OnDeleteClick(VarVolAdapterArguments args)
        {
            // If there are subscribers, raise the event
            deleteListner?.Invoke(this, args);
        }

        private void OnEditorAction(VarVolAdapterArguments args)
        {
            // If there are subscribers, raise the event
            oneditorAction?.Invoke(this, args);
        }

        private void OnEditorClick(VarVolAdapterArguments args)
        {
            // If there are subscribers, raise the event
            onEditorClickListner?.Invoke(this, args);
        }
        public override int ItemCount { get { return _lstVarVolItems.Count; } }

        /// <summary>
        /// Only removes from the list and does not notify the RecyclerView. The caller must call
        /// NotifyItemRemoved or NotifyDataSetChanged afterwards, and a position outside the list
        /// throws.
        /// </summary>
        public void RemoveItem(int position)
        {
            _lstVarVolItems.RemoveAt(position);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as ViewHolder;
            if (ItemCount == 0)
            {
                vh.dynLL_BatchManagementNICC.Visibility = ViewStates.Gone;
            }
            else
            {
                var record = _lstVarVolItems[position];

                // The volume is shown through Convert.ToSingle().ToString() in the current
                // culture. The fragment parses this text back with Convert.ToSingle to find the
                // matching item, so display and parsing must stay in the same format.
                vh.tvBatchNumber.SetText(Convert.ToSingle(record.varVolume).ToString(), TextView.BufferType.Normal);
                vh.tvBatchQty.Enabled = true;
                vh.tvBatchQty.SetText(Convert.ToString(record.quantity), TextView.BufferType.Normal);
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {

            // The private raise methods are passed as callbacks, so each holder raises the
            // adapter's events without holding a reference to the adapter.
            return new ViewHolder(mInflater.Inflate(Resource.Layout.varvol_nicc_list_item, parent, false), OnDeleteClick, OnEditorClick, OnEditorAction);
        }

        public class ViewHolder : RecyclerView.ViewHolder
        {
            public TextView tvBatchNumber;
            public EditText tvBatchQty;
            public ImageButton imgDelete;
            public LinearLayout dynLL_BatchManagementNICC;

            internal ViewHolder(View view, Action<VarVolAdapterArguments> onDeleteClick, Action<VarVolAdapterArguments> onEditorClick, Action<VarVolAdapterArguments> onEditorActionClick) : base(view)
            {
                tvBatchNumber = view.FindViewById<TextView>(Resource.Id.txtWeightVarvol);
                tvBatchQty = view.FindViewById<EditText>(Resource.Id.txtQuantityVarvol);
                imgDelete = view.FindViewById<ImageButton>(Resource.Id.imgDeleteVarvol);
                dynLL_BatchManagementNICC = view.FindViewById<LinearLayout>(Resource.Id.dynLL_BatchManagementNICC);
                // AdapterPosition is read when the click happens, not when the row is bound, so
                // the reported position follows the row after earlier removals.
                imgDelete.Click += (sender, e) => { onDeleteClick(new VarVolAdapterArguments { View = view, Position = AdapterPosition }); };
                tvBatchQty.Click += (sender, e) => { onEditorClick(new VarVolAdapterArguments { View = view, Position = AdapterPosition }); };
                tvBatchQty.EditorAction += (sender, e) => { onEditorActionClick(new VarVolAdapterArguments { View = view, Position = AdapterPosition }); };

            }
        }

        /// <summary>
        /// View is the whole row view, which handlers search for the volume and quantity fields.
        /// Position is the row's adapter position.
        /// </summary>
        public class VarVolAdapterArguments : EventArgs
        {
            public View View { get; set; }
            public int Position { get; set; }
        }
    }
}
