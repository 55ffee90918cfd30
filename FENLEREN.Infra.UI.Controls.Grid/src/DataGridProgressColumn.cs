/*
 * Paints a DataGrid column as a horizontal bar whose filled width is proportional to the cell's
 * numeric value, treated as a percentage capped at 100. Each Paint overload fills the cell
 * background and reads the row value. It passes that value as a string to one of four private bar
 * painters, chosen by ProgressStyle, and then, if ProgressShowPercentage is set, draws the rounded
 * value with a "%" on top. Edit, Commit and Abort do nothing, so the column only displays values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FENLEREN.Infra.UI.Controls.Grid
{
	public class DataGridProgressColumn : DataGridColumnStyle
	{
		#region fields
		private Color						m_oProgressColor = Color.Wheat; //Wheat
		private Color						m_oProgressPercentageColor = Color.Black;
		private bool						m_bProgressShowPercentage  = true;
		/// <summary>
		/// The default look is the single flat fill, not the enum's first member, eInset.
		/// </summary>
		private EProgressDataGridStyle		m_oProgressStyle  = EProgressDataGridStyle.eFlat;
		#endregion fields

		#region properties

		/// <summary>
		/// The setter ignores the assigned value, so ReadOnly keeps the true from the _readOnly
		/// initializer whatever a caller assigns.
		/// </summary>
		public override bool ReadOnly 
		{
			get { return _readOnly; }
			set { _readOnly =true;}
		}

		public Color ProgressColor
		{
			get { return this.m_oProgressColor; }
			// Invalidate makes the column repaint, so the new color shows at once; the other
			// appearance setters do the same.
			set {this.m_oProgressColor = value; this.Invalidate();}
		}
				
		public Color ProgressPercentageColor
		{
			get { return this.m_oProgressPercentageColor; }
			set {this.m_oProgressPercentageColor = value; this.Invalidate();}
		}		

		public bool ProgressShowPercentage
		{
			get { return this.m_bProgressShowPercentage; }
			set {this.m_bProgressShowPercentage = value; this.Invalidate();}
		}

		public EProgressDataGridStyle ProgressStyle
		{
			get { return this.m_oProgressStyle; }
			set {this.m_oProgressStyle = value; this.Invalidate();}
		}
		/// <summary>
		/// Read only by GetPreferredSize; unlike the appearance properties, setting it does not
		/// repaint.
		/// </summary>
		public int CellWidth {
			get {
				return _cellWidth;
			}
			set {
				_cellWidth = value;
			}
		}

		/// <summary>
		/// Serves as both minimum and preferred height, so the column asks for the same row height
		/// whatever the value.
		/// </summary>
		public int CellHeight {
			get {
				return _cellHeight;
			}
			set {
				_cellHeight = value;
			}
		}
		#endregion properties


		int _cellWidth = 60;
		int _cellHeight = 20;
		bool _readOnly=true;
		/// <summary>
		/// Nothing shown here assigns _required, so Required reports false.
		/// </summary>
		bool _required=false;

		#region public constructors

		public DataGridProgressColumn():base()
		{
			this.NullText="";
		}
		#endregion public constructors

		#region Required Property Region

		public bool Required
		{
			get{ return _required;}
		}

		#endregion

		#region methods

		#region protected methods

		/// <summary>
		/// The column has no editor: Abort and Edit do nothing and Commit returns true, so leaving
		/// a cell succeeds without writing to the data source.
		/// </summary>
		protected override void Abort(int rowNum)
		{
		}

		protected override void Edit(CurrencyManager Source, int Rownum, Rectangle Bounds, bool ReadOnly, string InstantText, bool CellIsVisible)
		{
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			return true;
		}

		protected override int GetMinimumHeight()
		{
			return this.CellHeight;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return this.CellHeight;
		}
		
		protected override Size GetPreferredSize(Graphics g, object value)
		{
			return new Size(this.CellWidth, this.CellHeight);
		}

		protected override void Paint(Graphics g, Rectangle Bounds, CurrencyManager Source, int RowNum)
		{
			Rectangle oTextBounds = Bounds;
			string sColumValue;
            Brush oBrush=null;
			// Even rows take the grid's BackColor and odd rows its AlternatingBackColor; for
			// example, row 3 gives 3&1 == 1 and gets the alternating color.
			if (!((RowNum&1) == 1))
			oBrush = new SolidBrush(DataGridTableStyle.DataGrid.BackColor);				
			else
			   oBrush=new SolidBrush(DataGridTableStyle.DataGrid.AlternatingBackColor);				

			g.FillRectangle(oBrush,Bounds.X,Bounds.Y,Bounds.Width,Bounds.Height);
			// Disposed at once; the variable is reused for the label brush further down.
			oBrush.Dispose();
			object val = GetColumnValueAtRow(Source, RowNum);
			// A DBNull value leaves only the background and no bar. Any other value must convert
			// to a number, or Convert throws while painting; the label shows it rounded.
			if(val==System.DBNull.Value)
				return;
			sColumValue = val.ToString();
			// The four style checks are separate ifs, but the field holds one value, so at most
			// one painter runs; a value outside the four members draws no bar, though the label is
			// still drawn.
			if (this.m_oProgressStyle==EProgressDataGridStyle.eSolidBorder)
			{
				 PaintProgressCellSolidBorderStyle(Bounds,sColumValue,g);
			}
			if (this.m_oProgressStyle==EProgressDataGridStyle.eFlat)
			{				 
				PaintProgressCellFlatStyle(Bounds,sColumValue,g);
			}
			if (this.m_oProgressStyle==EProgressDataGridStyle.eInset)
			{
				PaintProgressCellInsetStyle(Bounds,sColumValue,g);
			}
			if (this.m_oProgressStyle==EProgressDataGridStyle.e3DSet)
			{
				PaintProgressCell3DsetStyle(Bounds,sColumValue,g);
			}
			if (this.m_bProgressShowPercentage)
			{
				oBrush = new SolidBrush(this.m_oProgressPercentageColor);
				// Insets the label 2 pixels from the left and right and 1 pixel from the top and
				// bottom of the cell.
				oTextBounds.X +=2;
				oTextBounds.Y +=1;
				oTextBounds.Width-=4;
				oTextBounds.Height -=2;
				// Convert.ToInt32 on a double rounds halves to even, so 42.5 shows as 42% and 43.5
				// as 44%; only the upper end is capped, so -5 shows as -5%.
				int i = Convert.ToInt32(Convert.ToDouble(sColumValue));
				if(i>100)
					i=100;
				g.DrawString(i.ToString() + "%", DataGridTableStyle.DataGrid.Font, oBrush, oTextBounds);
				oBrush.Dispose();
			}


		}//protected override void Paint

		/// <summary>
		/// Same steps as the four-argument overload; AlignToRight is not used.
		/// </summary>
		protected override void Paint(Graphics g, Rectangle Bounds, CurrencyManager Source, int RowNum, bool AlignToRight)
		{
			Rectangle oTextBounds = Bounds;			
			Brush oBrush=null;			
			if (!((RowNum&1) == 1))
			oBrush = new SolidBrush(DataGridTableStyle.DataGrid.BackColor);				
			else
			oBrush=new SolidBrush(DataGridTableStyle.DataGrid.AlternatingBackColor);				
			g.FillRectangle(oBrush,Bounds.X,Bounds.Y,Bounds.Width,Bounds.Height);
			oBrush.Dispose();
			string sColumValue;
			object val = GetColumnValueAtRow(Source, RowNum);
			if(val==System.DBNull.Value)
				return;
			sColumValue = val.ToString();
			if (this.m_oProgressStyle==EProgressDataGridStyle.eSolidBorder)
			{				
				PaintProgressCellSolidBorderStyle(Bounds,sColumValue,g);
			}
			if (this.m_oProgressStyle==EProgressDataGridStyle.eFlat)
			{				
				PaintProgressCellFlatStyle(Bounds,sColumValue,g);
			}
			if (this.m_oProgressStyle==EProgressDataGridStyle.eInset)
			{
				PaintProgressCellInsetStyle(Bounds,sColumValue,g);
			}
			if (this.m_oProgressStyle==EProgressDataGridStyle.e3DSet)
			{
				PaintProgressCell3DsetStyle(Bounds,sColumValue,g);
			}
			if (this.m_bProgressShowPercentage)
			{
				oBrush = new SolidBrush(this.m_oProgressPercentageColor);
				oTextBounds.X +=2;
				oTextBounds.Y +=1;
				oTextBounds.Width-=4;
				oTextBounds.Height -=2;
				int i = Convert.ToInt32(Convert.ToDouble(sColumValue));
				if(i>100)
					i=100;
				g.DrawString(i.ToString() + "%", DataGridTableStyle.DataGrid.Font, oBrush, oTextBounds);
				oBrush.Dispose();
			}
		}//protected override void Paint

		/// <summary>
		/// Unlike the other overloads, this one fills with the caller's BackBrush instead of
		/// choosing by row parity, and it leaves that brush undisposed for the caller; ForeBrush
		/// and AlignToRight are not used.
		/// </summary>
		protected override void Paint(Graphics g, Rectangle Bounds, CurrencyManager Source, int RowNum, Brush BackBrush, Brush ForeBrush, bool AlignToRight)
		{
			Rectangle oTextBounds = Bounds;
			Brush oBrush = null;			
			g.FillRectangle(BackBrush,Bounds.X,Bounds.Y,Bounds.Width,Bounds.Height);			
			string sColumValue;
			object val = GetColumnValueAtRow(Source, RowNum);
			if(val==System.DBNull.Value)
				return;
			sColumValue = val.ToString();
			if (this.m_oProgressStyle==EProgressDataGridStyle.eSolidBorder)
			{				 
				PaintProgressCellSolidBorderStyle(Bounds,sColumValue,g);
			}
			if (this.m_oProgressStyle==EProgressDataGridStyle.eFlat)
			{				
				PaintProgressCellFlatStyle(Bounds,sColumValue,g);
			}
			if (this.m_oProgressStyle==EProgressDataGridStyle.eInset)
			{				
				PaintProgressCellInsetStyle(Bounds,sColumValue,g);
			}
			if (this.m_oProgressStyle==EProgressDataGridStyle.e3DSet)
			{
				PaintProgressCell3DsetStyle(Bounds,sColumValue,g);
			}
			if (this.m_bProgressShowPercentage)
			{
				oBrush = new SolidBrush(this.m_oProgressPercentageColor);
				oTextBounds.X +=2;
				oTextBounds.Y +=1;
				oTextBounds.Width-=4;
				oTextBounds.Height -=2;
				int i = Convert.ToInt32(Convert.ToDouble(sColumValue));
				if(i>100)
					i=100;
				StringFormat oTextFormat = new StringFormat();
				// Asks GDI+ to render the label's digits in the national digit shapes of the
				// language code passed.
				oTextFormat.SetDigitSubstitution(3073,StringDigitSubstitute.National);
				g.DrawString(i.ToString() + "%", DataGridTableStyle.DataGrid.Font, oBrush, oTextBounds,oTextFormat);
				oBrush.Dispose();
				oTextFormat.Dispose();
			}
		}//Paint

		#endregion protected methods

		#region private methods

		/// <summary>
		/// Draws a black edge 1 pixel wide around the colored bar. For example, a 60-pixel cell at
		/// 50 scales to 30; the black fill is 28 wide at X+1 and the colored fill 26 wide at X+2.
		/// </summary>
		private void PaintProgressCellSolidBorderStyle(Rectangle rect,string sValue,Graphics oGraphics)
		{
			//adjacte the width of the rectangle to match the pct
			double dblPct = Convert.ToDouble(sValue);
			if( dblPct > (double)100 ) dblPct = (double)100;
			double newWidth = (float)rect.Width;
			newWidth = (newWidth/(double)100) * dblPct;
			// Casting to int truncates, so a 60-pixel cell at 33.3 gives 19.98 and a 19-pixel bar
			// before the insets.
			rect.Width = (int)newWidth;
			rect.Height -=2;
			rect.Width -=2;
			rect.Y +=1;
			rect.X +=1;
			oGraphics.FillRectangle(Brushes.Black,rect);
			rect.Height -=2;
			rect.Width -=2;
			rect.Y +=1;
			rect.X +=1;
			Brush oBackground = new SolidBrush( m_oProgressColor );
			oGraphics.FillRectangle(oBackground,rect);
			oBackground.Dispose();
		}//private void PaintProgressCellSolidBorderStyle()

		/// <summary>
		/// Fills one rectangle in the progress color, inset 1 pixel on each side: a 60-pixel cell
		/// at 75 scales to 45 and fills 43 pixels starting at X+1.
		/// </summary>
		private void PaintProgressCellFlatStyle(Rectangle rect,string sValue,Graphics oGraphics)
		{
			//adjacte the width of the rectangle to match the pct
			double dblPct = Convert.ToDouble(sValue);
			if( dblPct > (double)100 ) dblPct = (double)100;
			double newWidth = (float)rect.Width;
			newWidth = (newWidth/(double)100) * dblPct;
			rect.Width = (int)newWidth;
			rect.Height -=2;
			rect.Width -=2;
			rect.Y +=1;
			rect.X +=1;
			Brush oBackground = new SolidBrush(this.m_oProgressColor);
			oGraphics.FillRectangle(oBackground,rect);
			oBackground.Dispose();
		}//private void PaintProgressCellFlatStyle()

		
		/// <summary>
		/// Layers three fills from the same scaled rectangle: silver first, then black 1 pixel
		/// narrower and shorter at the same corner, then the progress color moved 1 pixel in and 1
		/// pixel smaller again. What stays visible is a black line on the top and left of the
		/// colored bar and a silver line on its right and bottom.
		/// </summary>
		private void PaintProgressCellInsetStyle(Rectangle rect,string sValue,Graphics oGraphics)
		{
			//adjacte the width of the rectangle to match the pct
			double dblPct = Convert.ToDouble(sValue);
			if( dblPct > (double)100 ) dblPct = (double)100;
			double newWidth = (float)rect.Width;
			newWidth = (newWidth/(double)100) * dblPct;
			rect.Width = (int)newWidth;
			rect.Height -=2;
			rect.Width -=2;
			rect.Y +=1;
			rect.X +=1;
			oGraphics.FillRectangle(Brushes.Silver,rect);
			rect.Height -=1;
			rect.Width -=1;
			oGraphics.FillRectangle(Brushes.Black,rect);
			Brush oBackground = new SolidBrush(this.m_oProgressColor);
			rect.Height -=1;
			rect.Width -=1;
			rect.Y +=1;
			rect.X +=1;
			oGraphics.FillRectangle(oBackground,rect);
			oBackground.Dispose();
		}//private void PaintProgressCellInsetStyle()

		/// <summary>
		/// Uses the same three layers as the inset style with black and silver swapped, so silver
		/// shows on the top and left and black on the right and bottom.
		/// </summary>
		private void PaintProgressCell3DsetStyle(Rectangle rect,string sValue,Graphics oGraphics)
		{
			//adjacte the width of the rectangle to match the pct
			double dblPct = Convert.ToDouble(sValue);
			if( dblPct > (double)100 ) dblPct = (double)100;
			double newWidth = (float)rect.Width;
			newWidth = (newWidth/(double)100) * dblPct;
			rect.Width = (int)newWidth;
			rect.Height -=2;
			rect.Width -=2;
			rect.Y +=1;
			rect.X +=1;
			oGraphics.FillRectangle(Brushes.Black,rect);
			rect.Height -=1;
			rect.Width -=1;
			oGraphics.FillRectangle(Brushes.Silver,rect);
			Brush oBackground = new SolidBrush(this.m_oProgressColor);
			rect.Height -=1;
			rect.Width -=1;
			rect.Y +=1;
			rect.X +=1;
			oGraphics.FillRectangle(oBackground,rect);
			oBackground.Dispose();
		}		
		#endregion private methods

		#endregion methods
	}//public class DataGridProgressColumn : DataGridColumnStyle
	
	/// <summary>
	/// The declared order gives eInset the value 0, so default(EProgressDataGridStyle) is eInset,
	/// while a new column starts at eFlat.
	/// </summary>
	public enum EProgressDataGridStyle
	{
		eInset,
		eSolidBorder,
		eFlat,
		e3DSet
	}
}//namespace FENLEREN.Infra.UI.Controls.Grid
