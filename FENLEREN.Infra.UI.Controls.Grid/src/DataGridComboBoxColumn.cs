using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using FENLEREN.Infra.Tiers.Interfaces;
using FENLEREN.Infra.UI;
using FENLEREN.Data;

namespace FENLEREN.Infra.UI.Controls.Grid
{
    /// <summary>
    /// Grid column whose cells show the display text of a lookup value and are edited through one
    /// shared drop-down hosted on the grid. The cell stores the item's value and the column
    /// displays its text.
    /// </summary>
    public class DataGridComboBoxColumn : DataGridColumnStyle
    {
        int yMargin = 1;

        internal DataGridComboBox ComboBox;

        protected bool droppedDown=false;
        /// <summary>
        /// Handler notified about a value change in a cell
        /// </summary>
        private BeforeColumnValueChanged _valueChanging;
        private int _rowNum;
        private bool baseTable=true;
        
        /// <summary>
        /// Constructor for an empty ComboBox column
        /// </summary>
        public DataGridComboBoxColumn()
            : base()
        {
            ComboBox = new DataGridComboBox(this);
            Alignment = HorizontalAlignment.Right;
            NullText = "";
            ComboBox.SelectedIndexChanged += new EventHandler(ComboIndexChanged);
        }



        /// <summary>
        /// Constructor that sets the display and value members of the ComboBox
        /// </summary>
        /// <param name="DisplayMember"></param>
        /// <param name="ValueMember"></param>
        public DataGridComboBoxColumn(string DisplayMember, string ValueMember)
            : base()
        {
            ComboBox = new DataGridComboBox(this);
            ComboBox.Visible = false;
            ComboBox.DisplayMember = DisplayMember;
            ComboBox.ValueMember = ValueMember;
            ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            Alignment = HorizontalAlignment.Right;
            NullText = "";
            ComboBox.SelectedIndexChanged += new EventHandler(ComboIndexChanged);
        }

        /// <summary>
        /// Constructor that fills a ComboBox from a service using a condition
        /// </summary>
        /// <param name="Service"></param>
        /// <param name="DisplayMember"></param>
        /// <param name="ValueMember"></param>
        /// <param name="Condition"></param>
        public DataGridComboBoxColumn(IBusinessFacadeLayerBase Service, string DisplayMember, string ValueMember, Criteria Condition)
            : base()
        {
            ComboBox = new DataGridComboBox(this);
            ComboBox.Visible = false;
            ComboBox.DisplayMember = DisplayMember;
            ComboBox.ValueMember = ValueMember;
            ComboBox.Criteria = Condition;
            ComboBox.Service = Service;
            ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            Alignment = HorizontalAlignment.Right;
            NullText = "";
            ComboBox.SelectedIndexChanged += new EventHandler(ComboIndexChanged);
        }

        /// <summary>
        /// Constructor that fills a ComboBox from a service
        /// </summary>
        /// <param name="Service"></param>
        /// <param name="DisplayMember"></param>
        /// <param name="ValueMember"></param>
        public DataGridComboBoxColumn(IBusinessFacadeLayerBase Service, string DisplayMember, string ValueMember)
            : base()
        {
            ComboBox = new DataGridComboBox(this);
            ComboBox.Visible = false;
            ComboBox.DisplayMember = DisplayMember;
            ComboBox.ValueMember = ValueMember;
            ComboBox.Service = Service;
            ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            Alignment = HorizontalAlignment.Right;
            NullText = "";
            ComboBox.SelectedIndexChanged += new EventHandler(ComboIndexChanged);
        }

        /// <summary>
        /// Returns the items of this combo box
        /// </summary>
        public ComboBox.ComboItemCollection Items
        {
            get { return ComboBox.Items; }
        }


        public bool BaseTable
        {
            get
            {
                return this.baseTable;
            }
            set
            {
                baseTable=value;
            }
        }

       
        /// <summary>
        /// Gets or sets the default value of the combobox column
        /// </summary>
        public string DefaultValue
        {
            get { return ComboBox.DefaultValue.ToString(); }
            set { ComboBox.DefaultValue = value; }
        }


        /// <summary>
        /// Gets or sets a boolean to indicate if the provided the selection is mandatory
        /// </summary>
        public bool Required
        {
            get
            {
                return ComboBox.Required;
            }
            set
            {
                // The asterisk is added or removed only when the value changes.
                if (value == ComboBox.Required) return;
                ComboBox.Required = value;
                if (value)
                    HeaderText = HeaderText + "*";
                else
                    if (HeaderText.EndsWith("*"))
                        HeaderText = HeaderText.Substring(0, HeaderText.Length - 1);
            }
        }
        /// <summary>
        /// Called when an item in the combobox in the cell is selected and fires the "ColumnValueChanging" event
        /// </summary>
        private void ComboIndexChanged(object sender, EventArgs e)
        {
            // The grid's ColumnValChanging handler is read on every change, so it must be set on
            // the grid before any item is selected. A null handler raises an exception.
            DataGrid grid = (DataGrid)DataGridTableStyle.DataGrid;
            _valueChanging = grid.ColumnValChanging;
            ChangeEventArgs ev = new ChangeEventArgs();
            ev.ColName = MappingName;
            ev.RowNo = _rowNum;
            // The key value is sent, not the display text, so listeners see what will be stored in
            // the row.
            ev.Value = ComboBox.SelectedValue;
            _valueChanging(this,ev);

        }

        /// <summary>
        /// Overrided inherited method to associate the combobox column to its place in the datagrid
        /// </summary>
        /// <param name="grid"></param>
        protected override void SetDataGridInColumn(System.Windows.Forms.DataGrid grid)
        {
            base.SetDataGridInColumn(grid);
            // The editor can only have one parent, so it is detached from a previous grid before
            // being added to a new one. A null grid only detaches it.
            if (ComboBox.Parent != grid)
            {
                if (ComboBox.Parent != null)
                    ComboBox.Parent.Controls.Remove(this.ComboBox);
                if (grid != null)
                    grid.Controls.Add(this.ComboBox);
            }
        }

        /// <summary>
        /// Overrided inherited method
        /// </summary>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }

        /// <summary>
        /// Overrided inherited method
        /// </summary>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            object value = GetColumnValueAtRow(source, rowNum);

            string strText;
            if (value == null || value == DBNull.Value)
                strText = NullText;
            else
                strText = value.ToString();

            Brush BackBrush = new SolidBrush(DataGridTableStyle.BackColor);
            Brush ForeBrush = new SolidBrush(DataGridTableStyle.ForeColor);

            g.FillRectangle(BackBrush, bounds);

            g.DrawString(strText, DataGridTableStyle.DataGrid.Font, ForeBrush, bounds);
            BackBrush.Dispose(); ForeBrush.Dispose();



         
        }

        /// <summary>
        /// Overrided inherited method
        /// </summary>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush BackBrush, Brush ForeBrush, bool AlignToRight)
        {
            object value = GetColumnValueAtRow(source, rowNum);

            string strText;
            if (value == null || value == DBNull.Value)
                strText = NullText;
            else
                strText = value.ToString();

            PaintText(g, bounds, strText, BackBrush, ForeBrush, AlignToRight);
        }

        /// <summary>
        /// Makes the preparation for painting the string in a specific cell
        /// </summary>
        private void PaintText(Graphics g, Rectangle TextBounds, string Text, Brush BackBrush, Brush ForeBrush, bool AlignToRight)
        {
            Rectangle r = TextBounds;
            StringFormat format = new StringFormat();

            // Digits are drawn with national shapes for the given language identifier, independent
            // of the thread culture.
            format.SetDigitSubstitution(3073, StringDigitSubstitute.National);
            if (AlignToRight)
            {
                format.FormatFlags = StringFormatFlags.DirectionRightToLeft;
            }
            else
            {
                switch (Alignment)
                {
                    case HorizontalAlignment.Left:
                        format.Alignment = StringAlignment.Near;
                        break;

                    case HorizontalAlignment.Right:
                        format.Alignment = StringAlignment.Far;
                        break;

                    case HorizontalAlignment.Center:
                        format.Alignment = StringAlignment.Center;
                        break;
                }

            }

            g.FillRectangle(BackBrush, r);

            // The text is drawn below the vertical margin.
            r.Offset(0, yMargin);
            r.Height -= yMargin;
            g.DrawString(Text,
                         DataGridTableStyle.DataGrid.Font,
                         ForeBrush,
                         r,
                         format);

            format.Dispose();
        }


        /// <summary>
        /// Edits the column cell
        /// </summary>
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            DataGrid grid;
            grid = ((DataGrid)DataGridTableStyle.DataGrid);

            // The row is remembered here so the change notification raised from the drop-down
            // reports the row being edited.
            _rowNum = rowNum;
            if (ComboBox.Visible == true)
            {
                ComboBox.Focus();
                // The handler is detached while the caret is moved so that repositioning inside
                // the editor does not raise a value-change notification to the grid.
                ComboBox.SelectedIndexChanged -= new EventHandler(this.ComboIndexChanged);
                ComboBox.Select(ComboBox.Text.Length, 0);
                ComboBox.SelectedIndexChanged += new EventHandler(this.ComboIndexChanged);
                // Restores the open state saved in ConcedeFocus when focus left during a pending
                // change, then clears it so it applies only once.
                ComboBox.DroppedDown = droppedDown;
                droppedDown = false;
            }
            else
            {
                object value = GetColumnValueAtRow(source, rowNum);
                // A null cell selects the first item. This assumes the list holds at least one
                // item when editing starts.
                if (value == DBNull.Value)
                {

                    this.ComboBox.Bounds = bounds;
                    if (!(ReadOnly || readOnly))
                        ComboBox.Visible = true;
                    // Selecting programmatically must not raise the grid's value-changing
                    // notification, so the handler is detached around the assignment.
                    ComboBox.SelectedIndexChanged -= new EventHandler(this.ComboIndexChanged);
                    ComboBox.SelectedIndex = 0;
                    ComboBox.SelectedIndexChanged += new EventHandler(this.ComboIndexChanged);
                }

                else
                {
                    ComboBox.Bounds = bounds;
                    if (!(ReadOnly || readOnly))
                        ComboBox.Visible = true;
                    ComboBox.SelectedIndexChanged -= new EventHandler(this.ComboIndexChanged);
                    // The cell value passed in is already the display text from
                    // GetColumnValueAtRow, so it is matched against the item texts here.
                    ComboBox.Text = value.ToString();
                    ComboBox.SelectedIndexChanged += new EventHandler(this.ComboIndexChanged);
                }

                // The flags are reset after the editor is loaded, so Commit writes back only what
                // the user changed afterwards, and F2 and typed keys find the edit not yet started.
                ComboBox.ValueChanged = false;
                ComboBox.EditStarted = false;
                // Focus moves into the editor only when the grid reports that the cell was
                // clicked, so keyboard navigation does not pull focus into every cell it passes.
                if (grid._cellClicked == true)
                    ComboBox.Focus();
            }
        }

        /// <summary>
        /// Called when the user aborts the editing in a cell and hide the combobox
        /// </summary>
        protected override void Abort(int rowNum)
        {
            ComboBox.Hide();
            this.ComboBox.EditStarted = false;
            this.ComboBox.EscapeFlag = false;
        }

        /// <summary>
        /// Called when the user commits the editing in a cell if the combobox is visible then the
        /// method will populate the bounded columns with the combobox value
        /// </summary>
        protected override bool Commit(CurrencyManager source, int rowNum)
        {
            if (ComboBox.Visible)
            {
                // Only a user change is written back, so opening and closing the editor leaves an
                // untouched cell as it was, including a null one.
                if (ComboBox.ValueChanged)
                {
                    SetColumnValueAtRow(source, rowNum, ComboBox.Text);
                }

                ComboBox.Hide();
                ComboBox.EditStarted = false;
                // After Escape, focus returns to the grid so that the hidden editor does not keep
                // keyboard input.
                if (ComboBox.EscapeFlag == true)
                {
                    ComboBox.EscapeFlag = false;
                    ComboBox.Parent.Focus();
                }
            }
            return true;
        }

        /// <summary>
        /// Called when the cell losts focus, and if the value is not changed then the combobox is hided, or else
        /// the combobox will not be hided
        /// </summary>
        protected override void ConcedeFocus()
        {
            // While a change is pending the editor stays visible, and any open drop-down is
            // remembered for the next Edit.
            if (ComboBox.ValueChanged==false)
                ComboBox.Hide();
            else if (ComboBox.ValueChanged==true)
                droppedDown |= ComboBox.DroppedDown;
            base.ConcedeFocus();
        }

      

        /// <summary>
        /// Returns the minimum height for the combobox in the cell
        /// </summary>
        protected override int GetMinimumHeight()
        {
            return ComboBox.Height;
        }

        /// <summary>
        /// Returns the preferred height for the combobox in the cell
        /// </summary>
        protected override int GetPreferredHeight(Graphics g, object value)
        {
            return ComboBox.Height;
        }

        /// <summary>
        /// Returns the preferred size for the combobox in the cell
        /// </summary>
        protected override Size GetPreferredSize(Graphics g, object value)
        {
            return ComboBox.Size;
        }


        /// <summary>
        /// Returns the value of the key according to the displayed value
        /// </summary>
        protected override object GetColumnValueAtRow(CurrencyManager source, int rowNum)
        {
            // A stored value that matches no item is shown as null, and therefore as NullText.
            // Values are compared with Equals, so the stored type must match the item value type,
            // for example an int with an int.
            object val = base.GetColumnValueAtRow(source, rowNum);
            if (val == null || val == DBNull.Value)
                return DBNull.Value;

            int count = ComboBox.Items.Count;

            int i;
            for (i = 0; i < count; i++)
            {
                if (val.Equals(ComboBox.Items[i].Value))
                {
                    break;
                }
            }
            if (i < count)
                return ComboBox.Items[i].Text;
            return DBNull.Value;
        }

        /// <summary>
        /// Sets the value of a key upon selection of an item in the combobox
        /// </summary>
        protected override void SetColumnValueAtRow(CurrencyManager source, int rowNum, object value)
        {
            
            object val = value;
            // The display text is mapped back to its value by exact text match. Text that matches
            // no item is stored as null. If two items share the same text, the first one wins.
            int index = ComboBox.FindStringExact(val.ToString());
            if (index != -1)
                val = ComboBox.Items[index].Value.ToString();
            else
                val = DBNull.Value;
            base.SetColumnValueAtRow(source, rowNum, val);
        }

        /// <summary>
        /// Gets or sets the null text of the combobox in the cell
        /// </summary>
        public string NullDisplayText
        {
            get { return ComboBox.NullDisplayText; }
            set { ComboBox.NullDisplayText = value; }
        }

    
    }


    /// <summary>
    /// Date editor shared by all cells of a DataGridDateTimePickerColumn. It tracks the Escape key,
    /// whether editing has started and whether the value changed, and the column reads these flags.
    /// </summary>
    internal class DataGridDateTimePicker : DateTimePicker
    {

        protected  DataGridDateTimePickerColumn column;

        private const int WM_KEYUP = 0x101;
        private const int VK_TAB = 9;

        /// <summary>
        /// Determines if the escape key is pressed
        /// </summary>
        internal bool EscapeFlag = false;

        /// <summary>
        /// Determines if the editing mode is started
        /// </summary>
        internal bool EditStarted = false;

        /// <summary>
        /// Determines if the value is changed
        /// </summary>
        internal bool ValueChanged = false;


        /// <summary>
        /// DataGridDateTimePicker Constructor
        /// </summary>
        public DataGridDateTimePicker(DataGridDateTimePickerColumn column)
            : base()
        {
            this.column = column;

            base.Visible = false;
            base.PromptProvider.MandatorySign = false;
            base.FocusStyle = FENLEREN.Infra.UI.ControlFocusStyle.Type_1;
            this.TextChanged += new EventHandler(txtDate_TextChanged);
        }

        /// <summary>
        /// Called when the content in the textbox inside the datetimepicker is changed and
        /// determines that the value is changed
        /// </summary>
        private void txtDate_TextChanged(object sender, EventArgs e)
        {
            // Text set while the editor is hidden, during Edit, is not counted as a user change.
            if (this.Visible)
            {
                ValueChanged = true;
                ((IDataGridColumnStyleEditingNotificationService)column).ColumnStartedEditing(this);
            }
        }

        /// <summary>
        /// Overrided method by inheritance
        /// </summary>
        protected override void txtDate_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Called when the reference of the datetimepicker is clicked and 
        /// determines that the editing mode is started
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            EditStarted = true;
            base.OnClick(e);
        }

        /// <summary>
        /// Overided method from inheritance of the ProcessKeyPreview
        /// which determines the behaviour of the Tab key
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            if (m.Msg == WM_KEYUP)
            {
                // Tab key-up is swallowed so that the grid handles Tab navigation without the
                // editor acting on the release too.
                if ((int)m.WParam == VK_TAB)
                    return true;
            }
            return base.ProcessKeyPreview(ref m);
        }

        /// <summary>
        /// Overrided method from inheritance of the ProcessKeyMessage 
        /// which determines the behaviour of some keys like the escape key
        /// </summary>
        protected override bool ProcessKeyMessage(ref Message m)
        {
            Keys keyCode = (Keys)(int)m.WParam;
            switch (keyCode)
            {

                case Keys.Escape:
                    // Escape is only recorded here. Commit and Abort read and clear the flag.
                    EscapeFlag = true;
                    return true;
                default:
                    break;

            }
            return base.ProcessKeyMessage(ref m);
        }

        /// <summary>
        /// Overrided method from inheritance of the ProcessCmdKey 
        /// which determines the behaviour of some keys like the arrow keys and the F2 key
        /// </summary>
        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
                switch (keyData)  
                {
                    // F2 enters edit mode with the caret at the end of the text, in the usual grid
                    // style.
                    case Keys.F2:
                        this.EditStarted = true;
                        this.SelectionStart = this.Text.Length;
                        return true;
                     default:
                        break;
                }
             Keys keyCode = keyData & ~Keys.Modifiers;
             switch (keyCode)
             {

                // Once editing has started, the arrow keys, Home and End move the caret within the
                // text instead of moving between cells. PageUp and PageDown are swallowed. Before
                // editing starts, all of these keys go to the grid.
                case Keys.Left:
                    if (this.EditStarted == true && this.SelectionStart > 0)
                    {
                        this.SelectionStart--;
                        return true;
                    }
                     break;
                 case Keys.Right:
                     if (this.EditStarted == true && this.SelectionStart < this.Value.Length)
                     {
                         this.SelectionStart++;
                         return true;
                     }
                     break;
                 case Keys.PageDown:
                     if (this.EditStarted == true)
                         return true;
                     else break;
                 case Keys.PageUp:
                     if (this.EditStarted == true)
                         return true;
                     else break;
                 case Keys.Home:
                     if (this.EditStarted == true)
                     {
                         this.SelectionStart = 0;
                         return true;
                     }
                     break;
                 case Keys.End:
                     if (this.EditStarted == true)
                     {
                         this.SelectionStart = this.Value.Length;
                         return true;
                     }
                     break;
                 default:
                     break;
             }
             return base.ProcessCmdKey(ref m, keyData);
        }
    }



    /// <summary>
    /// Grid column that edits a date string through one shared DataGridDateTimePicker, storing an
    /// empty value as null.
    /// </summary>
    public class DataGridDateTimePickerColumn : DataGridColumnStyle
    {
        internal DataGridDateTimePicker DateTimePick;
        int yMargin = 1;

        /// <summary>
        /// Handler notified about a value change in a cell
        /// </summary>
        private BeforeColumnValueChanged _valueChanging;
        private int _rowNum;
        private bool baseTable=true;

       

        /// <summary>
        /// Constructor for a DataGridDateTimePickerColumn class.
        /// </summary>
        public DataGridDateTimePickerColumn()
            : base()
        {
            DateTimePick = new DataGridDateTimePicker(this);
            DateTimePick.Visible = false;
            Alignment = HorizontalAlignment.Right;
            NullText = "";
            DateTimePick.TextChanged += new EventHandler(DateTimePickerTextChanged);
        }


        /// <summary>
        /// Called when the text of the datetimepicker in the cell changes; marks the value as changed
        /// and fires the column value changing event of the datagrid
        /// </summary>
        private void DateTimePickerTextChanged(object sender, EventArgs e)
        {
            DataGrid grid = (DataGrid)DataGridTableStyle.DataGrid;
            _valueChanging = grid.ColumnValChanging;
            ChangeEventArgs ev = new ChangeEventArgs();
            ev.ColName = MappingName;
            ev.RowNo = _rowNum;
            ev.Value = DateTimePick.Value;
            DateTimePick.ValueChanged = true;
             _valueChanging(this,ev);
        }


        public bool Required
        {
            get
            {
                return DateTimePick.Required;
            }
            set
            {
                if (value == DateTimePick.Required) return;
                DateTimePick.Required = value;
                if (value)
                    HeaderText = HeaderText + "*";
                else
                    if (HeaderText.EndsWith("*"))
                        HeaderText = HeaderText.Substring(0, HeaderText.Length - 1);
            }
        }

        /// <summary>
        /// Gets or sets the default value of the DateTimePicker column
        /// </summary>
        public string DefaultValue
        {
            get
            {
                return DateTimePick.DefaultValue;

            }

            set
            {
                DateTimePick.DefaultValue = value;
            }
        }

        /// <summary>
        /// Gets or sets if the datetimepicker column is directly assigned to a physical column in the mapping table
        /// </summary>
        public bool BaseTable
        {
            get
            {
                return this.baseTable;
            }
            set
            {
                baseTable = value;
            }
        }





        /// <summary>
        /// Overrided inherited method to associate the datetimepicker column to its place in the datagrid
        /// </summary>
        protected override void SetDataGridInColumn(System.Windows.Forms.DataGrid grid)
        {
            // The base implementation is not called here, unlike in the combo column.
            if (DateTimePick.Parent != grid)
            {
                if (DateTimePick.Parent != null)
                    DateTimePick.Parent.Controls.Remove(this.DateTimePick);
                if (grid != null)
                    grid.Controls.Add(this.DateTimePick);
            }
        }



        /// <summary>
        /// Makes the preliminary operations before editing which are setting the neccessary properties 
        /// of the cell's datetimepicker
        /// </summary>
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            DataGrid grid;
            grid = ((DataGrid)DataGridTableStyle.DataGrid);

            _rowNum = rowNum;
            if (DateTimePick.Visible == true)
            {
                DateTimePick.Focus();
            }
            else
            {
                object value = GetColumnValueAtRow(source, rowNum);
                // The handler is detached while the editor is loaded, so loading a cell does not
                // notify the grid or mark a change.
                DateTimePick.TextChanged -= new EventHandler(this.DateTimePickerTextChanged);
                if (value == null || value == DBNull.Value)
                {

                    this.DateTimePick.Bounds = bounds;
                    // For a read-only column the editor is moved but neither shown nor filled, so
                    // it keeps its previous text.
                    if (!(ReadOnly || readOnly))
                    {
                        DateTimePick.Visible = true;
                        DateTimePick.Value = "";

                    }
                }

                else
                {
                    DateTimePick.Bounds = bounds;
                    if (!(ReadOnly || readOnly))
                    {
                        DateTimePick.Visible = true;
                        DateTimePick.Value = value.ToString();
                    }


                }
                DateTimePick.TextChanged += new EventHandler(this.DateTimePickerTextChanged);
                if (grid._cellClicked)
                    DateTimePick.Focus();
                // Cleared after loading only, so a repeat Edit of the shown editor keeps a pending
                // change.
                DateTimePick.ValueChanged = false;
            }
        }

    



        /// <summary>
        /// Called when concedes focus in a specific cell and automatically hide the datetimepicker if
        /// the value is not changed
        /// </summary>
        protected override void ConcedeFocus()
        {

            // Unlike the combo column, the base ConcedeFocus is not called here and no drop-down
            // state is kept.
            if (!DateTimePick.ValueChanged)
                DateTimePick.Hide();

        }

        /// <summary>
        /// Called when Abort() method fired in the inherited method and cancel the editing by hiding the datetimepicker in the cell
        /// </summary>
        protected override void Abort(int rowNum)
        {
            DateTimePick.Hide();
            DateTimePick.EditStarted = false;
            DateTimePick.EscapeFlag = false;
        }

        /// <summary>
        /// Commits the edited value in the cell and hides the control; if the value was changed it is
        /// written to the datagridcolumn, an empty value being stored as null
        /// </summary>
        protected override bool Commit(CurrencyManager source, int rowNum)
        {

            if (DateTimePick.Visible == true)
            {
                DateTimePick.Hide();
                if (DateTimePick.ValueChanged)
                {
                    // An empty editor is stored as null rather than as an empty string.
                    if (DateTimePick.Value == "")
                        SetColumnValueAtRow(source, rowNum, DBNull.Value);
                    else
                        SetColumnValueAtRow(source, rowNum, DateTimePick.Value);
                }
                DateTimePick.EditStarted = false;
                if (DateTimePick.EscapeFlag == true)
                {
                    DateTimePick.EscapeFlag = false;
                    DateTimePick.Parent.Focus();
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the minimum height fot the datetimepicker in a cell
        /// </summary>
        protected override int GetMinimumHeight()
        {
            return DateTimePick.Height;
        }
        /// <summary>
        /// Returns the preferred height fot the datetimepicker in a cell
        /// </summary>
        protected override int GetPreferredHeight(Graphics g, object value)
        {
            return DateTimePick.Height;
        }

        /// <summary>
        /// Returns the preferred size fot the datetimepicker in a cell
        /// </summary>
        protected override Size GetPreferredSize(Graphics g, object value)
        {
            return DateTimePick.Size;
        }

     


        /// <summary>
        /// Overrided inherited method
        /// </summary>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }
        /// <summary>
        /// Overrided inherited method
        /// </summary>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            object value = GetColumnValueAtRow(source, rowNum);

            string strText;
            if (value == null || value == DBNull.Value)
                strText = NullText;
            else
                strText = value.ToString();

            Brush BackBrush = new SolidBrush(DataGridTableStyle.BackColor);
            Brush ForeBrush = new SolidBrush(DataGridTableStyle.ForeColor);

            g.FillRectangle(BackBrush, bounds);

            g.DrawString(strText, DataGridTableStyle.DataGrid.Font, ForeBrush, bounds);
            BackBrush.Dispose(); ForeBrush.Dispose();
        }

        /// <summary>
        /// Makes the preparation for painting the string in a specific cell
        /// </summary>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush BackBrush, Brush ForeBrush, bool AlignToRight)
        {
            object value = GetColumnValueAtRow(source, rowNum);

            string strText;
            if (value == null || value == DBNull.Value)
                strText = NullText;
            else
                strText = value.ToString();

            PaintText(g, bounds, strText, BackBrush, ForeBrush, AlignToRight);
        }

        /// <summary>
        /// Makes the textual preparation of the cell in the datagrid 
        /// </summary>
        private void PaintText(Graphics g,
            Rectangle TextBounds,
            string Text, Brush BackBrush, Brush ForeBrush, bool AlignToRight)
        {
            Rectangle r = TextBounds;
            StringFormat format = new StringFormat();

            format.SetDigitSubstitution(3073, StringDigitSubstitute.National);
            if (AlignToRight)
            {
                format.FormatFlags = StringFormatFlags.DirectionRightToLeft;
            }
            else
            {
                switch (Alignment)
                {
                    case HorizontalAlignment.Left:
                        format.Alignment = StringAlignment.Near;
                        break;

                    case HorizontalAlignment.Right:
                        format.Alignment = StringAlignment.Far;
                        break;

                    case HorizontalAlignment.Center:
                        format.Alignment = StringAlignment.Center;
                        break;
                }

            }

            g.FillRectangle(BackBrush, r);

            r.Offset(0, yMargin);
            r.Height -= yMargin;
            g.DrawString(Text,
                         DataGridTableStyle.DataGrid.Font,
                         ForeBrush,
                         r,
                         format);

            format.Dispose();
        }



    }
}
