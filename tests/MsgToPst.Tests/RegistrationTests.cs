using System;
using Xunit;

namespace MsgToPst.Tests
{
	// Register and Activate start their programs from the current directory, as the program does
	// when it is started from its build folder.
	public class RegistrationTests
	{
		public RegistrationTests()
		{
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
		}

		[Fact]
		public void RegisterStartsItsProgram()
		{
			using (MainWindow window = new MainWindow())
			{
				window.Click("button_Register");
			}
		}

		[Fact]
		public void ActivateWaitsForItsProgramAndStaysInTrial()
		{
			using (MainWindow window = new MainWindow())
			{
				window.Form.Text = string.Empty;
				window.Click("button_Activate");
				Assert.Equal("MSG to PST Converter (Trial Version)", window.Form.Text);
			}
		}
	}
}
