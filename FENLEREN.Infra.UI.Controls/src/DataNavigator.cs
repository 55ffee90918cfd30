/*
 * A record-navigation bar with first, previous, next and last buttons and a position box, driving
 * an IDataBindManager and optionally a chained IDataNavigator. Button clicks and Enter in the
 * position box call the binding manager's move methods. Each button move is wrapped in
 * BeforeButtonClick and AfterButtonClick events that can cancel it. ManageButtons reads the
 * manager's position, record count and EditMode to enable the buttons and refresh the position
 * text, then forwards to the chained navigator. UIType switches between a right-to-left Farsi
 * layout and a left-to-right English layout by swapping button images and mirroring child
 * positions, and Ctrl+F, Ctrl+P, Ctrl+N and Ctrl+L shortcuts are registered on Load.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using FENLEREN.Infra.Common.Utils;

namespace FENLEREN.Infra.UI.Controls
{
	[ToolboxBitmap(typeof(System.Windows.Forms.ToolBar))]
	public class DataNavigator : System.Windows.Forms.UserControl, IDataNavigator
	{
		/// <summary>
		/// Optional second navigator chained behind this one; it receives the same binding manager
		/// and every ManageButtons call.
		/// </summary>
		private IDataNavigator _extendedNavigator;
		/// <summary>
		/// Record source for all navigation; the click handlers and the position box skip it when
		/// null, but ManageButtons reads it directly, so it must be set before that is called.
		/// </summary>
		private IDataBindManager _bindingManager;
		private System.Windows.Forms.ImageList imlButtons;
		private System.Windows.Forms.Button btnFirst;
		private System.Windows.Forms.Button btnPrevious;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnLast;
		private System.Windows.Forms.Panel panPosition;
		private System.Windows.Forms.Label lblRecCount;
		private System.Windows.Forms.TextBox txtPosition;
		private System.Windows.Forms.Panel panHolder;
		/// <summary>
		/// Holds the image list and tooltip, and is passed to each hotkey; it is disposed in
		/// Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip tipPosition;
		/// <summary>
		/// Requested visibility of the position box; panPosition_Resize still hides it when the
		/// panel is 100 pixels wide or less.
		/// </summary>
		private bool _showRandomAccess;
		private System.Windows.Forms.Label lblOf;
		private System.Windows.Forms.FlatStyle _flatStyle;
		private UILanguageType m_UIType;

		#region Events
		public event ButtonClickEventHandler BeforeButtonClick;
		public event ButtonClickEventHandler AfterButtonClick;
		#endregion

		#region Constructor
		public DataNavigator()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Defaults are set after InitializeComponent so that ApplyFaltStyle finds the buttons
			// already created and gives them the Popup style.
			_showRandomAccess = true;
			_flatStyle = System.Windows.Forms.FlatStyle.Popup;
			ApplyFaltStyle();
		}
		#endregion
		#region Dispose
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataNavigator));
			this.btnFirst = new System.Windows.Forms.Button();
			this.imlButtons = new System.Windows.Forms.ImageList(this.components);
			this.btnPrevious = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnLast = new System.Windows.Forms.Button();
			this.panPosition = new System.Windows.Forms.Panel();
			this.panHolder = new System.Windows.Forms.Panel();
			this.lblOf = new System.Windows.Forms.Label();
			this.lblRecCount = new System.Windows.Forms.Label();
			this.txtPosition = new System.Windows.Forms.TextBox();
			this.tipPosition = new System.Windows.Forms.ToolTip(this.components);
			this.panPosition.SuspendLayout();
			this.panHolder.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnFirst
			// 
			this.btnFirst.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.btnFirst.BackColor = System.Drawing.Color.FromArgb(0, ((System.Byte)(236)), ((System.Byte)(233)), ((System.Byte)(216)));
			this.btnFirst.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
			this.btnFirst.ImageIndex = 0;
			this.btnFirst.ImageList = this.imlButtons;
			this.btnFirst.Location = new System.Drawing.Point(263, 1);
			this.btnFirst.Name = "btnFirst";
			this.btnFirst.Size = new System.Drawing.Size(26, 26);
			this.btnFirst.TabIndex = 10;
			this.btnFirst.UseVisualStyleBackColor = false;
			this.btnFirst.Click += new System.EventHandler(this.btnFirst_Click);
			// 
			// imlButtons
			// 
			this.imlButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlButtons.ImageStream")));
			this.imlButtons.TransparentColor = System.Drawing.Color.Transparent;
			this.imlButtons.Images.SetKeyName(0, "");
			this.imlButtons.Images.SetKeyName(1, "");
			this.imlButtons.Images.SetKeyName(2, "");
			this.imlButtons.Images.SetKeyName(3, "");
			// 
			// btnPrevious
			// 
			this.btnPrevious.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.btnPrevious.BackColor = System.Drawing.Color.FromArgb(0, ((System.Byte)(236)), ((System.Byte)(233)), ((System.Byte)(216)));
			this.btnPrevious.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
			this.btnPrevious.ImageIndex = 1;
			this.btnPrevious.ImageList = this.imlButtons;
			this.btnPrevious.Location = new System.Drawing.Point(235, 1);
			this.btnPrevious.Name = "btnPrevious";
			this.btnPrevious.Size = new System.Drawing.Size(26, 26);
			this.btnPrevious.TabIndex = 11;
			this.btnPrevious.UseVisualStyleBackColor = false;
			this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
			// 
			// btnNext
			// 
			this.btnNext.BackColor = System.Drawing.Color.FromArgb(0, ((System.Byte)(236)), ((System.Byte)(233)), ((System.Byte)(216)));
			this.btnNext.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
			this.btnNext.ImageIndex = 3;
			this.btnNext.ImageList = this.imlButtons;
			this.btnNext.Location = new System.Drawing.Point(30, 1);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(26, 26);
			this.btnNext.TabIndex = 12;
			this.btnNext.UseVisualStyleBackColor = false;
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnLast
			// 
			this.btnLast.BackColor = System.Drawing.Color.FromArgb(0, ((System.Byte)(236)), ((System.Byte)(233)), ((System.Byte)(216)));
			this.btnLast.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
			this.btnLast.ImageIndex = 2;
			this.btnLast.ImageList = this.imlButtons;
			this.btnLast.Location = new System.Drawing.Point(2, 1);
			this.btnLast.Name = "btnLast";
			this.btnLast.Size = new System.Drawing.Size(26, 26);
			this.btnLast.TabIndex = 13;
			this.btnLast.UseVisualStyleBackColor = false;
			this.btnLast.Click += new System.EventHandler(this.btnLast_Click);
			// 
			// panPosition
			// 
			this.panPosition.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panPosition.Controls.Add(this.panHolder);
			this.panPosition.Location = new System.Drawing.Point(60, 2);
			this.panPosition.Name = "panPosition";
			this.panPosition.Size = new System.Drawing.Size(172, 25);
			this.panPosition.TabIndex = 14;
			this.panPosition.Resize += new System.EventHandler(this.panPosition_Resize);
			// 
			// panHolder
			// 
			this.panHolder.Controls.Add(this.lblOf);
			this.panHolder.Controls.Add(this.lblRecCount);
			this.panHolder.Controls.Add(this.txtPosition);
			this.panHolder.Location = new System.Drawing.Point(28, 0);
			this.panHolder.Name = "panHolder";
			this.panHolder.Size = new System.Drawing.Size(108, 25);
			this.panHolder.TabIndex = 0;
			// 
			// lblOf
			// 
			this.lblOf.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
			this.lblOf.Location = new System.Drawing.Point(43, 6);
			this.lblOf.Name = "lblOf";
			this.lblOf.Size = new System.Drawing.Size(19, 13);
			this.lblOf.TabIndex = 8;
			this.lblOf.Text = "از";
			// 
			// lblRecCount
			// 
			this.lblRecCount.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
			this.lblRecCount.Location = new System.Drawing.Point(6, 6);
			this.lblRecCount.Name = "lblRecCount";
			this.lblRecCount.Size = new System.Drawing.Size(34, 14);
			this.lblRecCount.TabIndex = 7;
			this.lblRecCount.Text = "0";
			this.lblRecCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.tipPosition.SetToolTip(this.lblRecCount, "تعداد کل رديف ها موجود");
			// 
			// txtPosition
			// 
			this.txtPosition.Location = new System.Drawing.Point(64, 2);
			this.txtPosition.Name = "txtPosition";
			this.txtPosition.Size = new System.Drawing.Size(41, 20);
			this.txtPosition.TabIndex = 5;
			this.txtPosition.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tipPosition.SetToolTip(this.txtPosition, "جهت دسترسي به اطلاعات لطفا شماره رديف آنرا در اینجا تايپ کنيد");
			this.txtPosition.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPosition_KeyPress);
			// 
			// tipPosition
			// 
			this.tipPosition.ShowAlways = true;
			// 
			// DataNavigator
			// 
			this.Controls.Add(this.panPosition);
			this.Controls.Add(this.btnLast);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnPrevious);
			this.Controls.Add(this.btnFirst);
			this.Name = "DataNavigator";
			this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.Size = new System.Drawing.Size(291, 29);
			this.Load += new System.EventHandler(this.DataNavigator_Load);
			this.Resize += new System.EventHandler(this.DataNavigator_Resize);
			this.panPosition.ResumeLayout(false);
			this.panHolder.ResumeLayout(false);
			this.panHolder.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#region UI
		/// <summary>
		/// Specify the language and layout direction of the navigator
		/// </summary>
		[DefaultValue(UILanguageType.Farsi)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public UILanguageType UIType
		{
			get
			{
				return m_UIType;
			}
			set
			{
				// Returning on an unchanged value matters because SetUIControls mirrors positions
				// each time it runs, and a second run for the same language would flip the layout
				// back.
				if (value == m_UIType)
					return;
				m_UIType = value;
				SetUIControls();
			}
		}
		/// <summary>
		/// Applies the direction and button images for m_UIType; the images are swapped because the
		/// mirroring step below moves each button to the opposite side, so in English btnLast takes
		/// image 0, which btnFirst shows in Farsi.
		/// </summary>
		private void SetUIControls()
		{
			switch(m_UIType)
			{
				#region Farsi
				case UILanguageType.Farsi:

					this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;

					this.btnFirst.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
					this.btnFirst.ImageIndex = 0;

					this.btnLast.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
					this.btnLast.ImageIndex = 2;

					this.btnNext.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
					this.btnNext.ImageIndex = 3;

					this.btnPrevious.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
					this.btnPrevious.ImageIndex = 1;

					this.panPosition.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
					this.panHolder.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
					this.txtPosition.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
					this.lblOf.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
					this.lblOf.Text = "از";
					this.lblRecCount.RightToLeft = System.Windows.Forms.RightToLeft.Yes;

					break;

				#endregion

				#region English
			
				case UILanguageType.English:
					this.RightToLeft = System.Windows.Forms.RightToLeft.No;

					this.btnFirst.RightToLeft = System.Windows.Forms.RightToLeft.No;
					this.btnFirst.ImageIndex = 2;

					this.btnLast.RightToLeft = System.Windows.Forms.RightToLeft.No;
					this.btnLast.ImageIndex = 0;

					this.btnNext.RightToLeft = System.Windows.Forms.RightToLeft.No;
					this.btnNext.ImageIndex = 1;

					this.btnPrevious.RightToLeft = System.Windows.Forms.RightToLeft.No;
					this.btnPrevious.ImageIndex = 3;

					this.panPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
					this.panHolder.RightToLeft = System.Windows.Forms.RightToLeft.No;
					this.txtPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
					this.lblOf.RightToLeft = System.Windows.Forms.RightToLeft.No;
					this.lblOf.Text = "of";
					this.lblRecCount.RightToLeft = System.Windows.Forms.RightToLeft.No;

					break;
				#endregion
			}
	
			// This mirrors each child within its container: new Left = container width - old
			// Right. For example, btnFirst at Left 263, width 26 (Right 289) in a 291-wide control
			// moves to Left 2. It runs on each change of language, starting from the current positions.
			this.btnFirst.Left = this.Width - this.btnFirst.Right;
			this.btnLast.Left = this.Width - this.btnLast.Right;
			this.btnNext.Left = this.Width - this.btnNext.Right;
			this.btnPrevious.Left = this.Width - this.btnPrevious.Right;

			// The position box parts are mirrored within panHolder's width, not the whole
			// control's, so they swap sides inside the holder.
			this.txtPosition.Left = this.panHolder.Width - this.txtPosition.Right;
			this.lblOf.Left = this.panHolder.Width - this.lblOf.Right;
			this.lblRecCount.Left = this.panHolder.Width - this.lblRecCount.Right;
		}

		#endregion
		#region IDataNavigator Implementation
		public IDataBindManager BindingManager
		{
			get
			{
				return _bindingManager;
			}
			// Pushes the manager down to the chained navigator so both work on the same records;
			// the ExtendedNavigator setter does the same from the other side, so the two can be
			// set in either order.
			set
			{
				_bindingManager = value;
				if (_extendedNavigator != null)
					_extendedNavigator.BindingManager = _bindingManager;
			}
		}

		public void ManageButtons()
		{
			// The start buttons are enabled only when the current record is not the first and no
			// edit is in progress; the end buttons follow IsLast the same way, so any EditMode
			// other than None disables all four.
			btnFirst.Enabled = ! _bindingManager.IsFirst() && _bindingManager.EditMode == EditModeStyle.None;
			btnPrevious.Enabled = btnFirst.Enabled;

			btnNext.Enabled = ! _bindingManager.IsLast() && _bindingManager.EditMode == EditModeStyle.None;
			btnLast.Enabled = btnNext.Enabled;

			if (_extendedNavigator != null)
				_extendedNavigator.ManageButtons();

			int currentInt;

			// CurrentPos is zero-based and the box shows a one-based number clamped to
			// 0..RecCount: CurrentPos 4 with RecCount 10 shows 5 and 10, and CurrentPos -2 gives
			// -1, which is raised to 0.
			currentInt = _bindingManager.CurrentPos + 1;
			if(currentInt < 0)
				currentInt = 0;

			if(currentInt > _bindingManager.RecCount)
				currentInt = _bindingManager.RecCount;

			txtPosition.Text = currentInt.ToString();

			lblRecCount.Text = _bindingManager.RecCount.ToString();
		}
		public IDataNavigator ExtendedNavigator
		{
			get
			{
				return _extendedNavigator;
			}
			// A newly assigned navigator gets the manager only if one is already set; otherwise
			// the BindingManager setter passes it on later.
			set
			{
				_extendedNavigator = value;
				if (_extendedNavigator != null && _bindingManager != null)
					_extendedNavigator.BindingManager = _bindingManager;
			}
		}
		#endregion
		#region FlatStyle
		/// <summary>
		/// Gets or sets the flat style appearance of the UserControl.
		/// </summary>
		public FlatStyle FlatStyle
		{
			get
			{
				return _flatStyle;
			}
			set
			{
				_flatStyle = value;
				ApplyFaltStyle();
			}
		}
		/// <summary>
		/// Only direct children are checked, which covers the four buttons; the panels and the
		/// controls inside them keep their own style.
		/// </summary>
		private void ApplyFaltStyle()
		{
			foreach(Control ctr in this.Controls)
			{
				if(ctr is Button)
					((Button)ctr).FlatStyle = _flatStyle;
			}
		}
		#endregion

		#region ShowRondomAccess
		/// <summary>
		/// Get or Set whether to show the random access part of 
		/// the navigator.
		/// </summary>
		public bool ShowRandomAccess
		{
			get
			{
				return _showRandomAccess;
			}
			// Sets panHolder visibility without the width check; the next resize of panPosition
			// applies that check again.
			set
			{
				_showRandomAccess = value;

				if (_showRandomAccess)
				{
					this.panHolder.Visible = true;
				}
				else
				{
					this.panHolder.Visible = false;
				}
			}
		}
		#endregion

		#region Event Handlers
		#region btnFirst_Click
		/// <summary>
		/// Raises BeforeButtonClick with a fresh argument and moves only if no handler set Cancel;
		/// AfterButtonClick then fires with the same argument even when cancelled, so
		/// after-handlers can read Cancel.
		/// </summary>
		private void btnFirst_Click(object sender, System.EventArgs e)
		{
			ButtonClickEventArgs currentArg = new ButtonClickEventArgs(btnFirst);

			OnBeforeButtonClick(currentArg);
			if (!currentArg.Cancel)
			{
				if (_bindingManager != null)
					_bindingManager.MoveFirst();
			}
			OnAfterButtonClick(currentArg);
		}
		#endregion
		#region btnPrevious_Click
		/// <summary>
		/// Same before, move and after sequence as btnFirst_Click, calling MovePrevious.
		/// </summary>
		private void btnPrevious_Click(object sender, System.EventArgs e)
		{
			ButtonClickEventArgs currentArg = new ButtonClickEventArgs(btnPrevious);
	
			OnBeforeButtonClick(currentArg);
			if (!currentArg.Cancel)
			{
				if (_bindingManager != null)
					_bindingManager.MovePrevious();
			}
			OnAfterButtonClick(currentArg);
		}
		#endregion
		#region btnNext_Click
		/// <summary>
		/// Same sequence, calling MoveNext.
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			ButtonClickEventArgs currentArg = new ButtonClickEventArgs(btnNext);

			OnBeforeButtonClick(currentArg);

			if (!currentArg.Cancel)
			{
				if (_bindingManager != null)
					_bindingManager.MoveNext();
			}

			OnAfterButtonClick(currentArg);
		}
		#endregion
		#region btnLast_Click
		/// <summary>
		/// Same sequence, calling MoveLast.
		/// </summary>
		private void btnLast_Click(object sender, System.EventArgs e)
		{
			ButtonClickEventArgs currentArg = new ButtonClickEventArgs(btnLast);

			OnBeforeButtonClick(currentArg);

			if (!currentArg.Cancel)
			{
				if (_bindingManager != null)
					_bindingManager.MoveLast();
			}
		
			OnAfterButtonClick(currentArg);
		}
		#endregion
		#region DataNavigator_Resize
		/// <summary>
		/// Pins the height to 29 and the width to at least 114. Setting Size raises Resize again,
		/// so a drag to 80 by 40 becomes 80 by 29 and then 114 by 29, and the nested call finds
		/// both rules already met.
		/// </summary>
		private void DataNavigator_Resize(object sender, System.EventArgs e)
		{
			if (this.Height != 29)
			{
				this.Size = new System.Drawing.Size(this.Width, 29);
			}

			if (this.Width < 114)
			{
				this.Size = new System.Drawing.Size(114, 29);
			}
		}
		#endregion
		#region panPosition_Resize
		private void panPosition_Resize(object sender, System.EventArgs e)
		{
			// Centres panHolder horizontally: with the designer widths of 172 and 108, its Left
			// becomes (172 - 108) / 2 = 32.
			this.panHolder.Location = new Point((this.panPosition.Width - this.panHolder.Width)/2, this.panHolder.Top);

			// The position box shows only when the panel is wider than 100 pixels and
			// ShowRandomAccess is on.
			if (panPosition.Width > 100)
				this.panHolder.Visible = this._showRandomAccess;
			else
				this.panHolder.Visible = false;
		}
		#endregion
		#region txtPosition_KeyPress
		private void txtPosition_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// On Enter, blank or non-numeric text becomes 0, which moves nothing. A positive
			// number is passed to Move unchanged, and only when a manager is set and it is not at
			// BOF and EOF at the same time.
			if (e.KeyChar == (char)Keys.Enter)
			{
				int newPos;

				if (txtPosition.Text.Trim().Equals(string.Empty))
					newPos = 0;
				else if (!int.TryParse(txtPosition.Text, out newPos))
					newPos = 0;

				if (newPos > 0 && _bindingManager != null && ! (_bindingManager.BOF && _bindingManager.EOF))
					_bindingManager.Move(newPos);
			}
			else
			{
				// Other keys are kept only if they are digits or control characters, and any key
				// is rejected once the text already holds more than five characters.
				if (! ((Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar))) || this.txtPosition.Text.Length > 5)
					e.Handled = true;
			}
		}
		#endregion
		#endregion
		#region Events 	

		/// <summary>
		/// Called before a button is clicked
		/// </summary> 
		protected void OnBeforeButtonClick(ButtonClickEventArgs e) 		
		{ 
			// Handlers receive the navigator as sender and can set Cancel on the shared argument
			// to stop the move.
			if(BeforeButtonClick !=null) 			
			{ 
				BeforeButtonClick(this, e);		
			} 		
		} 

		/// <summary>
		/// Called after a button is clicked
		/// </summary> 
		protected void OnAfterButtonClick(ButtonClickEventArgs e) 		
		{ 
			if(AfterButtonClick !=null) 			
			{ 
				AfterButtonClick(this, e);		
			} 		
		} 
		#endregion 	

		#region Keyboard Shortcuts
		/// <summary>
		/// Registers four Ctrl shortcuts that click the matching button through PerformClick, so
		/// shortcut moves run the same click handlers and before and after events as mouse clicks.
		/// </summary>
		private void AddShortcutKey()
		{
			Hotkey FirstShortCutHotKey = new Hotkey(components);
			FirstShortCutHotKey.Shortcut = Shortcut.CtrlF;
			FirstShortCutHotKey.Pressed += new EventHandler(FirstRowHotKey_Pressed);

			Hotkey PrevShortCutHotKey = new Hotkey(components);
			PrevShortCutHotKey.Shortcut = Shortcut.CtrlP;
			PrevShortCutHotKey.Pressed += new EventHandler(PrevRowHotKey_Pressed);

			Hotkey NextShortCutHotKey = new Hotkey(components);
			NextShortCutHotKey.Shortcut = Shortcut.CtrlN;
			NextShortCutHotKey.Pressed += new EventHandler(NextRowHotKey_Pressed);

			Hotkey LastShortCutHotKey = new Hotkey(components);
			LastShortCutHotKey.Shortcut = Shortcut.CtrlL;
			LastShortCutHotKey.Pressed += new EventHandler(LastRowHotKey_Pressed);
		}
		private void FirstRowHotKey_Pressed(object sender, System.EventArgs e)
		{
			this.btnFirst.PerformClick();
		}

		private void PrevRowHotKey_Pressed(object sender, System.EventArgs e)
		{
			this.btnPrevious.PerformClick();
		}

		private void NextRowHotKey_Pressed(object sender, System.EventArgs e)
		{
			this.btnNext.PerformClick();
		}

		private void LastRowHotKey_Pressed(object sender, System.EventArgs e)
		{
			this.btnLast.PerformClick();
		}
		#endregion

		/// <summary>
		/// Shortcuts are added on Load rather than in the constructor.
		/// </summary>
		private void DataNavigator_Load(object sender, System.EventArgs e)
		{
			AddShortcutKey();
		}
	}
}
