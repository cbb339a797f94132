/*
 * Runs the main form on an STA thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace Mbox2Pst
{
	internal static class Program
	{
		#region Methods

		[STAThread]
		private static void Main()
		{
			Application.Run(new frmMainControl());
		}

		#endregion Methods
	}
}
