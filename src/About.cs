/*
 * Shows a fixed-size About dialog with the product name and the running assembly's version. Its OK
 * button closes it with DialogResult.OK, and Enter presses it.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;

namespace Mbox2Pst
{
	public class About : Form
	{
		#region Data Members

		private IContainer components;
		private Label label_Product;
		private Label label_Version;
		private Button button_OK;

		#endregion Data Members

		#region Constructor

		public About()
		{
			this.InitializeComponent();
			// This runs after InitializeComponent, which creates the label but leaves its text
			// unset.
			this.label_Version.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}

		#endregion Constructor

		#region Methods

		private void InitializeComponent()
		{
			this.label_Product = new Label();
			this.label_Version = new Label();
			this.button_OK = new Button();
			this.SuspendLayout();
			// 
			// label_Product
			// 
			this.label_Product.AutoSize = true;
			this.label_Product.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label_Product.Location = new Point(20, 20);
			this.label_Product.Name = "label_Product";
			this.label_Product.Size = new Size(180, 18);
			this.label_Product.TabIndex = 0;
			this.label_Product.Text = "MSG to PST Converter";
			// 
			// label_Version
			// 
			this.label_Version.AutoSize = true;
			this.label_Version.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label_Version.Location = new Point(20, 50);
			this.label_Version.Name = "label_Version";
			this.label_Version.Size = new Size(90, 15);
			this.label_Version.TabIndex = 1;
			// 
			// button_OK
			// 
			this.button_OK.DialogResult = DialogResult.OK;
			this.button_OK.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.button_OK.Location = new Point(110, 85);
			this.button_OK.Name = "button_OK";
			this.button_OK.Size = new Size(90, 26);
			this.button_OK.TabIndex = 2;
			this.button_OK.Text = "OK";
			this.button_OK.UseVisualStyleBackColor = true;
			// 
			// About
			// 
			this.AcceptButton = this.button_OK;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(310, 125);
			this.Controls.Add(this.label_Product);
			this.Controls.Add(this.label_Version);
			this.Controls.Add(this.button_OK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion Methods
	}
}
