/*
 * Turns the WinForms combo box into a pick list that fills itself from a business service.
 * Assigning Service, a changed Criteria, or calling BindTo or RefreshData runs PopulateList, which
 * clears the items, adds an optional null prompt entry holding DBNull.Value, then adds one
 * ComboItem per row from GetAll or GetByCriteria, using the DisplayMember and ValueMember column
 * names. ComboItemCollection wraps the base item list so entries read back as ComboItem even when
 * they are DataRowView objects. IControl's SetValue, GetValue and Reset all go through
 * SelectedValue, which matches values by their string form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using FENLEREN.Infra.Tiers.Interfaces;
using FENLEREN.Data;
using System.Collections;
using System.Drawing;

namespace FENLEREN.Infra.UI.Controls
{
    [ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))]
    public class ComboBox : System.Windows.Forms.ComboBox, IControl
    {
        private bool _Required = false;
        private string _FarsiName = "";
        private bool _Resetable = false;
        private string _DataMember;
        private ControlFocusStyle _FocusStyle;
        private ErrorProvider _errProvider;
        private object _DefaultValue=DBNull.Value;


        /// <summary>
        /// Pairs shown text with a stored value; ToString returns the text so the entry shows it.
        /// </summary>
        public class ComboItem
        {
            private object _value;
            private string _text;

            public ComboItem()
            {
                _text = "";
                _value = null;
            }

            public ComboItem(string text, object value)
            {
                _text = text;
                _value = value;
            }
            public object Value
            {
                get { return _value; }
                set { _value = value; }
            }
            public string Text
            {
                get { return _text; }
                set { _text = value; }
            }
            public override string ToString()
            {
                return _text;
            }
        }



        /// <summary>
        /// A view over the base ObjectCollection, not a copy: every call forwards to
        /// _coreCollection, and _Owner supplies the column names used to turn DataRowView entries
        /// into ComboItems.
        /// </summary>
        public class ComboItemCollection : ICollection, IList
        {
            private System.Windows.Forms.ComboBox.ObjectCollection _coreCollection;
            private ComboBox _Owner;

            /// <summary>
            /// The wrapper built here has no owner, so only entries that are already ComboItem read
            /// back through the typed indexer.
            /// </summary>
            public static explicit operator ComboBox.ComboItemCollection(System.Windows.Forms.ComboBox.ObjectCollection collection)
            {
                return new ComboBox.ComboItemCollection(collection);
            }

            public static explicit operator System.Windows.Forms.ComboBox.ObjectCollection(ComboBox.ComboItemCollection collection)
            {
                return collection._coreCollection;
            }

            public ComboItemCollection(ComboBox owner)
            {
                _coreCollection = new System.Windows.Forms.ComboBox.ObjectCollection(owner);
                _Owner = owner;
            }

            internal ComboItemCollection(ComboBox owner, System.Windows.Forms.ComboBox.ObjectCollection coreCollection)
            {
                _coreCollection = coreCollection;
                _Owner = owner;
            }

            private ComboItemCollection(System.Windows.Forms.ComboBox.ObjectCollection coreCollection)
            {
                _coreCollection = coreCollection;
            }

            public ComboBox.ComboItem this[int index]
            {
                get
                {
                    // A ComboItem comes back as the same instance, so editing its Text edits the
                    // entry. A DataRowView becomes a fresh ComboItem on each read, e.g. a row with
                    // Name "Tehran" and Id 3 under DisplayMember "Name" and ValueMember "Id" gives
                    // ComboItem("Tehran", 3). Any other type, such as a string added through
                    // IList.Add, throws InvalidCastException.
                    object o = _coreCollection[index];
                    if (o is ComboBox.ComboItem)
                        return (ComboBox.ComboItem)o;
                    else if (o is DataRowView)
                        return new ComboBox.ComboItem(((DataRowView)o)[_Owner.DisplayMember].ToString(), ((DataRowView)o)[_Owner.ValueMember]);
                    else
                        return (ComboBox.ComboItem)_coreCollection[index];               
                }
                set { _coreCollection[index] = value; }
            }

            public int Add(ComboBox.ComboItem item)
            {
                return _coreCollection.Add(item);
            }

            public int Add(string text, object value)
            {
                return _coreCollection.Add(new ComboBox.ComboItem(text, value));
            }

            public bool IsSynchronized
            {
                get { return false; }
            }

            public int Count
            {
                get { return _coreCollection.Count; }
            }

            public void CopyTo(Array array, int index)
            {
            }

            public object SyncRoot
            {
                get { return null; }
            }

            public IEnumerator GetEnumerator()
            {
                return _coreCollection.GetEnumerator();
            }

            public bool IsReadOnly
            {
                get { return _coreCollection.IsReadOnly; }
            }

            /// <summary>
            /// Returns raw entries without the ComboItem conversion done by the typed indexer.
            /// </summary>
            object IList.this[int index]
            {
                get { return _coreCollection[index]; }
                set { _coreCollection[index] = value; }
            }

            public void RemoveAt(int index)
            {
                _coreCollection.RemoveAt(index);
            }

            public void Insert(int index, object value)
            {
                _coreCollection.Insert(index, value);
            }

            public void Remove(object value)
            {
                _coreCollection.Remove(value);
            }

            public bool Contains(object value)
            {
                return _coreCollection.Contains(value);
            }

            public void Clear()
            {
                _coreCollection.Clear();
            }

            public int IndexOf(object value)
            {
                return _coreCollection.IndexOf(value);
            }

            int IList.Add(object value)
            {
                return _coreCollection.Add(value);
            }

            public bool IsFixedSize
            {
                get { return false; }
            }
        }

        private FENLEREN.Infra.Tiers.Interfaces.IBusinessFacadeLayerBase _service;
        private FENLEREN.Data.Criteria _criteria;
        private string _displayMember = "";
        private string _valueMember = "";
        /// <summary>
        /// Farsi prompt for the null entry; the English text replaces it when Language is set to
        /// English.
        /// </summary>
        private string _nullDisplayText = "--انتخاب از ليست--";
        /// <summary>
        /// Read only when PopulateList runs, so changing it, NullDisplayText or Language leaves the
        /// current list as it is until it is rebuilt.
        /// </summary>
        private bool _showNull = true;
        private KeyboardLanguages _language;
        private PromptProvider _promptProvider;

        public ComboBox()
        {
            _promptProvider = new PromptProvider(this);
            _Required = false;
            _FarsiName = "";
            _Resetable = false;
            _DataMember = "";
            _FocusStyle = ControlFocusStyle.Solid;
            // DropDownList means the user can only pick list entries, not type free text.
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            _DefaultValue= DBNull.Value;
            // _language still holds its default here, so the English prompt applies at
            // construction only if that default is English.
            if (_language == KeyboardLanguages.English)
                _nullDisplayText = "--- Select From List ---";
           
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FENLEREN.Infra.UI.Controls.PromptProvider PromptProvider
        {
            get { return _promptProvider; }
        }
        /// <summary>
        /// Hides the base Items with new, so code holding a System.Windows.Forms.ComboBox reference
        /// gets the plain ObjectCollection. Each access builds a new wrapper over the same base
        /// list.
        /// </summary>
        public new ComboItemCollection Items
        {
            get
            {
                return new ComboItemCollection(this, base.Items);
            }
        }

        public new ComboItem SelectedItem
        {
            get
            {
                // Returns null when nothing is selected or the entry is neither ComboItem nor
                // DataRowView.
                object o= base.SelectedItem;
                if (o is ComboBox.ComboItem)
                    return (ComboBox.ComboItem)o;
                else if (o is DataRowView)
                    return new ComboBox.ComboItem(((DataRowView)o)[_displayMember].ToString(), ((DataRowView)o)[_valueMember]);
                else
                    return null;
            }
        }

        public new object SelectedValue
        {
            get
            {
                // The null prompt entry yields DBNull.Value, while no selection at all yields
                // null.
                if (this.SelectedItem != null)
                    return SelectedItem.Value;
                else
                    return null;                
            }
            // Matches by ToString, so 5 and "5" select the same item. The first match wins; with
            // no match the selection stays unchanged. A null value, or an item whose Value is
            // null, reads as "", like DBNull.Value.
            set
            {
               
                // Items[i].Value needs every entry before the match to be a ComboItem or
                // DataRowView.
                for (int i = 0; i < this.Items.Count; i++)
                {
                    if (Convert.ToString(Items[i].Value) == Convert.ToString(value))
                    {
                        this.SelectedIndex = i;
                        return;
                    }
                }
            }
        }

        public string NullDisplayText
        {
            get { return _nullDisplayText; }
            set { _nullDisplayText = value; }
        }

        public bool ShowNull
        {
            get { return _showNull; }
            set { _showNull = value; }
        }

        public FENLEREN.Data.Criteria Criteria
        {
            get { return _criteria; }
            set
            {
                // Repopulates whenever the current criteria is null, even if null is assigned
                // again; otherwise only when the new value differs by Equals. Reassigning an equal
                // criteria keeps the list.
                if (_criteria == null || !_criteria.Equals(value))
                {
                    _criteria = value;
                    this.PopulateList();
                }
            }
        }

        public IBusinessFacadeLayerBase Service
        {
            get { return _service; }
            set
            {
                // Repopulates on every assignment, even with the same service; null leaves only
                // the prompt entry, or an empty list when ShowNull is false.
                _service = value;
                this.PopulateList();
            }
        }

        public string DisplayMember
        {
            get { return _displayMember; }
            set
            {
                // The local copy is what PopulateList, SelectedItem and the item indexer read, and
                // it is also pushed to the base for its own display logic.
                _displayMember = value;
                base.DisplayMember = value;
            }
        }

        public string ValueMember
        {
            get { return _valueMember; }
            set
            {
                _valueMember = value;
                base.ValueMember = value;
            }
        }

        public object DefaultValue 
        {
            get { return _DefaultValue; }
            set { _DefaultValue = value; }
        }

        private void PopulateList()
        {
            // Items.Clear throws if DataSource is set, so this list must be filled only through
            // this method.
            this.Items.Clear();

            if (_showNull)
                Items.Add(_nullDisplayText, DBNull.Value);

            if (_service != null)
            {
                DataTableBase dt;
                if (_criteria == null)
                    dt = _service.GetAll();
                else
                    dt = _service.GetByCriteria(_criteria);

                foreach (DataRow dr in dt.Rows)
                {
                    // Columns are read by name, so a member naming no column throws
                    // ArgumentException; a DBNull display cell becomes empty text.
                    Items.Add(
                        dr[_displayMember].ToString()
                        , dr[_valueMember]);
                }
            }
            // Selects the prompt entry when shown, otherwise the first row, and raises
            // SelectedIndexChanged.
            if (Items.Count > 0)
                this.SelectedIndex = 0;
        }



        public void RefreshData()
        {
            PopulateList();
        }

        public void BindTo(IBusinessFacadeLayerBase service, string valueMember, string displayMember)
        {
            // The members must be set before Service, because assigning Service fills the list at
            // once using these column names.
            ValueMember = valueMember;
            DisplayMember = displayMember;
            Service = service;
        }

        protected override void OnGotFocus(System.EventArgs e)
        {
            // Hands Language to Module.SetKeyboardLanguage on each focus, before base raises
            // GotFocus to handlers.
            Module.SetKeyboardLanguage(_language);
            base.OnGotFocus(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyData == System.Windows.Forms.Keys.Return)
            {

                // Enter moves to the next tab stop, wrapping at the end; the control needs a
                // Parent, and base still raises KeyDown for Enter.
                this.Parent.SelectNextControl(this, true, true, false, true);

            }

            base.OnKeyDown(e);
        }

        void IControl.Reset()
        {
            // DefaultValue is DBNull.Value unless set, so this selects the prompt entry when
            // ShowNull is true; otherwise only an item whose value also reads as "" matches, and
            // the selection is left alone when none does.
            this.SelectedValue = _DefaultValue;
        }

        public bool Required
        {
            set 
            { 
                // Stored only; nothing in this class validates against it.
                _Required = value;
                _promptProvider.MandatorySign = _promptProvider.MandatorySign;
            }
            get { return _Required; }
        }

        public bool Resetable
        {
            set { _Resetable = value; }
            get { return _Resetable; }
        }

        public string FarsiName
        {
            set { _FarsiName = value; }
            get { return _FarsiName; }
        }

        public string DataMember
        {
            set { _DataMember = value; }
            get { return _DataMember; }
        }

        ControlFocusStyle IControl.FocusStyle
        {
            set { _FocusStyle = value; }
            get { return _FocusStyle; }
        }

        void IControl.SetValue(object value)
        {
            SelectedValue= value;
        }

        object IControl.GetValue()
        {
            return this.SelectedValue;
        }

        void IControl.Select()
        {
            base.Select();
        }
        public void ClearError()
        {
            Module.ClearErrorProviderMessage(this, ref _errProvider);
        }

        public void SetError(string message)
        {
            Module.SetErrorProviderMessage(this, ref _errProvider, message);
        }
        bool IControl.EditLock
        {
            get { return !this.Enabled; }
            set
            {

                // BackColor is captured before Enabled changes and written back after, so locking
                // keeps the current background value. The getter reads !Enabled, so disabling the
                // control elsewhere also reports it as locked.
                Color c = this.BackColor;
                this.Enabled = !value;
                this.BackColor = c;
            }
        }

        public KeyboardLanguages Language
        {
            get { return _language; }
            set
            {
                _language = value;
                // Only English swaps the prompt text; other languages leave the current text.
                if (_language == KeyboardLanguages.English)
                    _nullDisplayText = "--- Select From List ---";
            }
        }

        void IControl.Focus()
        {
            // Binds to Control.Focus, whose bool result is dropped; the Visible members below
            // likewise reach Control.Visible.
            this.Focus();
        }

        bool IControl.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }
    }
}
