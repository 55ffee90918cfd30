/*
 * Edits a grid column of "1"/"0" values with one hidden checkbox control that is moved over the
 * current cell. SetDataGridInColumn parents the checkbox to the grid. Edit records the row, loads
 * its value into the checkbox without raising the change handler, and shows it unless the cell is
 * read-only. A user toggle sets ValueChanged, tells the grid editing began, and through
 * CheckBoxChanged calls the grid's ColumnValChanging delegate with the column name, row and new
 * value. Commit writes "1" or "0" back only when the checkbox is visible and ValueChanged is set,
 * then hides it; ConcedeFocus keeps a changed checkbox visible so that write still happens. Paint
 * draws a flat 14-pixel box, checked only for "1".
 */
using System;
using System.Collections.Generic;

namespace FENLEREN.Infra.UI.Controls.Grid
{
    internal class DataGridCheckBox : FENLEREN.Infra.UI.Controls.CheckBox
    {        
        /// <summary>
        /// Used with VK_TAB in WndProc to drop the key-up message of the Tab key.
        /// </summary>
        private const int WM_KEYUP = 0x101;
        private const int VK_TAB = (int)System.Windows.Forms.Keys.Tab;
        /// <summary>
        /// Owning column, notified through the grid editing service when the checked state changes
        /// while shown.
        /// </summary>
        protected FENLEREN.Infra.UI.Controls.Grid.DataGridCheckBoxColumn column;
        /// <summary>
        /// Cleared by Abort and Commit; when Commit finds it set, focus goes back to the grid that
        /// parents the checkbox.
        /// </summary>
        public bool EscapeFlag = false;
        public bool EditStarted = false;
        /// <summary>
        /// Set by OnCheckedChanged and read by Commit and ConcedeFocus to decide whether the row is
        /// written and whether the box stays shown; a fresh Edit clears it.
        /// </summary>
        public bool ValueChanged = false;
          

        public DataGridCheckBox(DataGridCheckBoxColumn column)
        {
            
            this.column = column;
            FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // Starts hidden; the column shows it only over the cell being edited.
            Visible = false;
                       
        }


        protected override void OnClick(EventArgs e)
        {
            // A mouse click counts as the start of editing.
            EditStarted = true;
            base.OnClick(e);
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            
            
            // Only changes made while the editor is shown count; a change while hidden neither
            // marks the value nor notifies the grid.
            if (Visible)
            {
                // The ColumnStartedEditing call that follows lets the grid treat the cell as being
                // edited.
                this.ValueChanged = true;
                ((System.Windows.Forms.IDataGridColumnStyleEditingNotificationService)this.column).ColumnStartedEditing(this);
                
            }
            base.OnCheckedChanged(e);
        }



        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message m, System.Windows.Forms.Keys keyData)
        {
             // F2 marks editing as started and is consumed, so the grid does not act on it.
             switch (keyData)
            {
                case System.Windows.Forms.Keys.F2:
                    EditStarted = true;
                    return true;

            }
            return base.ProcessCmdKey(ref m, keyData);
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {

            // A Tab key-up never reaches the base handler; every other message does.
            if (m.Msg == WM_KEYUP)
            {
                if ((int)m.WParam == VK_TAB)
                    return;
            }

            base.WndProc(ref m);

        }
    }

	/// <summary>
	/// Grid column that edits "1"/"0" values with a checkbox.
	/// </summary>
    public class DataGridCheckBoxColumn : System.Windows.Forms.DataGridColumnStyle
    {
        /// <summary>
        /// Refreshed from the grid on each change rather than held across calls.
        /// </summary>
        private BeforeColumnValueChanged _valueChanging;
        /// <summary>
        /// Row of the latest Edit, reported in the change event; it is only as current as that
        /// Edit.
        /// </summary>
        private int _rowNum;
        /// <summary>
        /// The single editor shared by every row of this column.
        /// </summary>
        internal DataGridCheckBox Checkbox;
        /// <summary>
        /// Side of the painted box in pixels, also used to center it in the cell.
        /// </summary>
        private int CheckWidth = 14;
        private bool _required = false;
        private bool baseTable = true;

        public DataGridCheckBoxColumn()
            : base()
        {
            Checkbox = new DataGridCheckBox(this);
            Checkbox.Visible = false;
           
            NullText = "";
            // Subscribed once here; Edit detaches and reattaches it around loading a value, which
            // works because delegates to the same method on the same object compare equal.
            Checkbox.CheckedChanged += new EventHandler(CheckBoxChanged);
        
        
        }
		public bool BaseTable
		{
			get{return baseTable;}
			set{baseTable=value;}
		}

        public string DefaultValue
        { 
            get 
            {
                // Maps the checkbox's boolean default to the column's "1"/"0" form.
                if (Checkbox.DefaultValue == true)
                    return "1";
                else
                    return "0";
            }
            set
            { 
                // Only the exact string "1" means true; null, "0" and any other text give false.
                if (value=="1")
                Checkbox.DefaultValue =true;
                else
                Checkbox.DefaultValue = false;
            }
        }


        private void CheckBoxChanged(object sender, EventArgs e)
        {
         
            // The cast requires the column to sit in this library's DataGrid, whose
            // ColumnValChanging delegate receives the change.
            DataGrid grid = (FENLEREN.Infra.UI.Controls.Grid.DataGrid)this.DataGridTableStyle.DataGrid;

            _valueChanging = grid.ColumnValChanging;

            ChangeEventArgs e1 = new ChangeEventArgs();
            e1.ColName = this.MappingName;
            e1.RowNo = _rowNum;
            // Example: ticking the box after Edit on row 3 of a column mapped to X sends ColName
            // X, RowNo 3 and Value "1".
            e1.Value = Checkbox.Checked ? "1" : "0"; 
            // Raised on every user toggle, before Commit writes anything to the data.
            _valueChanging(this, e1);

        }

        public bool Required
        {
            get { return _required; }
        }


        protected override void SetDataGridInColumn(System.Windows.Forms.DataGrid grid)
        {
            base.SetDataGridInColumn(grid);
            // The editor must be a child of the grid for its Bounds, which are in grid
            // coordinates, to cover the cell; it leaves any previous parent and stays unparented
            // when grid is null.
            if (this.Checkbox.Parent != grid)
            {
                if (this.Checkbox.Parent != null)
                    this.Checkbox.Parent.Controls.Remove(this.Checkbox);
                if (grid != null)
                    grid.Controls.Add(this.Checkbox);
            }
        }



        protected override void Edit(System.Windows.Forms.CurrencyManager source, int rowNum, System.Drawing.Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            DataGrid grid = (FENLEREN.Infra.UI.Controls.Grid.DataGrid)this.DataGridTableStyle.DataGrid;
            // Recorded first so any change raised afterwards reports this row.
            _rowNum = rowNum;
            // An editor already shown is only refocused, keeping its state and any pending change.
            if (this.Checkbox.Visible)
                this.Checkbox.Focus();

            else
            {
                object val = this.GetColumnValueAtRow(source, rowNum);

                // Null and DBNull load as unchecked.
                if ((val == null) || (val == System.DBNull.Value))
                {
                    this.Checkbox.Bounds = bounds;
                    // Shown only when neither the column nor this call is read-only; otherwise it
                    // stays hidden and Commit writes nothing.
                    if (!(ReadOnly || readOnly))
                        this.Checkbox.Visible = true;

                    // Detached so loading the stored value is not sent to ColumnValChanging as a
                    // user change.
                    this.Checkbox.CheckedChanged -= new EventHandler(CheckBoxChanged);
                    this.Checkbox.Checked = false;
                    this.Checkbox.CheckedChanged += new EventHandler(CheckBoxChanged);
                }
                else
                {
                    this.Checkbox.Bounds = bounds;

                    if (!(ReadOnly || readOnly))
                        this.Checkbox.Visible = true;

                    this.Checkbox.CheckedChanged -= new EventHandler(CheckBoxChanged);
                    // Compared as text, so only a value whose ToString is "1" checks the box.
                    if (val.ToString() == "1")
                        this.Checkbox.Checked = true;
                    else
                        this.Checkbox.Checked = false;

                    this.Checkbox.CheckedChanged += new EventHandler(CheckBoxChanged);
                }

                // The box takes focus here only when the grid's _cellClicked flag is set.
                if (grid._cellClicked)
                    this.Checkbox.Focus();

                // Reset last. Setting Checked above while the editor is visible runs
                // OnCheckedChanged, which sets this flag even though the user changed nothing. A
                // repeat Edit of the shown editor keeps a pending change.
                this.Checkbox.ValueChanged = false;
            }
        }

        protected override void Abort(int rowNum)
        {
            // Hides without writing, so the row keeps its stored value.
            this.Checkbox.Hide();
            this.Checkbox.EditStarted = false;
            this.Checkbox.EscapeFlag = false;
        }

        protected override bool Commit(System.Windows.Forms.CurrencyManager source, int rowNum)
        {
            // A hidden editor means no edit is open for this cell, so nothing is written.
            if (this.Checkbox.Visible)
            {
                if (this.Checkbox.ValueChanged == true)
                    if (this.Checkbox.Checked == true)
                        this.SetColumnValueAtRow(source, rowNum, "1");
                    else
                        this.SetColumnValueAtRow(source, rowNum, "0");

                // ValueChanged is left as it is; the next fresh Edit clears it.
                this.Checkbox.Hide();
                this.Checkbox.EditStarted = false;

                if (this.Checkbox.EscapeFlag == true) {
                    this.Checkbox.EscapeFlag = false;
                    this.Checkbox.Parent.Focus();
                }
            }
            // Always reports success, so the grid never keeps the cell open because of a failed
            // commit.
            return true;
        }

        protected override void ConcedeFocus() {
            // A changed box stays visible because Commit only writes while the editor is visible;
            // hiding it here would drop the change.
            if (this.Checkbox.ValueChanged == false)
                this.Checkbox.Hide();
        }

        protected override int GetMinimumHeight()
        {
            // Row height follows the checkbox control's height.
            return this.Checkbox.Height;
        }

        protected override int GetPreferredHeight(System.Drawing.Graphics g, object value)
        {
            return this.Checkbox.Height;
        }

        protected override System.Drawing.Size GetPreferredSize(System.Drawing.Graphics g, object value)
        {
            return this.Checkbox.Size;
        }

        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum, bool alignToRight)
        {
            // Paints a static image from the stored value; only the cell under edit shows the live
            // control.
            object val = this.GetColumnValueAtRow(source, rowNum);
            System.Drawing.Brush backBrush = new System.Drawing.SolidBrush(DataGridTableStyle.BackColor);
            g.FillRectangle(backBrush, bounds);
            backBrush.Dispose();
            System.Windows.Forms.ButtonState s = System.Windows.Forms.ButtonState.Normal;
            // DBNull and any value other than "1" draw an unchecked flat box.
            if (val == System.DBNull.Value)
                s = System.Windows.Forms.ButtonState.Flat;
            else if (val.ToString() == "1")
                s = System.Windows.Forms.ButtonState.Checked | System.Windows.Forms.ButtonState.Flat;
            else
                s = System.Windows.Forms.ButtonState.Flat;

            // Centered with integer division. Example: a 60x20 cell at (0,0) gives a 14-pixel box
            // at (23,3), from 0 + (30 - 7) and 0 + (10 - 7).
            if (bounds.Height > 0)
                System.Windows.Forms.ControlPaint.DrawCheckBox(g, bounds.X + ((bounds.Width / 2) - (this.CheckWidth / 2))
                , bounds.Y + ((bounds.Height / 2) - (this.CheckWidth / 2)), this.CheckWidth, this.CheckWidth, s);
        }

        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum, System.Drawing.Brush BackBrush, System.Drawing.Brush ForeBrush, bool AlignToRight)
        {
            object val = this.GetColumnValueAtRow(source, rowNum);
            // Same drawing as the other overload, but the background uses the brush the grid
            // passes in instead of the table style back color.
            g.FillRectangle(BackBrush, bounds);
            System.Windows.Forms.ButtonState s = System.Windows.Forms.ButtonState.Normal;
            if (val == System.DBNull.Value)
                s = System.Windows.Forms.ButtonState.Flat;
            else if (val.ToString() == "1")
                s = System.Windows.Forms.ButtonState.Checked | System.Windows.Forms.ButtonState.Flat;
            else
                s = System.Windows.Forms.ButtonState.Flat;

            if (bounds.Height > 0)
                System.Windows.Forms.ControlPaint.DrawCheckBox(g, bounds.X + ((bounds.Width / 2) - (this.CheckWidth / 2))
                , bounds.Y + ((bounds.Height / 2) - (this.CheckWidth / 2)), this.CheckWidth, this.CheckWidth, s);
        }
    }
}
