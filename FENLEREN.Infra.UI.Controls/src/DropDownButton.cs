/*
 * Shows a small 15 by 17 image button whose bitmap follows the mouse: leaving shows the Leave
 * image, entering and releasing show Enter, and pressing shows Click. Each bitmap is read from an
 * embedded resource named by the current prefix plus a state suffix. Style swaps the whole image
 * set by changing the prefix and redrawing the Leave image. A click on the picture is raised as
 * the control's own Click.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.IO;

namespace FENLEREN.Infra.UI.Controls
{
	[ToolboxItem(true)]
	public class DropDownButton : System.Windows.Forms.UserControl
	{
		private string _imagePrefix;
		private PictureBox picButtonStyle;

		private System.ComponentModel.Container components = null;

		public DropDownButton()
		{
			InitializeComponent();
			_imagePrefix = "FENLEREN.Infra.UI.Controls.Images.DropDown";
			// Replaces the designer image with the prefix's Leave bitmap, so the control starts in
			// its idle look.
			picButtonStyle_MouseLeave(this, new EventArgs());

		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DropDownButton));
			this.picButtonStyle = new PictureBox();
			this.SuspendLayout();
			this.picButtonStyle.Image = ((System.Drawing.Image)(resources.GetObject("picButtonStyle.Image")));
			this.picButtonStyle.Location = new System.Drawing.Point(0, 0);
			this.picButtonStyle.Name = "picButtonStyle";
			this.picButtonStyle.Size = new System.Drawing.Size(15, 17);
			this.picButtonStyle.TabIndex = 5;
			this.picButtonStyle.TabStop = false;
			this.picButtonStyle.Click += new System.EventHandler(this.picButtonStyle_Click);
			this.picButtonStyle.MouseEnter += new System.EventHandler(this.picButtonStyle_MouseEnter);
			this.picButtonStyle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picButtonStyle_MouseUp);
			this.picButtonStyle.MouseLeave += new System.EventHandler(this.picButtonStyle_MouseLeave);
			this.picButtonStyle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picButtonStyle_MouseDown);
			this.Controls.Add(this.picButtonStyle);
			this.Name = "DropDownButton";
			this.Size = new System.Drawing.Size(15, 17);
			this.ResumeLayout(false);

		}

		public enum ButtonStyle
		{
			DropDown = 0,
			More = 1
		}


		public ButtonStyle Style
		{
			set { 
					if(value == ButtonStyle.More)
						_imagePrefix = "FENLEREN.Infra.UI.Controls.Images.More";
					else
						_imagePrefix = "FENLEREN.Infra.UI.Controls.Images.DropDown";
					picButtonStyle_MouseLeave(this, new EventArgs());
				}
		}

		private void picButtonStyle_MouseEnter(object sender, EventArgs e)
		{
			// The resource name is the prefix plus a suffix, for example the DropDown prefix plus
			// Enter.bmp. The previous image is disposed after the swap, so each state change frees
			// the bitmap it replaces.
			Stream str = Assembly.GetExecutingAssembly().GetManifestResourceStream(_imagePrefix + "Enter.bmp");
			Image old = picButtonStyle.Image;
			picButtonStyle.Image = Image.FromStream(str);
			old.Dispose();
		}

		private void picButtonStyle_MouseLeave(object sender, EventArgs e)
		{
			Stream str = Assembly.GetExecutingAssembly().GetManifestResourceStream(_imagePrefix + "Leave.bmp");
			Image old = picButtonStyle.Image;
			picButtonStyle.Image = Image.FromStream(str);
			old.Dispose();
		}

		private void picButtonStyle_MouseDown(object sender, MouseEventArgs e)
		{
			Stream str = Assembly.GetExecutingAssembly().GetManifestResourceStream(_imagePrefix + "Click.bmp");
			Image old = picButtonStyle.Image;
			picButtonStyle.Image = Image.FromStream(str);
			old.Dispose();
		}

		private void picButtonStyle_MouseUp(object sender, MouseEventArgs e)
		{
			Stream str = Assembly.GetExecutingAssembly().GetManifestResourceStream(_imagePrefix + "Enter.bmp");
			Image old = picButtonStyle.Image;
			picButtonStyle.Image = Image.FromStream(str);
			old.Dispose();
		}

		private void picButtonStyle_Click(object sender, EventArgs e)
		{
			this.OnClick(e);
		}
	}
}
