using System.Drawing;
using System.Windows.Forms;

namespace Mbox2Pst
{
	public static class TopMostMessageBox
	{
		#region Methods

		public static DialogResult Show(string text, string caption)
		{
			// A hidden top-most owner keeps the box above other windows, even when it is shown
			// from a conversion thread.
			using (Form owner = new Form())
			{
				owner.ShowInTaskbar = false;
				owner.StartPosition = FormStartPosition.Manual;
				owner.Location = new Point(-32000, -32000);
				owner.Size = new Size(1, 1);
				owner.TopMost = true;
				owner.Show();
				return MessageBox.Show(owner, text, caption);
			}
		}

		#endregion Methods
	}
}
