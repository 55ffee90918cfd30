/*
 * Paints each cell of a grid column as a raised button with one shared caption, taken from Text
 * rather than from the row's data. Cell size comes from CellWidth and CellHeight through the three
 * size overrides. Editing is disabled: Edit and Abort are empty, Commit reports success and
 * ReadOnly stays true. The five-argument Paint fills with the table style back color and draws the
 * caption over the whole cell with no string format. The seven-argument Paint fills with the
 * grid's back brush and calls PaintButton, which centers the caption vertically, aligns it by
 * Alignment and draws it inside the button face. Both draw the button inset two pixels from the
 * cell edge, and only when the cell has height.
 */
namespace FENLEREN.Infra.UI.Controls.Grid
{
	/// <summary>
	/// Grid column that draws a button in each cell.
	/// </summary>
    public class DataGridButtonColumn : System.Windows.Forms.DataGridColumnStyle
    {

        /// <summary>
        /// Caption shared by every row; the row's own value is never read.
        /// </summary>
        private string _text;
        private int _cellWidth = 60;
        private int _cellHeight = 20;
        /// <summary>
        /// Caption color used by both Paint paths in place of the table style fore color and the
        /// ForeBrush the grid passes in.
        /// </summary>
        private System.Drawing.Color _foreColor = System.Drawing.Color.Black;
        private bool _readOnly = true;
        private bool _required = false;

        /// <summary>
        /// Constructs a new ButtonColumn object with it's Text set
        /// </summary>
        /// <param name="ColName">Mapped column name</param>
        /// <param name="Text">Caption text</param>
        public DataGridButtonColumn(string ColName, string Text)
            : base()
        {
            // ColName ties the style to a data column by name, though the cells never show that
            // column's values.
            MappingName = ColName;
            NullText = "";
            this.Text = Text;
            // Center alignment is honored only by PaintButton; the five-argument Paint draws
            // without a string format.
            Alignment = System.Windows.Forms.HorizontalAlignment.Center;
        }

        public bool Required
        {
            get { return _required; }
        }

        public override bool ReadOnly
        {
            get { return _readOnly; }
            // Any assigned value is replaced by true, so the button cells can never enter edit
            // mode through this property.
            set { _readOnly = true; }
        }

        /// <summary>
        /// Color of the cell text.
        /// </summary>
        public System.Drawing.Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                // Stored before the repaint is requested so the next Paint reads the new color.
                _foreColor = value;
                // Invalidate the control to force a repaint.
                Invalidate();
            }
        }

        /// <summary>
        /// Text to be displayed in the cells.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                // Only stored; cells already drawn keep the old caption until the grid next
                // repaints them.
                _text = value;
            }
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
            // Reporting success with nothing written lets the grid leave the cell normally.
            return true;
        }

        /// <summary>
        /// Inherited. Returns the height of the button cells.
        /// </summary>
        protected override int GetMinimumHeight()
        {
            // Minimum and preferred heights are both CellHeight, so the row height does not follow
            // the caption.
            return CellHeight;
        }

        protected override int GetPreferredHeight(System.Drawing.Graphics g, object value)
        {
            return CellHeight;
        }

        /// <summary>
        /// Inherited. Returns the width and height of the button cells.
        /// </summary>
        protected override System.Drawing.Size GetPreferredSize(System.Drawing.Graphics g, object value)
        {
            // Preferred size comes only from the cell settings; the value argument is not used.
            return new System.Drawing.Size(CellWidth, CellHeight);
        }

        /// <summary>
        /// Inherited. Renders the button cell.
        /// </summary>
        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle Bounds, System.Windows.Forms.CurrencyManager Source, int RowNum)
        {
            Paint(g, Bounds, Source, RowNum, false);
        }

        /// <summary>
        /// Inherited. Renders the button cell using the table style's back color.
        /// </summary>
        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle Bounds, System.Windows.Forms.CurrencyManager Source, int RowNum, bool AlignToRight)
        {
            // Brushes are made per call; the fore brush uses ForeColor, not the table style fore
            // color.
            System.Drawing.Brush backBrush = new System.Drawing.SolidBrush(DataGridTableStyle.BackColor);
            System.Drawing.Brush foreBrush = new System.Drawing.SolidBrush(ForeColor);

            g.FillRectangle(backBrush, Bounds);
            // A cell with no height gets no button. Example: a 60x20 cell at (0,0) gets a 56x16
            // button at (2,2).
            if (Bounds.Height > 0)
                System.Windows.Forms.ControlPaint.DrawButton(g, Bounds.X + 2, Bounds.Y + 2, Bounds.Width - 4, Bounds.Height - 4, System.Windows.Forms.ButtonState.Normal);
            // The caption is drawn over the full cell with the default format, so here it starts
            // at the top-left and Alignment is not applied.
            g.DrawString(Text, this.DataGridTableStyle.DataGrid.Font, foreBrush, Bounds);
            backBrush.Dispose(); foreBrush.Dispose();
        }


        /// <summary>
        /// Inherited. Renders the button cell using the given back brush.
        /// </summary>
        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle Bounds, System.Windows.Forms.CurrencyManager Source, int RowNum, System.Drawing.Brush BackBrush, System.Drawing.Brush ForeBrush, bool AlignToRight)
        {
            g.FillRectangle(BackBrush, Bounds);
            // PaintButton fills the cell again with the same brush before drawing the button and
            // caption.
            PaintButton(g, Bounds, Text, BackBrush, AlignToRight);
        }

        private void PaintButton(System.Drawing.Graphics g, System.Drawing.Rectangle TextBounds, string Text, System.Drawing.Brush BackBrush, bool AlignToRight)
        {
            // Copy of the cell rectangle; it is shrunk below to the button face, while TextBounds
            // keeps the full cell for the fill and the button outline.
            System.Drawing.Rectangle bounds = TextBounds;
            System.Drawing.StringFormat format = new System.Drawing.StringFormat();
            format.SetDigitSubstitution(3073, System.Drawing.StringDigitSubstitute.National);
            // Every case centers the caption vertically; only the horizontal position follows
            // Alignment.
            switch (this.Alignment)
            {
                case System.Windows.Forms.HorizontalAlignment.Left:
                    format.Alignment = System.Drawing.StringAlignment.Near;
                    format.LineAlignment = System.Drawing.StringAlignment.Center;
                    break;
                case System.Windows.Forms.HorizontalAlignment.Right:
                    format.Alignment = System.Drawing.StringAlignment.Far;
                    format.LineAlignment = System.Drawing.StringAlignment.Center;
                    break;
                case System.Windows.Forms.HorizontalAlignment.Center:
                    format.Alignment = System.Drawing.StringAlignment.Center;
                    format.LineAlignment = System.Drawing.StringAlignment.Center;
                    break;
            }

            g.FillRectangle(BackBrush, TextBounds);
            // Shrinking by two on each side matches the button face drawn below. Example: a 60x20
            // cell at (10,40) gives text bounds 56x16 at (12,42).
            bounds.X += 2;
            bounds.Y += 2;
            bounds.Width -= 4;
            bounds.Height -= 4;
            // The caption color comes from ForeColor; this brush is released with the format at
            // the end.
            System.Drawing.Brush foreBrush = new System.Drawing.SolidBrush(ForeColor);
            if (TextBounds.Height > 0)
                System.Windows.Forms.ControlPaint.DrawButton(g, TextBounds.X + 2, TextBounds.Y + 2, TextBounds.Width - 4, TextBounds.Height - 4, System.Windows.Forms.ButtonState.Normal);
            // Draws this.Text, the column caption, with the alignment chosen above.
            g.DrawString(this.Text, this.DataGridTableStyle.DataGrid.Font, foreBrush, bounds, format);
            format.Dispose(); foreBrush.Dispose();
        }

    }
}
