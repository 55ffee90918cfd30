/*
 * Fills a list box from a business service and exposes it as an IControl field whose value is the
 * selected item's Value. Every entry is a ComboItem that pairs display text with a value, and
 * Items wraps the base item store so callers add and read ComboItems. PopulateList rebuilds the
 * entries when Service or Criteria change or on RefreshData. It puts an optional null entry
 * carrying DBNull.Value first and then selects the first entry. SelectedValue searches entries by
 * value, and SetValue, GetValue and Reset all go through it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using FENLEREN.Data;

namespace FENLEREN.Infra.UI.Controls
{
	[ToolboxBitmap(typeof(System.Windows.Forms.ListBox))]
	public class ListBox : System.Windows.Forms.ListBox, IControl
	{
		private bool _Required;
		private string _FarsiName;
		private bool _Resetable;
		private string _DataMember;
		private ControlFocusStyle _FocusStyle;
		private ErrorProvider _errProvider;
		private FENLEREN.Infra.Tiers.Interfaces.IBusinessFacadeLayerBase _service;
		private Criteria _criteria;
		private KeyboardLanguages _language;
		private PromptProvider _promptProvider;
		private string _displayMember = "";
		private string _valueMember = "";
		private object _DefaultValue;
		/// <summary>
		/// Text of the leading null entry, whose value is DBNull.Value.
		/// </summary>
		private string _nullDisplayText = "--انتخاب از ليست--";
		private bool _showNull = true;
		
		public ListBox()
		{
			_promptProvider = new PromptProvider(this);
			_Required = false;
			_FarsiName = "";
			_Resetable = false;
			_DataMember = "";
			_FocusStyle = ControlFocusStyle.None;
			_DefaultValue = DBNull.Value;
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PromptProvider PromptProvider
		{
			get
			{
				return _promptProvider;
			}
		}
		/// <summary>
		/// Each access wraps base.Items in a new ComboItemCollection through the explicit
		/// conversion. The wrapper keeps no state of its own, so edits go straight to the base
		/// store.
		/// </summary>
		public new ComboItemCollection Items
		{
			get
			{
				return (ComboItemCollection) base.Items;
			}
		}

		public new ComboItem SelectedItem
		{
			get
			{
				return (ComboItem) base.SelectedItem;
			}
		}

		public object SelectedValue 
		{
			get
			{
				if(SelectedItem != null)
					return this.SelectedItem.Value ;
				else
					return null;
			}
			set
			{
				// A linear search using Equals on each entry's Value; the first match wins. If
				// nothing matches, the current selection stays as it was. DBNull.Value matches the
				// null entry when ShowNull is on.
				for(int i = 0; i < Items.Count; i ++)
				{
					if(Items[i].Value.Equals(value))
					{
						this.SelectedIndex = i;
						return;
					}
				}
			}
		}
		
		public string NullDisplayText
		{
			get
			{
				return this._nullDisplayText;
			}
			set
			{
				this._nullDisplayText = value;
			}
		}

		public bool ShowNull
		{
			get
			{
				return this._showNull;
			}
			set
			{
				this._showNull = value;
			}
		}

		public Criteria Criteria
		{
			get
			{
				return this._criteria;
			}
			set
			{
				// Rebuilds only when the criteria actually change, which avoids a service query
				// for an equal value. While no criteria are set, any assignment rebuilds, even
				// null.
				if(this._criteria == null || this._criteria.Equals(value) == false)
				{
					this._criteria = value;
					this.PopulateList();
				}
			}
		}

		public FENLEREN.Infra.Tiers.Interfaces.IBusinessFacadeLayerBase Service
		{
			get
			{
				return this._service;
			}
			set
			{
				// Unlike Criteria, assigning the service always rebuilds, even for the same
				// instance.
				this._service = value;
				this.PopulateList();
			}
		}

		public string DisplayMember
		{
			get
			{
				return this._displayMember;
			}
			set
			{
				this._displayMember = value;
			}
		}

		public string ValueMember
		{
			get
			{
				return this._valueMember;
			}
			set
			{
				this._valueMember = value;
			}
		}

		public object DefaultValue
		{
			get
			{
				return this._DefaultValue;
			}
			set
			{
				this._DefaultValue = value;
			}
		}


		private void PopulateList()
		{
			this.Items.Clear();
			// The null entry goes first, so index 0 is the empty choice; three rows give four
			// entries.
			if(_showNull)
				this.Items.Add(this._nullDisplayText, DBNull.Value);
			if(this._service != null)
			{
				DataTableBase dt;
				// Without criteria every row is fetched; otherwise the service filters by
				// _criteria.
				if(this._criteria == null)
					dt = _service.GetAll();
				else
					dt = _service.GetByCriteria(_criteria);
				foreach(DataRow dr in dt.Rows)
				{
					// DisplayMember and ValueMember must name columns of the returned table before
					// this runs. A column name that is not in the table throws.
					this.Items.Add(dr[this._displayMember].ToString(), dr[this._valueMember]);
				}
			}
			// Selects the first entry, which is the null entry when ShowNull is on, so a filled
			// list never starts without a selection.
			if(this.Items.Count > 0)
				this.SelectedIndex = 0;
		}
		public void RefreshData()
		{
			this.PopulateList();
		}
		public void BindTo(FENLEREN.Infra.Tiers.Interfaces.IBusinessFacadeLayerBase service, string valueMember, string displayMember)
		{
			// The member names are set before Service because the Service setter repopulates at
			// once and reads both column names.
			this.ValueMember = valueMember;
			this.DisplayMember = displayMember;
			this.Service = service;
		}
        protected override void OnGotFocus(System.EventArgs e)
        {
            Module.SetKeyboardLanguage(_language);
            base.OnGotFocus(e);
        }
        protected override void OnKeyDown(KeyEventArgs e)
		{
			if(e.KeyData == Keys.Enter)
			{
				// Enter moves focus to the next tab stop in the parent, wrapping at the end, as
				// Tab would.
				this.Parent.SelectNextControl(this, true, true, false, true);
			}
			base.OnKeyDown(e);
		}
		void IControl.Reset()
		{
			// With the default DBNull.Value this selects the null entry. If ShowNull is off,
			// nothing matches and the selection is left alone.
			this.SelectedValue = _DefaultValue;
		}

		public bool Required
		{
			set
			{
				_Required = value;
				// Reassigns MandatorySign its own value so the prompt provider's setter runs again
				// after Required changes.
				_promptProvider.MandatorySign = _promptProvider.MandatorySign;
			}
			get
			{
				return _Required;
			}
		}
		public bool Resetable
		{
			set
			{
				_Resetable = value;
			}
			get
			{
				return _Resetable;
			}
		}

		public string FarsiName
		{
			set
			{
				_FarsiName = value;
			}
			get
			{
				return _FarsiName;
			}
		}


		public string DataMember
		{
			set
			{
				_DataMember = value;
			}
			get
			{
				return _DataMember;
			}
		}

		ControlFocusStyle IControl.FocusStyle
		{
			set
			{
				_FocusStyle = value;
			}
			get
			{
				return _FocusStyle;
			}
		}

		void IControl.SetValue(object value)
		{
			this.SelectedValue = value;
		}

		object IControl.GetValue()
		{
			return this.SelectedValue;
		}

		void IControl.Select()
		{
			this.Select();
		}

		public void ClearError()
		{
			FENLEREN.Infra.UI.Controls.Module.ClearErrorProviderMessage(this, ref _errProvider);
		}

		public void SetError(string message)
		{
			FENLEREN.Infra.UI.Controls.Module.SetErrorProviderMessage(this, ref _errProvider, message);
		}

		bool IControl.EditLock
		{
			set
			{
				// Saves BackColor before toggling Enabled and writes it back afterward, so locking
				// keeps the list's background color.
				Color tempC = this.BackColor;
				this.Enabled = !value;
				this.BackColor = tempC;
				return;
			}
			get
			{
				return !this.Enabled;
			}
		}

		public KeyboardLanguages Language
		{
			set
			{
				_language = value;
			}
			get
			{
				return _language;
			}
		}
		void IControl.Focus()
		{
			base.Focus();
		}

        bool IControl.Visible
        {
            set { base.Visible = value; }
            get { return base.Visible; }
        }
		#region ComboItem & ComboItemCollection

		/// <summary>
		/// The entry the list shows. ToString returns the text, and the list displays that because
		/// this class's DisplayMember property hides the base one and leaves it unset.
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
				get
				{
					return _value;
				}
				set
				{
					_value = value;
				}
			}

			public string Text
			{
				get
				{
					return this._text;
				}
				set
				{
					this._text = value;
				}
			}
			public override string ToString()
			{
				return this._text;
			}		
		}

		/// <summary>
		/// A typed view over the base ListBox item store in which every member forwards to
		/// _coreCollection. Entries added through the untyped IList members are not checked.
		/// Reading such an entry back through the typed indexer throws InvalidCastException if it
		/// is not a ComboItem.
		/// </summary>
		public class ComboItemCollection : ICollection, IList
		{
			private System.Windows.Forms.ListBox.ObjectCollection _coreCollection;

			public static explicit operator ComboItemCollection(System.Windows.Forms.ListBox.ObjectCollection collection)
			{
				return new ComboItemCollection(collection);
			}

			public static explicit operator System.Windows.Forms.ListBox.ObjectCollection(ComboItemCollection collection)
			{
				return collection._coreCollection;
			}

			public ComboItemCollection(ListBox owner)
			{
				_coreCollection = new ObjectCollection(owner);
			}

			private ComboItemCollection(System.Windows.Forms.ListBox.ObjectCollection coreCollection)
			{
				_coreCollection = coreCollection;
			}

			public ComboItem this[int index]
			{
				get
				{
					return ((ComboItem)_coreCollection[index]);
				}
				set
				{
					_coreCollection[index] = value;
				}
			}

			public int Add(ComboItem item)
			{
				return _coreCollection.Add(item);
			}

			public int Add(string text, object value)
			{
				return _coreCollection.Add(new ComboItem(text, value));
			}

			public bool IsSynchronized
			{
				get
				{
					return false;
				}
			}

			public int Count
			{
				get
				{
					return _coreCollection.Count;
				}
			}

			public void CopyTo(Array array, int index)
			{}

			public object SyncRoot
			{
				get
				{
					return null;
				}
			}

			public IEnumerator GetEnumerator()
			{
				return _coreCollection.GetEnumerator();
			}

			public bool IsReadOnly
			{
				get
				{
					return _coreCollection.IsReadOnly;
				}
			}

			object IList.this[int index]
			{
				get
				{
					return _coreCollection[index];
				}
				set
				{
					_coreCollection[index] = value;
				}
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
				get
				{
					return false;
				}
			}
		}
		#endregion
}
}
