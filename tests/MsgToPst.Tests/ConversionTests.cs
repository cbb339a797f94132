/*
 * Runs whole conversions through the MainWindow driver. Each test writes generated .msg files
 * under a temporary Mail tree, picks a format and a destination, starts the run and reads its
 * output. The tests cover the PST listing, mirrored EML and MSG trees, mbox From lines, the
 * 25-message trial cap, unreadable input, an unwritable destination and Stop.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MsgToPst.Tests
{
	public class ConversionTests
	{
		[Fact]
		public void PstStoreHoldsTheSourceTreeThenTheStandardFolders()
		{
			using (MainWindow window = new MainWindow())
			{
				// SelectSource(3) puts m0 and m2 in Mail and m1 in Mail/Sub, so the store must
				// hold that two-level tree.
				window.SelectSource(3);
				string store = window.SelectDestination();
				window.Convert();

				// Each folder line ends with the kind of item the folder holds; all are mail folders.
				string[] lines = File.ReadAllLines(store);
				string[] folders = lines.Where(line => line.StartsWith("/")).ToArray();
				// The source tree comes first, and the standard folders follow it.
				Assert.Equal(new[] { "/Mail", "/Mail/Sub", "/Inbox", "/Outbox", "/Sent Items", "/Drafts", "/Deleted Items", "/Junk E-mail", "/Calendar" }
						.Select(folder => folder + "\tIPF.Note"), folders);
				string current = null;
				// A folder line sets current to its path. A message line (tab, id, tab, subject)
				// becomes path:subject, using the third tab field. Folder paths hold no colon and
				// other lines map to null, so the filter keeps only messages.
				string[] messages = lines.Select(line => line.StartsWith("/") ? current = line.Split('\t')[0] : line.StartsWith("\t") ? current + ":" + line.Split('\t')[2] : null)
						.Where(line => line != null && line.Contains(":")).OrderBy(line => line).ToArray();
				Assert.Equal(new[] { "/Mail/Sub:Message 1", "/Mail:Message 0", "/Mail:Message 2" }, messages);
			}
		}

		[Fact]
		public void EmlFilesMirrorTheSourceTree()
		{
			using (MainWindow window = new MainWindow())
			{
				window.SelectSource(3);
				window.Choose("radioButton_MSGToEML");
				string output = Path.Combine(window.SelectDestination(), "Mail");
				window.Convert();

				// Paths are cut relative to the output Mail folder and sorted ordinally, so Sub
				// comes before the lowercase names.
				Assert.Equal(new[] { "Sub/m1.eml", "m0.eml", "m2.eml" }, Directory.GetFiles(output, "*", SearchOption.AllDirectories)
						.Select(file => file.Substring(output.Length + 1)).OrderBy(file => file, StringComparer.Ordinal).ToArray());
				Assert.Contains("Subject: Message 1", File.ReadAllText(Path.Combine(output, "Sub", "m1.eml")));
			}
		}

		[Fact]
		public void MsgFilesMirrorTheSourceTreeAndReadBackAsOutlookMessages()
		{
			using (MainWindow window = new MainWindow())
			{
				window.SelectSource(2);
				window.Choose("radioButton_MSGToMSG_EML");
				string output = Path.Combine(window.SelectDestination(), "Mail");
				window.Convert();

				// SelectSource(2) writes m0 in Mail and m1 in Sub, so exactly two files come out.
				Assert.Equal(2, Directory.GetFiles(output, "*", SearchOption.AllDirectories).Length);
				using (FileStream input = File.OpenRead(Path.Combine(output, "Sub", "m1.msg")))
				using (MemoryStream mime = new MemoryStream())
				{
					// Reading the file back through MsgKit checks that it is an Outlook message
					// with the original subject.
					MsgKit.Converter.ConvertMsgToEml(input, mime);
					Assert.Contains("Subject: Message 1", System.Text.Encoding.UTF8.GetString(mime.ToArray()));
				}
			}
		}

		[Fact]
		public void MboxFileHoldsOneFromLinePerMessage()
		{
			using (MainWindow window = new MainWindow())
			{
				window.SelectSource(3);
				window.Choose("radioButton_MSGToMBOX_EML");
				string output = window.SelectDestination();
				window.Convert();

				string[] lines = File.ReadAllLines(Path.Combine(output, "Mail.mbox"));
				Assert.Equal(3, lines.Count(line => line.StartsWith("From ")));
				// Each generated body has a line starting "From the sender", which the mboxrd
				// writer escapes with ">". As a result, only the three separators start with "From
				// ".
				Assert.Equal(3, lines.Count(line => line == ">From the sender"));
			}
		}

		[Fact]
		public void TrialConvertsTheFirst25Messages()
		{
			using (MainWindow window = new MainWindow())
			{
				window.SelectSource(30);
				window.Choose("radioButton_MSGToEML");
				string output = window.SelectDestination();
				window.Convert();

				// There are 30 sources, but the trial run writes only 25 .eml files.
				Assert.Equal(25, Directory.GetFiles(output, "*.eml", SearchOption.AllDirectories).Length);
			}
		}

		[Theory]
		[InlineData("radioButton_MSGToPST")]
		[InlineData("radioButton_MSGToEML")]
		[InlineData("radioButton_MSGToMBOX_EML")]
		public void AMessageThatCannotBeReadIsNotReportedAsConverted(string format)
		{
			using (MainWindow window = new MainWindow())
			{
				// The broken file sits beside the two good ones that SelectSource(2) then writes,
				// so three are found and one fails.
				Directory.CreateDirectory(Path.Combine(window.Folder, "Mail"));
				File.WriteAllText(Path.Combine(window.Folder, "Mail", "broken.msg"), "not an Outlook message");
				window.SelectSource(2);
				window.Choose(format);
				window.SelectDestination();
				window.Convert("Conversion completed. Messages that could not be converted: 1.");
			}
		}

		[Theory]
		[InlineData("radioButton_MSGToPST")]
		[InlineData("radioButton_MSGToEML")]
		[InlineData("radioButton_MSGToMBOX_EML")]
		public void ADestinationThatCannotBeWrittenIsReportedAndTheFormResets(string format)
		{
			using (MainWindow window = new MainWindow())
			{
				window.SelectSource(2);
				window.Choose(format);
				string destination = window.SelectDestination();
				// A file now stands where the destination folder was, or a folder where the store goes.
				if (Directory.Exists(destination))
				{
					Directory.Delete(destination);
					File.WriteAllText(destination, string.Empty);
				}
				else
				{
					Directory.CreateDirectory(destination);
				}
				window.Answer(DialogResult.OK);
				// Exactly one more dialog, the error, is expected. The wait also holds until the
				// reset sets the button text.
				int shown = window.Shown.Count + 1;
				window.Click("button_Start");
				window.WaitFor(() => window.Shown.Count == shown && window.Get<Button>("button_Start").Text == "<<Stop");

				Assert.DoesNotContain("Conversion", window.Shown[shown - 1]);
			}
		}

		[Fact]
		public void StopEndsTheRunAndResetsTheForm()
		{
			using (MainWindow window = new MainWindow())
			{
				window.SelectSource(20);
				window.Choose("radioButton_MSGToEML");
				string output = window.SelectDestination();
				// These answers go, in order: Yes to the stop question, then OK to the two boxes
				// that follow.
				window.Answer(DialogResult.Yes);
				window.Answer(DialogResult.OK);
				window.Answer(DialogResult.OK);
				// The run waits for the window to show its progress, so Stop comes before the
				// first message is done.
				window.Click("button_Start");
				Assert.Equal("Stop", window.Get<Button>("button_Start").Text);
				window.Click("button_Start");
				// Shown already holds the two folder dialogs, so entries 2 to 4 are the question
				// and the two boxes.
				window.WaitFor(() => window.Shown.Count == 5);

				Assert.Equal("Please select Yes to stop the conversion.", window.Shown[2]);
				Assert.StartsWith("Conversion stopped.", window.Shown[3]);
				Assert.True(Directory.GetFiles(output, "*.eml", SearchOption.AllDirectories).Length < 20);
				Assert.Equal("<<Stop", window.Get<Button>("button_Start").Text);
				Assert.Equal(string.Empty, window.Get<TextBox>("textBox_Destination").Text);
				Assert.Equal(string.Empty, window.Get<Label>("label_MsgCount").Text);
			}
		}
	}
}
