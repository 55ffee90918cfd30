/*
 * A WinForms user control made of one Janus button whose drop-down context menu lists choices;
 * picking a choice checks that menu command and shows its text on the button. The choices come
 * from a business facade service, through GetAll or GetByCriteria, with one command per row,
 * optionally after a leading null entry. Every command key carries the "_S_" prefix, which
 * SelectedValue, DefaultValue, Reset and AddItem add or strip. A menu click raises BeforeChange,
 * which can cancel it, then stores the key and raises AfterChange. ValueMember and DisplayMember
 * must be set before Service or Criteria, because those setters reload the list at once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FENLEREN.Infra.Contexts;
using FENLEREN.Data;
using FENLEREN.Infra.Common.Utils;
using FENLEREN.Infra.Tiers.Interfaces;
using FENLEREN.Infra.UI.Controls;
using Janus.Windows.UI.CommandBars;
using System.ComponentModel;
using Janus.Windows.EditControls;
using System.Collections;
using Janus.Windows.UI;

namespace FENLEREN.Infra.UI.Controls
{
    public class StatusChanger : System.Windows.Forms.UserControl, IControl
    {
        /// <summary>
        /// Prefix put in front of every menu command key; the null entry's key is the prefix alone,
        /// so stripping it with Substring yields "".
        /// </summary>
        private const string DefaultValueIdentifyer = "_S_";

        private string _displayMember = "";
        private string _valueMember = "";
        private bool _Required;
        private string _FarsiName;
        private bool _Resetable;
        private string _DataMember;
        private ControlFocusStyle _FocusStyle;
        private System.Windows.Forms.ErrorProvider _errProvider;
        private IBusinessFacadeLayerBase _service;
        private Criteria _criteria;
        private KeyboardLanguages _language;
        private PromptProvider _promptProvider;
        private string _nullDisplayText = "--نامشخص--";
        private bool _showNull = true;
        /// <summary>
        /// Starts as the bare prefix, which is the null entry's key, so without a DefaultValue the
        /// null entry is selected after each population.
        /// </summary>
        private string _DefaultValue = DefaultValueIdentifyer;
        private Janus.Windows.UI.CommandBars.UIContextMenu ctMenu;

        /// <summary>
        /// Full prefixed key of the current choice; null until a population, a click or the
        /// SelectedValue setter stores one.
        /// </summary>
        private string selectedValue = null;

        #region constructor

        public StatusChanger()
        {
            _promptProvider = new PromptProvider(this);
            _Required = false;
            _FarsiName = "";
            _Resetable = false;
            _DataMember = "";
            _FocusStyle = ControlFocusStyle.Normal;
            InitializeComponent();
            ctMenu = new Janus.Windows.UI.CommandBars.UIContextMenu();
            ctMenu.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(ctMenu_CommandClick);
            uiButton.DropDownContextMenu = ctMenu;

            ctMenu.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            ctMenu.Animation = Janus.Windows.UI.DropDownAnimation.Slide;
        }

        #endregion

        #region public members

        #region property
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PromptProvider PromptProvider
        {
            get
            {
                return _promptProvider;
            }
        }

        /// <summary>
        /// Read only by PopulateList, so a change shows up at the next reload.
        /// </summary>
        public string NullDisplayText
        {
            set
            {
                _nullDisplayText = value;
            }
            get
            {
                return _nullDisplayText;
            }
        }

        /// <summary>
        /// When true, PopulateList puts a null entry first; like NullDisplayText, it applies only
        /// from the next reload.
        /// </summary>
        public bool ShowNull
        {
            set
            {
                _showNull = value;
            }
            get
            {
                return _showNull;
            }
        }

        /// <summary>
        /// When the stored criteria is null, any assignment reloads, null included; otherwise only
        /// a value that is not Equal to the current one reloads.
        /// </summary>
        public Criteria Criteria
        {
            set
            {
                if (_criteria == null || !_criteria.Equals(value) )
                {
                    _criteria = value;
                    PopulateList();
                }
            }
            get
            {
                return _criteria;
            }
        }

        /// <summary>
        /// Every assignment reloads the menu, even the same service again, so the value and display
        /// columns must already be set.
        /// </summary>
        public IBusinessFacadeLayerBase Service
        {
            set
            {
                _service = value;
                PopulateList();
            }
            get
            {
                return _service;
            }
        }

        public string DisplayMember
        {
            set
            {
                _displayMember = value;
            }
            get
            {
                return _displayMember;
            }
        }

        public string ValueMember
        {
            set
            {
                _valueMember = value;
            }
            get
            {
                return _valueMember;
            }
        }

        /// <summary>
        /// Stored with the prefix and stripped on read, e.g. setting "3" stores "_S_3" and the
        /// getter returns "3". Setting it does not change the current selection; it is applied by
        /// the next PopulateList or by Reset.
        /// </summary>
        public string DefaultValue
        {
            set
            {
                _DefaultValue = DefaultValueIdentifyer + value.ToString();
            }
            get
            {
                // Removes the leading prefix only.
                return _DefaultValue.Substring(DefaultValueIdentifyer.Length);
            }
        }
        #endregion

        #region method
        /// <summary>
        /// Rebuilds the menu from scratch, so items added with AddItem are lost. Each row becomes a
        /// command keyed by prefix plus its ValueMember column and titled by its DisplayMember
        /// column. With rows (1, "Open") and (2, "Closed") and ShowNull on, the keys are "_S_",
        /// "_S_1" and "_S_2".
        /// </summary>
        private void PopulateList()
        {
            DataTableBase dataSource;
            UICommand aItem;
            string keyValue = "";
            ctMenu.Commands.Clear();

            // With ShowNull off, the default DefaultValue key "_S_" has no matching command.
            if (_showNull)
            {
                keyValue = DefaultValueIdentifyer;
                aItem = new UICommand(keyValue, _nullDisplayText);
                ctMenu.Commands.Add(aItem);
            }

            if (_service != null)
            {
                if (_criteria == null)
                    dataSource = _service.GetAll();
                else
                    dataSource = _service.GetByCriteria(_criteria);

                foreach (DataRow row in dataSource.Rows)
                {
                    aItem = new UICommand(DefaultValueIdentifyer + row[_valueMember].ToString(), row[_displayMember].ToString());
                    ctMenu.Commands.Add(aItem);
                }
            }
            // A non-empty menu always resets the selection to the default, dropping any earlier
            // choice. If the default key has no command, selectedValue still holds it, UpdateUI
            // leaves every command unchecked and the button text unchanged. An empty menu keeps
            // the old selectedValue.
            if (ctMenu.Commands.Count > 0)
            {
                selectedValue = _DefaultValue;
                UpdateUI();
            }
        }

        public void RefreshData()
        {
            PopulateList();
        }

        /// <summary>
        /// The order matters: the Service setter populates right away and reads the row columns
        /// named by ValueMember and DisplayMember.
        /// </summary>
        public void BindTo(IBusinessFacadeLayerBase service, string valueMember, string displayMember)
        {
            this.ValueMember = valueMember;
            this.DisplayMember = displayMember;
            this.Service = service;
        }

        #endregion
        #endregion

        #region IControl members

        #region property
        public bool Required
        {
            set
            {
                _Required = value;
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
            get
            {
                return _FocusStyle;
            }
            set
            {
                _FocusStyle = value;
            }
        }

        #endregion
        #region methods
        /// <summary>
        /// Goes through the SelectedValue setter, which takes the already prefixed key as is; if
        /// that key has no command, the selection stays as it was.
        /// </summary>
        void IControl.Reset()
        {
           SelectedValue = _DefaultValue;
        }

        /// <summary>
        /// Null is ignored; any other value is turned into a string and prefixed, and a value with
        /// no matching command leaves the selection unchanged.
        /// </summary>
        void IControl.SetValue(object value)
        {
            if (value != null)
                SelectedValue = value.ToString();
        }
        /// <summary>
        /// Returns the bare value, "" for the null entry.
        /// </summary>
        object IControl.GetValue()
        {
            return SelectedValue;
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

        /// <summary>
        /// Locked means ViewMode and unlocked means EditMode; only EditMode gives the button its
        /// drop-down style.
        /// </summary>
        bool IControl.EditLock
        {
            get
            {
                if (displayMode == DisplayType.EditMode )
                    return false ;
                else
                    return true ;
            }
            set
            {
                if ( value )
                    DisplayMode = DisplayType.ViewMode ;
                else
                    DisplayMode = DisplayType.EditMode ;                    
            }
        }
        #endregion

        #endregion

        #region ITextControl members

        #region property

        public KeyboardLanguages Language
        {
            get
            {
                return _language;
            }
            set
            {
                _language = value;
            }
        }

        void IControl.Focus()
        {
            uiButton.Focus();
        }
        /// <summary>
        /// Hides Control.Visible and toggles only the inner button, so the user control itself
        /// stays visible and keeps its place in the layout.
        /// </summary>
        [DefaultValue( true )]
        public new bool Visible
        {
            get
            {
                return uiButton.Visible;
            }
            set
            {
                uiButton.Visible = value;
            }
        }

        #endregion

        #region method

        /// <summary>
        /// Switches the keyboard language to the Language property each time the control gets
        /// focus.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            Module.SetKeyboardLanguage(_language);
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Enter asks the parent to move focus to the next control in tab order, and the key still
        /// reaches the base handler afterwards.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                this.Parent.SelectNextControl(this, true, true, false, true);
            }

            base.OnKeyDown(e);
        }
        #endregion

        #endregion

        #region Event

        /// <summary>
        /// ctMenu_CommandClick sets ChangeStatus to true before raising this; a handler that sets
        /// it false cancels the change. All handlers share one args object, so a later handler can
        /// set it back.
        /// </summary>
        public delegate void BeforeChangeStatusHandler(object sender, BeforeChangeEventArgs e);
        public event BeforeChangeStatusHandler BeforeChange;
        protected void OnBeforeChange(BeforeChangeEventArgs e)
        {
            if (BeforeChange != null)
            {
                BeforeChange(this, e);
            }
        }

        public delegate void AfterChangeStatusHandler(object sender, AfterChangeEventArgs e);
        public event AfterChangeStatusHandler AfterChange;
        protected void OnAfterChange(AfterChangeEventArgs e)
        {
            if (AfterChange != null)
            {
                AfterChange(this, e);
            }
        }

        /// <summary>
        /// The false default is not what handlers see, since the control presets true before
        /// raising.
        /// </summary>
        public class BeforeChangeEventArgs : EventArgs
        {
            public bool ChangeStatus = false;
            public BeforeChangeEventArgs() : base()
            {

            }
        }

        public class AfterChangeEventArgs : EventArgs
        {
            public bool ChangeStatus = false;
            public AfterChangeEventArgs()
                : base()
            {

            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Appends after whatever PopulateList built and keys the item with the prefix, so it can
        /// later be selected by its bare value. It does not change the selection, and the next
        /// PopulateList removes it.
        /// </summary>
        public void AddItem(string strKey,string strText)
        {
            strKey = DefaultValueIdentifyer + strKey;
            UICommand cmdItem = new UICommand(strKey , strText);
            ctMenu.Commands.Add(cmdItem);
        }

        /// <summary>
        /// The order is: ask BeforeChange, store the command key and refresh the button, then raise
        /// AfterChange. The command key already carries the prefix, so it is stored directly.
        /// Events fire even when the clicked item is the current choice.
        /// </summary>
        private void ctMenu_CommandClick(object sender, CommandEventArgs e)
        {
            StatusChanger.BeforeChangeEventArgs beforeChangeArg = new StatusChanger.BeforeChangeEventArgs();
            beforeChangeArg.ChangeStatus = true;
            OnBeforeChange(beforeChangeArg);
            if (!beforeChangeArg.ChangeStatus)
                return;

            selectedValue = e.Command.Key;
            UpdateUI();

            StatusChanger.AfterChangeEventArgs afterChangeArg = new StatusChanger.AfterChangeEventArgs();
            afterChangeArg.ChangeStatus = true;
            OnAfterChange(afterChangeArg);
        }

        /// <summary>
        /// The getter strips the prefix from the stored key; before any selection it falls back to
        /// the default key if the menu has that command, else it returns "". The setter takes
        /// either "5" or "_S_5", stores "_S_5" only if that command exists, and raises no change
        /// events; unknown values are ignored silently.
        /// </summary>
        public string SelectedValue
        {
            get
            {
                if (selectedValue != null)
                {
                    return selectedValue.Substring(DefaultValueIdentifyer.Length);
                }
                else if (ctMenu.Commands.Contains(_DefaultValue))
                    return ctMenu.Commands[_DefaultValue].Key.Substring(DefaultValueIdentifyer.Length);
                else return "";
            }
            set
            {
                string newVal;
                // A value that already starts with the prefix is used as is, so either form can be
                // passed in.
                if (value.StartsWith(DefaultValueIdentifyer))
                    newVal = value;
                else newVal = DefaultValueIdentifyer + value;

                if (ctMenu.Commands.Contains(newVal))
                {
                    selectedValue = newVal;
                    UpdateUI();
                }
            }
        }
        /// <summary>
        /// Clears every check mark first, so at most one command is checked; a key with no command
        /// leaves all unchecked and keeps the old button text.
        /// </summary>
        private void UpdateUI()
        {
            foreach (UICommand comm in this.ctMenu.Commands)
                comm.Checked = Janus.Windows.UI.InheritableBoolean.False;

            if (ctMenu.Commands.Contains(selectedValue))
            {
                ctMenu.Commands[selectedValue].Checked = Janus.Windows.UI.InheritableBoolean.True;
                uiButton.Text = ctMenu.Commands[selectedValue].Text;
            }
        }
        public enum DisplayType
        {
            ViewMode = 1,
            EditMode = 2
        }
        /// <summary>
        /// Starts in ViewMode, matching the plain Button style set in InitializeComponent.
        /// </summary>
        DisplayType displayMode = DisplayType.ViewMode;

        /// <summary>
        /// Only the button style follows the mode; the drop-down menu stays attached in both.
        /// </summary>
        public DisplayType DisplayMode
        {
            get
            {
                return displayMode;
            }
            set
            {
                displayMode = value;
                if (displayMode == DisplayType.EditMode)
                    uiButton.ButtonStyle = Janus.Windows.EditControls.ButtonStyle.DropDownButton;
                else
                    uiButton.ButtonStyle = Janus.Windows.EditControls.ButtonStyle.Button;
            }
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private Janus.Windows.EditControls.UIButton uiButton;

        /// <summary>
        /// ctMenu is created in the constructor and not added to components, so it is disposed here
        /// separately.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
                ctMenu.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.uiButton = new Janus.Windows.EditControls.UIButton();
            this.SuspendLayout();
            // 
            // uiButton
            // 
            this.uiButton.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.uiButton.Appearance = Janus.Windows.UI.Appearance.Flat;
            this.uiButton.ButtonStyle = Janus.Windows.EditControls.ButtonStyle.Button;
            this.uiButton.FlatBorderColor = System.Drawing.Color.DarkRed;
            this.uiButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.uiButton.Location = new System.Drawing.Point(0, 0);
            this.uiButton.Name = "uiButton";
            this.uiButton.Size = new System.Drawing.Size(90, 24);
            this.uiButton.StateStyles.FormatStyle.BackColor = System.Drawing.Color.RosyBrown;
            this.uiButton.StateStyles.FormatStyle.BlendGradient = 1F;
            this.uiButton.StateStyles.HotFormatStyle.BackColor = System.Drawing.Color.Firebrick;
            this.uiButton.StateStyles.HotFormatStyle.BackColorGradient = System.Drawing.Color.Maroon;
            this.uiButton.StateStyles.HotFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
            this.uiButton.StateStyles.HotFormatStyle.BlendGradient = 1F;
            this.uiButton.StateStyles.SelectedFormatStyle.BackColor = System.Drawing.Color.Firebrick;
            this.uiButton.StateStyles.SelectedFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
            this.uiButton.StateStyles.SelectedFormatStyle.BlendGradient = 1F;
            this.uiButton.TabIndex = 2;
            this.uiButton.Text = "وضعيت";
            this.uiButton.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // StatusChanger
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.uiButton);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Name = "StatusChanger";
            this.Size = new System.Drawing.Size(90, 25);
            this.ResumeLayout(false);
        }

        #endregion

        #region nested class

        #region ComboItem
        /// <summary>
        /// Pairs a display text with any value; ToString returns the text, so a list control shows
        /// the text.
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
        #endregion

        #region ComboItemCollection
        /// <summary>
        /// Wraps a ComboBox.ObjectCollection and forwards each list operation to it, adding an
        /// indexer typed as ComboItem.
        /// </summary>
        public class ComboItemCollection : ICollection, System.Collections.IList
        {
            System.Windows.Forms.ComboBox.ObjectCollection _coreCollection;
            ComboBox _Owner;
            public static explicit operator ComboItemCollection(System.Windows.Forms.ComboBox.ObjectCollection collection)
            {
                return new ComboItemCollection(collection);
            }
            public static explicit operator System.Windows.Forms.ComboBox.ObjectCollection(ComboItemCollection collection)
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

            /// <summary>
            /// A stored ComboItem is returned as is; a DataRowView is turned into a new ComboItem
            /// from the owner's DisplayMember and ValueMember columns, so changes to that object do
            /// not reach the list. Any other item type makes the final cast throw.
            /// </summary>
            public ComboItem this[int index]
            {
                get
                {
                    object obj = _coreCollection[index];
                    if (obj is ComboItem)
                        return (ComboItem)obj;
                    else if (obj is DataRowView)
                        return new ComboItem(((DataRowView)obj)[_Owner.DisplayMember].ToString(), ((DataRowView)obj)[_Owner.ValueMember]);

                    return (ComboItem)_coreCollection[index];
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
                get { return false; }
            }

            public int Count
            {
                get
                {
                    return _coreCollection.Count;
                }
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
                get { return false; }
            }
        }
        #endregion

        #endregion
    }
}
