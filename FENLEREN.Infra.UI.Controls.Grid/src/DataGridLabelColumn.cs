using System;
using System.Windows.Forms;
using System.Drawing;

namespace FENLEREN.Infra.UI.Controls.Grid
{
    /// <summary>
    /// Read-only text column. Edit and Abort do nothing, and Commit always succeeds.
    /// </summary>
    public class DataGridLabelColumn : DataGridColumnStyle
    {
        private int _cellWidth;

        private int _cellHeight;

        int yMargin = 1;

        bool _readOnly = true;

        bool _required = false;

        private bool _hidden = false;

        private bool baseTable = true;

        private string defaultValue = "";
       

        /// <summary>
        /// Constructor of DataGridLabelColumn
        /// </summary>
        public DataGridLabelColumn()
        {
            // Default cell size in pixels, used for row height and preferred size.
            this._cellWidth = 60;
            this._cellHeight = 20;

            Alignment = HorizontalAlignment.Right;
            NullText = "";
        }


        /// <summary>
        /// Gets or sets a boolean to indicate if the column holdes hidden data or 
        /// should be shown
        /// </summary>
        public bool Hidden
        {
            get 
            {
                return this._hidden;
            }
            set 
            {
                this._hidden = value;

                // Hiding sets the width to 0. Clearing Hidden does not restore the width;
                // CellWidth holds the intended size.
                if (value)
                    this.Width = 0;
            }
        }

        /// <summary>
        /// Gets or sets the a boolean to indicate if the column is physically mapped to 
        /// a database column
        /// </summary>
        public bool BaseTable
        {
            get
            {
                return this.baseTable;
            }
            set
            {
                this.baseTable = value;
            }
        }
        /// <summary>
        /// Gets or sets the default value of the column
        /// </summary>
        public string DefaultValue
        {
            get
            {
                return this.defaultValue;
            }
            set
            {
                this.defaultValue = value;
            }
        }
        /// <summary>
        /// Indecates wheater it is required that the value of this column should be specidfied or not
        /// </summary>
        public bool Required
        {
            // This has no setter, so it is always false.
            get
            {
                return this._required;
            }

          
        }

        /// <summary>
        /// Indicates to the system that this column is always ReadOnly
        /// </summary>
        public override bool ReadOnly
        {
            get
            {
                return this._readOnly;
            }
            // Any assignment forces the value to true, so the column can never be made editable.
            set
            {
                this._readOnly = true;
            }
        }
        /// <summary>
        /// Gets or sets the width of the column no matter wheater it is hidden or visible
        /// </summary>
        public int CellWidth
        {
            get
            {
                return this._cellWidth;
            }
            set
            {
                this._cellWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the column no matter wheater it is hidden or visible
        /// </summary>
        public int CellHeight
        {
            get
            {
                return this._cellHeight;
            }
            set
            {
                this._cellHeight = value;
            }
        }
        /// <summary>
        /// Overrided method that will not do anything
        /// </summary>
        protected override void Abort(int rowNum)
        {

        }
        /// <summary>
        /// Overrided method that will not do anything
        /// </summary>
        protected override void Edit(CurrencyManager Source,
            int Rownum,
            Rectangle Bounds,
            bool ReadOnly,
            string InstantText,
            bool CellIsVisible)
        {
        }

        /// <summary>
        /// Overrided method that will always return true
        /// </summary>
        protected override bool Commit(CurrencyManager dataSource,
            int rowNum)
        {
            return true;
        }

        /// <summary>
        /// Overrided method that will always return the default cell height of the column
        /// label
        /// </summary>
        protected override int GetMinimumHeight()
        {
            return CellHeight;
        }

        /// <summary>
        /// Overrided method that will always return the default cell height of the column
        /// label
        /// </summary>
        protected override int GetPreferredHeight(Graphics g, object value)
        {
            return CellHeight;
        }

       
        /// <summary>
        /// Returns the preffered size given the default size and the passed value
        /// </summary>
        protected override Size GetPreferredSize(Graphics g, object value)
        {
            return new Size(CellWidth, CellHeight);
        }



        /// <summary>
        /// Overrided method that will paint the cell with the label value (row no)
        /// </summary>
        protected override void Paint(Graphics g,
            Rectangle Bounds,
            CurrencyManager Source,
            int RowNum)
        {
            Paint(g, Bounds, Source, RowNum, false);

        }

        /// <summary>
        /// Overrided method that will paint the cell with the label value (row no)
        /// </summary>
        protected override void Paint(Graphics g,
            Rectangle Bounds,
            CurrencyManager Source,
            int RowNum,
            bool AlignToRight)
        {
          
            object value = GetColumnValueAtRow(Source, RowNum);

            string strText;
            if (value == null || value == DBNull.Value)
                strText = NullText;
            else
                strText = value.ToString();

            Brush BackBrush = new SolidBrush(DataGridTableStyle.BackColor);
            Brush ForeBrush = new SolidBrush(DataGridTableStyle.ForeColor);

            g.FillRectangle(BackBrush, Bounds);

            g.DrawString(strText, DataGridTableStyle.DataGrid.Font, ForeBrush, Bounds);
            BackBrush.Dispose(); ForeBrush.Dispose();


            

        }

       

        /// <summary>
        /// Overrided method that will paint the cell with the label value (row no)
        /// </summary>
        protected override void Paint(Graphics g,
            Rectangle Bounds,
            CurrencyManager Source,
            int RowNum,
            Brush BackBrush,
            Brush ForeBrush,
            bool AlignToRight)
        {
            object value = GetColumnValueAtRow(Source, RowNum);

            string strText;
            if (value == null || value == DBNull.Value)
                strText = NullText;
            else
                strText = value.ToString();

            // Right alignment from the grid is ignored, and text always follows the column's
            // Alignment.
            PaintText(g, Bounds, strText, BackBrush, ForeBrush, false);
        }




        /// <summary>
        /// The method that will paint the cell with the label value (row no)
        /// </summary>
        private void PaintText(Graphics g,
            Rectangle TextBounds,
            string Text, Brush BackBrush, Brush ForeBrush, bool AlignToRight)
        {
            Rectangle r = TextBounds;
            StringFormat format = new StringFormat();

            // Digits use national shapes for the given language identifier, whatever the thread
            // culture.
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

    }
}
