using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MsgToPst.Tests
{
	public class MainWindowTests
	{
		[Fact]
		public void StartOpensTheTrialWindowWithItsGridAndPstChosen()
		{
			using (MainWindow window = new MainWindow())
			{
				Assert.Equal("MSG to PST Converter (Trial Version)", window.Form.Text);
				Assert.Equal("Files to be Converted", window.Get<DataGridView>("dataGridView2").Columns[0].HeaderText);
				Assert.True(window.Get<RadioButton>("radioButton_MSGToPST").Checked);
				Assert.NotNull(window.Form.BackgroundImage);
			}
		}

		[Fact]
		public void SelectSourceFolderCountsMsgFilesInAnyCaseUnderTheTree()
		{
			using (MainWindow window = new MainWindow())
			{
				MainWindow.WriteMessage(Path.Combine(window.Folder, "a.msg"), "A");
				MainWindow.WriteMessage(Path.Combine(window.Folder, "Sub", "B.MSG"), "B");
				File.WriteAllText(Path.Combine(window.Folder, "Sub", "notes.txt"), "not a message");
				window.ChooseFolder(window.Folder);
				window.Click("button_Browse");
				Assert.Equal("2 Messages Found", window.Get<Label>("label_MsgCount").Text);
			}
		}

		[Fact]
		public void BrowseProposesAPstFileOrCreatesATimestampedFolder()
		{
			using (MainWindow window = new MainWindow())
			{
				// Both stamps are taken at the click, with a 24-hour clock.
				DateTime before = DateTime.Now;
				string store = Path.Combine(window.Folder, "store.pst");
				window.ChooseFile(store);
				window.Click("button_Browse2");
				Assert.Equal(store, window.Get<TextBox>("textBox_Destination").Text);
				window.Choose("radioButton_MSGToMBOX_EML");
				window.ChooseFolder(window.Folder);
				window.Click("button_Browse2");
				string destination = window.Get<TextBox>("textBox_Destination").Text;
				string[] stamps = new[] { before.ToString("dd-MM-yy_HH-mm"), DateTime.Now.ToString("dd-MM-yy_HH-mm") };

				Assert.Contains(window.Shown[1], stamps.Select(stamp => "MAIL_" + stamp));
				Assert.Contains(destination, stamps.Select(stamp => Path.Combine(window.Folder, "Mail_" + stamp)));
				Assert.True(Directory.Exists(destination));
			}
		}

		[Fact]
		public void StartWarnsOfAMissingSourceThenOfAMissingDestination()
		{
			using (MainWindow window = new MainWindow())
			{
				window.Answer(DialogResult.OK);
				window.Click("button_Start");
				window.SelectSource(1);
				window.Answer(DialogResult.OK);
				window.Click("button_Start");
				Assert.Equal(new[] { "Please Select Source Folder.", "Browse For Folder", "Please select Destination." }, window.Shown);
			}
		}

		[Fact]
		public void ClosingAnsweredNoKeepsTheWindowOpen()
		{
			using (MainWindow window = new MainWindow())
			{
				window.Answer(DialogResult.No);
				window.Form.Close();
				Assert.Equal(new[] { "Please select Yes to stop the conversion." }, window.Shown);
				Assert.True(window.Form.Visible);
			}
		}

		[Fact]
		public void AboutOpensAndCloses()
		{
			using (MainWindow window = new MainWindow())
			{
				window.Answer(DialogResult.OK);
				window.Click("button_About");
				Assert.Equal(new[] { "About" }, window.Shown);
				Assert.Single(Application.OpenForms);
			}
		}
	}
}
