/*
 * Checks the main window through the MainWindow driver: its opening state, the source count,
 * proposed destinations, missing-input warnings, the close question and About. One test instead
 * starts the built program under mono as its own process. It drives it through the X display with
 * xdotool, to check that Exit ends only that process.
 */
using System;
using System.Diagnostics;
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
				// Only .msg files count, in any case and in subfolders: a.msg and Sub/B.MSG give
				// 2, and notes.txt gives none.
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
				// Two stamps cover a minute that turns over between before and the second browse.
				string[] stamps = new[] { before.ToString("dd-MM-yy_HH-mm"), DateTime.Now.ToString("dd-MM-yy_HH-mm") };

				// Shown[0] is the save dialog's own text and Shown[1] the name it proposed, in
				// upper case. The created folder uses Mail_.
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
				// A folder destination chosen for MBOX does not do for PST.
				window.Choose("radioButton_MSGToMBOX_EML");
				window.SelectDestination();
				window.Choose("radioButton_MSGToPST");
				window.Answer(DialogResult.OK);
				window.Click("button_Start");
				// Each Browse For Folder entry is the folder dialog of SelectSource or
				// SelectDestination, between the warnings.
				Assert.Equal(new[] { "Please Select Source Folder.", "Browse For Folder", "Please select Destination.", "Browse For Folder", "Please select Destination." }, window.Shown);
			}
		}

		[Fact]
		public void ClosingAnsweredNoKeepsTheWindowOpen()
		{
			using (MainWindow window = new MainWindow())
			{
				window.Answer(DialogResult.No);
				window.Form.Close();
				// Closing asks the same question as Stop, and No cancels the close.
				Assert.Equal(new[] { "Please select Yes to stop the conversion." }, window.Shown);
				Assert.True(window.Form.Visible);
			}
		}

		[Fact]
		public void ExitAnsweredYesEndsTheProgramAndNoOtherProcess()
		{
			// Another program whose name holds "msg", started before this one.
			string other = Path.Combine(Path.GetTempPath(), "msgviewer");
			// Copying /bin/sleep under that name gives a bystander process that sleeps for the 60
			// seconds passed to it.
			File.Copy("/bin/sleep", other, true);
			ProcessStartInfo start = new ProcessStartInfo("mono", "MsgToPst.exe");
			// This is five levels up from the test output folder, in the program's own build
			// output.
			start.WorkingDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "src", "bin", "Debug", "net48");
			// The program runs on its own, so it is clicked through the display, where windows of
			// this process's earlier tests may still show.
			string[] known = Xdotool("search --onlyvisible --name \"Trial|^Yes$\"").Split('\n');
			// NewWindow skips every id in known.
			using (Process viewer = Process.Start(other, "60"))
			using (Process program = Process.Start(start))
			{
				string window = NewWindow("Trial Version", known);
				Xdotool("windowraise " + window + " mousemove --window " + window + " 827 497 click 1");
				string question = NewWindow(" - Trial", known);
				// The confirmation window's title holds " - Trial". Its Yes button is found as a
				// separate window and clicked.
				Xdotool("windowraise " + question + " mousemove --window " + NewWindow("^Yes$", known) + " 10 10 click 1");

				Assert.True(program.WaitForExit(10000));
				Assert.False(viewer.HasExited);
				viewer.Kill();
			}
		}

		/// <summary>
		/// Polls every 200 ms, for up to 30 seconds, for a visible window matching name that is not
		/// in known. Empty output yields one empty id, which is skipped.
		/// </summary>
		private static string NewWindow(string name, string[] known)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			string window;
			while ((window = Xdotool("search --onlyvisible --name \"" + name + "\"").Split('\n').Except(known).FirstOrDefault(id => id != string.Empty)) == null)
			{
				Assert.True(DateTime.Now < end, "No window named " + name);
				System.Threading.Thread.Sleep(200);
			}
			return window;
		}

		/// <summary>
		/// Runs xdotool, waits up to 30 seconds and returns its trimmed output, such as
		/// newline-separated window ids.
		/// </summary>
		private static string Xdotool(string arguments)
		{
			ProcessStartInfo start = new ProcessStartInfo("xdotool", arguments);
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			using (Process xdotool = Process.Start(start))
			{
				Assert.True(xdotool.WaitForExit(30000));
				return xdotool.StandardOutput.ReadToEnd().Trim();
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
				// After OK, the About dialog is no longer open, leaving only the main window.
				Assert.Single(Application.OpenForms);
			}
		}
	}
}
