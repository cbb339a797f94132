using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mbox2Pst;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MsgToPst.Tests
{
	// Opens the program's main window and drives it as a user does: buttons are clicked, and each
	// modal dialog it opens (message box, folder or file dialog, About) is answered in turn.
	internal sealed class MainWindow : IDisposable
	{
		#region Data Members

		private readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
		private readonly HashSet<Form> answered = new HashSet<Form>();
		private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

		#endregion Data Members

		#region Constructor

		public MainWindow()
		{
			this.Folder = Path.Combine(Path.GetTempPath(), "msgtopst-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(this.Folder);
			this.Shown = new List<string>();
			this.Form = new frmMainControl();
			this.timer.Interval = 50;
			this.timer.Tick += this.AnswerDialogs;
			this.timer.Start();
			this.Form.Show();
			Application.DoEvents();
		}

		#endregion Constructor

		#region Properties

		public frmMainControl Form { get; private set; }

		// A new folder for this test's inputs and outputs.
		public string Folder { get; private set; }

		// The text of every dialog answered so far, in order.
		public List<string> Shown { get; private set; }

		#endregion Properties

		#region Methods

		public T Get<T>(string field)
		{
			return (T)typeof(frmMainControl).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.Form);
		}

		// The next modal dialog is answered with result, as by a click on its button.
		public void Answer(DialogResult result)
		{
			this.answers.Enqueue(dialog => dialog.DialogResult = result);
		}

		public void Click(string button)
		{
			this.Get<Button>(button).PerformClick();
		}

		public void Choose(string radioButton)
		{
			this.Get<RadioButton>(radioButton).PerformClick();
		}

		// Writes count messages under Folder/Mail, alternately in Mail and in Mail/Sub, and selects
		// Mail as the source folder.
		public void SelectSource(int count)
		{
			string source = Path.Combine(this.Folder, "Mail");
			for (int index = 0; index < count; index++)
			{
				WriteMessage(Path.Combine(source, index % 2 == 0 ? string.Empty : "Sub", "m" + index + ".msg"), "Message " + index);
			}
			this.ChooseFolder(source);
			this.Click("button_Browse");
		}

		// Chooses a destination for the checked format, out.pst for PST and a folder for the others,
		// and returns the file or the folder it creates.
		public string SelectDestination()
		{
			if (this.Get<RadioButton>("radioButton_MSGToPST").Checked)
			{
				this.ChooseFile(Path.Combine(this.Folder, "out.pst"));
			}
			else
			{
				this.ChooseFolder(this.Folder);
			}
			this.Click("button_Browse2");
			return this.Get<TextBox>("textBox_Destination").Text;
		}

		// Clicks Start and waits for the run to end with its result and the trial message, both
		// answered with OK.
		public void Convert(string result = "Conversion completed successfully.")
		{
			this.Answer(DialogResult.OK);
			this.Answer(DialogResult.OK);
			int shown = this.Shown.Count + 2;
			this.Click("button_Start");
			this.WaitFor(() => this.Shown.Count == shown);
			Assert.StartsWith(result + " Output saved at: ", this.Shown[shown - 2]);
			Assert.Equal("The trial version converts only the first 25 messages. Please register to convert all messages.", this.Shown[shown - 1]);
		}

		public void WaitFor(Func<bool> condition)
		{
			DateTime end = DateTime.Now.AddSeconds(60);
			while (!condition())
			{
				Assert.True(DateTime.Now < end, "Timed out; dialogs shown: " + string.Join(" | ", this.Shown));
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		// Chooses folder in the folder dialog, as a user does by picking it and pressing OK.
		public void ChooseFolder(string folder)
		{
			this.answers.Enqueue(dialog =>
			{
				this.Get<FolderBrowserDialog>("folderBrowserDialog1").SelectedPath = folder;
				dialog.DialogResult = DialogResult.OK;
			});
		}

		// Types path over the name that the save dialog proposes, which Shown records, and
		// presses Save.
		public void ChooseFile(string path)
		{
			this.answers.Enqueue(dialog =>
			{
				SaveFileDialog save = this.Get<SaveFileDialog>("saveFileDialog1");
				ComboBox fileName = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(save);
				this.Shown.Add(fileName.Text);
				fileName.Text = path;
				((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(save)).PerformClick();
			});
		}

		public static void WriteMessage(string path, string subject)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (MsgKit.Email email = new MsgKit.Email(new MsgKit.Sender("alice@example.com", "Alice"), subject))
			{
				email.Recipients.AddTo("bob@example.com", "Bob");
				email.BodyText = "Body of " + subject + "\nFrom the sender";
				email.SentOn = DateTime.UtcNow;
				email.Save(path);
			}
		}

		public void Dispose()
		{
			this.timer.Dispose();
			this.Form.Dispose();
			Directory.Delete(this.Folder, true);
		}

		private void AnswerDialogs(object sender, EventArgs e)
		{
			foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList())
			{
				if (dialog.Modal && dialog.Visible && this.answers.Count != 0 && this.answered.Add(dialog))
				{
					FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					this.Shown.Add(text != null ? (string)text.GetValue(dialog) : dialog.Text);
					// A dialog component shows the same form each time it is opened, and may
					// reopen it between two ticks.
					dialog.VisibleChanged += (hidden, args) => this.answered.Remove(dialog);
					this.answers.Dequeue()(dialog);
				}
			}
		}

		#endregion Methods
	}
}
