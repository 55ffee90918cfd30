/*
 * Draws a row number in a read-only grid column and writes that number into the bound table the
 * first time a row is painted. Each rich Paint overload casts the grid's DataSource to a DataTable
 * and reads the row through its DefaultView at the painted index. A DBNull cell gets RowNum + 1 as
 * a string, which is both drawn and stored, so later paints show the stored value. The
 * five-argument Paint draws with the table style colors and no string format. The seven-argument
 * one passes the grid's brushes to PaintText, which applies Alignment and a one-pixel top margin.
 * Edit, Commit and Abort do nothing, so the cell is never edited.
 */
using System;

namespace FENLEREN.Infra.UI.Controls.Grid
{
	/// <summary>
	/// Grid column that shows an automatic row number.
	/// </summary>
    public class DataGridAutoNumColumn : System.Windows.Forms.DataGridColumnStyle
    {

        /// <summary>
        /// Reassigned from the grid's DataSource at the start of both rich Paint overloads, so it
        /// matches the table the grid shows at paint time; the cast requires that source to be a
        /// DataTable.
        /// </summary>
        private System.Data.DataTable dtGrid;
        /// <summary>
        /// Together with _cellHeight this is the fixed cell size reported by GetMinimumHeight,
        /// GetPreferredHeight and GetPreferredSize; CellWidth and CellHeight change them.
        /// </summary>
        private int _cellWidth = 60;
        private int _cellHeight = 20;
        /// <summary>
        /// Pixels PaintText moves the text down from the cell top, taking the same amount off the
        /// height so the text box ends at the cell bottom.
        /// </summary>
        private int yMargin = 1;
        /// <summary>
        /// Starts true and stays true, because the ReadOnly setter ignores the value it is given.
        /// </summary>
        private bool _readOnly = true;
        /// <summary>
        /// Nothing in this class assigns this field, so Required returns false.
        /// </summary>
        private bool _required = false;

        /// <summary>
        /// Constructs a new DataGridAutoNumColumn object mapped to the "AutoNumCol" column.
        /// </summary>
        public DataGridAutoNumColumn()
            : base()
        {
            // The bound table must contain a column with this name, because Paint reads and writes
            // the row value by MappingName.
            MappingName = "AutoNumCol";
            NullText = "";
            // Right alignment only takes effect in the seven-argument Paint, where PaintText maps
            // it to StringAlignment.Far.
            Alignment = System.Windows.Forms.HorizontalAlignment.Right;
        }

        public bool Required
        {
            get { return _required; }
        }

        public override bool ReadOnly
        {
            get { return _readOnly; }
            // Any assigned value, false included, is replaced by true, so the column cannot be
            // made editable through this property.
            set { _readOnly = true; }
        }

        public int CellWidth
        {
            get { return _cellWidth; }
            set { _cellWidth = value; }
        }

        public int CellHeight
        {
            get { return _cellHeight; }
            set { _cellHeight = value; }
        }

        /// <summary>
        /// Inherited. Not used.
        /// </summary>
        protected override void Abort(int rowNum)
        {
        }

        /// <summary>
        /// Inherited. Not used.
        /// </summary>
        protected override void Edit(System.Windows.Forms.CurrencyManager Source, int Rownum, System.Drawing.Rectangle Bounds, bool ReadOnly, string InstantText, bool CellIsVisible)
        {
        }

        /// <summary>
        /// Inherited. Not used.
        /// </summary>
        protected override bool Commit(System.Windows.Forms.CurrencyManager dataSource, int rowNum)
        {
            // Reporting success with nothing written lets the grid leave the cell, since this
            // column has no editor.
            return true;
        }

        /// <summary>
        /// Inherited. Returns the height of the cells.
        /// </summary>
        protected override int GetMinimumHeight()
        {
            // Minimum and preferred heights are both CellHeight, so the row height does not depend
            // on the cell value.
            return _cellHeight;
        }

        protected override int GetPreferredHeight(System.Drawing.Graphics g, object value)
        {
            return _cellHeight;
        }

        /// <summary>
        /// Inherited. Returns the width and height of the cells.
        /// </summary>
        protected override System.Drawing.Size GetPreferredSize(System.Drawing.Graphics g, object value)
        {
            return new System.Drawing.Size(_cellWidth, _cellHeight);
        }

        /// <summary>
        /// Inherited. Renders the row number of the cell.
        /// </summary>
        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle Bounds, System.Windows.Forms.CurrencyManager Source, int RowNum)
        {
            // Delegates with left-to-right layout to the overload that reads and writes the
            // number.
            Paint(g, Bounds, Source, RowNum, false);
        }

        /// <summary>
        /// Inherited. Renders the row number of the cell, storing it when the cell is empty.
        /// </summary>
        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle Bounds, System.Windows.Forms.CurrencyManager Source, int RowNum, bool AlignToRight)
        {
            // Read on every paint rather than kept from construction, so a data source set or
            // replaced later is picked up.
            dtGrid = (System.Data.DataTable)this.DataGridTableStyle.DataGrid.DataSource;

            System.Drawing.Brush backBrush = new System.Drawing.SolidBrush(DataGridTableStyle.BackColor);
            System.Drawing.Brush foreBrush = new System.Drawing.SolidBrush(DataGridTableStyle.ForeColor);

            g.FillRectangle(backBrush, Bounds);

            // RowNum indexes DefaultView, so it is the position in the sorted or filtered view,
            // not in the table's Rows. Example: view row 0 with an empty cell draws and stores
            // "1"; view row 4 gets "5".
            if (dtGrid.DefaultView[RowNum][MappingName] == System.DBNull.Value)
            {
                g.DrawString((RowNum + 1).ToString(), this.DataGridTableStyle.DataGrid.Font, foreBrush, Bounds);
                // Writing the number back fixes it: after a re-sort the row keeps the number it
                // got when first painted instead of its new position.
                dtGrid.DefaultView[RowNum][MappingName] = (RowNum + 1).ToString();
            }
            else
                g.DrawString(dtGrid.DefaultView[RowNum][MappingName].ToString(), this.DataGridTableStyle.DataGrid.Font, foreBrush, Bounds);
            // Both brushes are created per call from the table style colors and released here.
            backBrush.Dispose(); foreBrush.Dispose();
        }


        /// <summary>
        /// Inherited. Renders the row number of the cell using the given brushes.
        /// </summary>
        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle Bounds, System.Windows.Forms.CurrencyManager Source, int RowNum, System.Drawing.Brush BackBrush, System.Drawing.Brush ForeBrush, bool AlignToRight)
        {
            // Same empty-cell rule as the other overload, but drawing goes through PaintText with
            // the brushes the grid supplies, and PaintText fills the background itself.
            dtGrid = (System.Data.DataTable)this.DataGridTableStyle.DataGrid.DataSource;
            if (dtGrid.DefaultView[RowNum][MappingName] == System.DBNull.Value)
            {
                PaintText(g, Bounds, (RowNum + 1).ToString(), BackBrush, ForeBrush, AlignToRight);
                dtGrid.DefaultView[RowNum][MappingName] = (RowNum + 1).ToString();
            }
            else
                PaintText(g, Bounds, dtGrid.DefaultView[RowNum][MappingName].ToString(), BackBrush, ForeBrush, AlignToRight);

        }

        private void PaintText(System.Drawing.Graphics g, System.Drawing.Rectangle TextBounds, string Text, System.Drawing.Brush BackBrush, System.Drawing.Brush ForeBrush, bool AlignToRight)
        {
            System.Drawing.Rectangle bounds = TextBounds;
            System.Drawing.StringFormat format = new System.Drawing.StringFormat();
            format.SetDigitSubstitution(3073, System.Drawing.StringDigitSubstitute.National);
           
            // Right-to-left layout replaces the Alignment switch, so in that case the format keeps
            // its default Alignment.
            if (AlignToRight)
            {
                format.FormatFlags = System.Drawing.StringFormatFlags.DirectionRightToLeft;
            }
            else
            {
                
                switch (this.Alignment)
                {
                    case System.Windows.Forms.HorizontalAlignment.Left:
                        format.Alignment  = System.Drawing.StringAlignment.Near;
                        break;
                    case System.Windows.Forms.HorizontalAlignment.Right:
                        format.Alignment = System.Drawing.StringAlignment.Far;
                        break;
                    case System.Windows.Forms.HorizontalAlignment.Center:
                        format.Alignment = System.Drawing.StringAlignment.Center;
                        break;
                }
            }

            // The whole cell is filled before the bounds are shrunk, so the one-pixel margin strip
            // also gets the back color.
            g.FillRectangle(BackBrush, bounds);
            // The text is drawn below the vertical margin.
            bounds.Offset(0, yMargin);
            bounds.Height -= yMargin;
            g.DrawString(Text, this.DataGridTableStyle.DataGrid.Font, ForeBrush, bounds, format);

            format.Dispose();
        }

    }
}
