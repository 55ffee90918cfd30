/*
 * An OK and Cancel bar that implements IDataNavigator so it can sit in the same navigator chain as
 * DataNavigator. OK asks the binding manager to save changes and Cancel asks it to reject them,
 * and each is wrapped in BeforeButtonClick and AfterButtonClick events whose handlers can cancel
 * the call. BindingManager and ExtendedNavigator give a chained navigator the same manager
 * whichever is set first. ManageButtons only forwards to that chained navigator and leaves both
 * buttons enabled. Resize pins the control to 140 by 29.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FENLEREN.Infra.UI.Controls
{
	[ToolboxBitmap(typeof(System.Windows.Forms.ToolBar))]
	public class DialogEditor : System.Windows.Forms.UserControl, IDataNavigator
	{
		#region Variables
		private IDataNavigator _extendedNavigator;
		private IDataBindManager _bindingManager;
		#endregion
		#region Controls
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ImageList imlButtons;
		private System.ComponentModel.IContainer components;
		#endregion
		#region Events
		public event ButtonClickEventHandler BeforeButtonClick;
		public event ButtonClickEventHandler AfterButtonClick;
		#endregion
		#region Constructor
		public DialogEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogEditor));
			this.btnOk = new System.Windows.Forms.Button();
			this.imlButtons = new System.Windows.Forms.ImageList(this.components);
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.BackColor = System.Drawing.Color.FromArgb(0, ((System.Byte)(236)), ((System.Byte)(233)), ((System.Byte)(216)));
			this.btnOk.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
			this.btnOk.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnOk.ImageIndex = 8;
			this.btnOk.ImageList = this.imlButtons;
			this.btnOk.Location = new System.Drawing.Point(70, 1);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(68, 26);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "&تائید";
			this.btnOk.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnOk.UseVisualStyleBackColor = false;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// imlButtons
			// 
			this.imlButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlButtons.ImageStream")));
			this.imlButtons.TransparentColor = System.Drawing.Color.Transparent;
			this.imlButtons.Images.SetKeyName(0, "");
			this.imlButtons.Images.SetKeyName(1, "");
			this.imlButtons.Images.SetKeyName(2, "");
			this.imlButtons.Images.SetKeyName(3, "");
			this.imlButtons.Images.SetKeyName(4, "");
			this.imlButtons.Images.SetKeyName(5, "");
			this.imlButtons.Images.SetKeyName(6, "");
			this.imlButtons.Images.SetKeyName(7, "");
			this.imlButtons.Images.SetKeyName(8, "");
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.FromArgb(0, ((System.Byte)(236)), ((System.Byte)(233)), ((System.Byte)(216)));
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
			this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnCancel.ImageIndex = 3;
			this.btnCancel.ImageList = this.imlButtons;
			this.btnCancel.Location = new System.Drawing.Point(0, 1);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(68, 26);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "&انصراف";
			this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnCancel.UseVisualStyleBackColor = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// DialogEditor
			// 
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Name = "DialogEditor";
			this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.Size = new System.Drawing.Size(140, 28);
			this.Resize += new System.EventHandler(this.DialogEditor_Resize);
			this.ResumeLayout(false);

		}
		#endregion
		#region IDataNavigator Implementation
		public IDataBindManager BindingManager
		{
			get
			{
				return _bindingManager;
			}
			set
			{
				_bindingManager = value;
				if (_extendedNavigator != null)
					_extendedNavigator.BindingManager = _bindingManager;
			}
		}

		/// <summary>
		/// Nothing here depends on record position, so the call only passes on to the chained
		/// navigator.
		/// </summary>
		public void ManageButtons()
		{
			if (_extendedNavigator != null)
				_extendedNavigator.ManageButtons();
		}

		public IDataNavigator ExtendedNavigator
		{
			get
			{
				return _extendedNavigator;
			}
			set
			{
				_extendedNavigator = value;
				if (_extendedNavigator != null && _bindingManager != null)
					_extendedNavigator.BindingManager = _bindingManager;
			}
		}
		#endregion
		#region Event Handlers
		#region btnOk_Click
		/// <summary>
		/// AfterButtonClick fires even when a before-handler cancelled, with the same argument so
		/// it can read Cancel; with no manager set, the button only raises the events.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			ButtonClickEventArgs currentArg = new ButtonClickEventArgs(btnOk);
			OnBeforeButtonClick(currentArg);
			if (!currentArg.Cancel)
			{
				if (_bindingManager != null)
					_bindingManager.SaveChanges();
			}
			OnAfterButtonClick(currentArg);
		}
		#endregion
		#region btnCancel_Click
		/// <summary>
		/// Same sequence as btnOk_Click, calling RejectChanges instead of SaveChanges.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			ButtonClickEventArgs currentArg = new ButtonClickEventArgs(btnCancel);

			OnBeforeButtonClick(currentArg);
			if (!currentArg.Cancel)
			{
				if (_bindingManager != null)
					_bindingManager.RejectChanges();
			}

			OnAfterButtonClick(currentArg);
		}
		#endregion
		#region DialogEditor_Resize
		/// <summary>
		/// Any other size is replaced at once; the Size assignment raises Resize again, which then
		/// finds 140 by 29 and stops.
		/// </summary>
		private void DialogEditor_Resize(object sender, System.EventArgs e)
		{
			if (this.Width != 140 || this.Height != 29)
			{
				this.Size = new System.Drawing.Size(140, 29);
			}
		}
		#endregion
		#endregion
		#region Events
		protected void OnBeforeButtonClick(ButtonClickEventArgs e)
		{
			if(BeforeButtonClick !=null)
			{
				BeforeButtonClick(this, e);
			}
		}
		protected void OnAfterButtonClick(ButtonClickEventArgs e) 
		{ 
			if(AfterButtonClick !=null) 
			{ 
				AfterButtonClick(this, e);
			} 
		} 
		#endregion  
	}
}
