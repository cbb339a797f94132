/*
 * A Windows Forms window that gathers every .msg file under a chosen folder and converts them on a
 * worker thread, using Aspose.Email, into a new PST store, separate MSG or EML files, or a single
 * MBOX file. The user first picks a source, which fills totalfiles and Source_Path, then a
 * destination, whose kind is recorded in Dest_Type, and then presses Start, which runs one of
 * three conversion methods on MAILTHREAD. The worker reads the shared file list and the bStop
 * flag, and reports back through UpdateProgress and UpdateConverted, which marshal onto the UI
 * thread with Invoke. Each conversion ends in Resetvalue, which empties the list and restores the
 * controls, so every run needs a new source selection. A registry check made at load decides trial
 * mode, which stops each conversion after the first 25 messages.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Aspose.Email.Mail;
using Aspose.Email.Outlook;
using Aspose.Email.Outlook.Pst;
using Aspose.Email.Formats.Mbox;

namespace Mbox2Pst
{
	/// <summary>
	/// The form owns all of the conversion state, and its worker thread reads that state directly
	/// while a conversion runs.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "<Pending>")]
	[SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "<Pending>")]
	[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "<Pending>")]
	[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "<Pending>")]
	[SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "<Pending>")]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "<Pending>")]
	public class frmMainControl : Form
	{
		#region Data Members

		private IContainer components;
		private Button button_Register;
		private Button button_Exit;
		private ProgressBar progressBar;
		private OpenFileDialog openFileDialog1;
		private TextBox textBox_Destination;
		private Button button_Browse;
		private SaveFileDialog saveFileDialog1;
		private Button button_Start;
		private Button button_About;
		private RadioButton radioButton_MSGToPST;
		private TextBox textBox_Source;
		private Button button_RegisterLink;
		private Label label_Converted;
		private Label label_Processing;
		private Button button_Activate;
		private FolderBrowserDialog folderBrowserDialog1;
		private Label label_MsgCount;
		private ProgressBar progressBar_Initialization;
		private RadioButton radioButton_MSGToMSG_EML;
		private RadioButton radioButton_MSGToMBOX_EML;
		private RadioButton radioButton_MSGToMSG;
		private RadioButton radioButton_MSGToEML;
		private Button button_Browse2;
		private Label label_Time;
		private Label label_Msg;
		private DataGridView dataGridView2;
		private GroupBox groupBox1;
		private Label label_FlatResult;
		private OpenFileDialog openFileDialog2;

		/// <summary>
		/// The folder picked as the source. Its last path segment names the top PST folder or
		/// output folder, and its trimmed length is used to cut each file path down to a relative
		/// path.
		/// </summary>
		private string Source_Path = string.Empty;
		/// <summary>
		/// Holds "OUTFolder" for a folder destination or "OutputFile" for a PST file. Start
		/// compares it with the selected format before it begins.
		/// </summary>
		private string Dest_Type = string.Empty;
		private string RegKey = string.Empty;
		private string Store_Name = string.Empty;
		private string SendFlagInPST = string.Empty;
		/// <summary>
		/// The worker running the current conversion. It is replaced on each Start and is suspended
		/// and resumed around the stop prompt.
		/// </summary>
		private System.Threading.Thread MAILTHREAD = null;
		/// <summary>
		/// Caption for every message box. It stays empty until CheckRegistration has run.
		/// </summary>
		private string str = string.Empty;
		private string str1 = string.Empty;

		/// <summary>
		/// True unless the registry check finds a serial value. When true, each conversion loop
		/// exits once the index reaches 25.
		/// </summary>
		private bool Trail_License;
		/// <summary>
		/// Set on the UI thread and polled by the worker at the top of each loop pass, so the
		/// message in progress finishes before the stop takes effect.
		/// </summary>
		private bool bStop;
		/// <summary>
		/// Full paths of the .msg files found under Source_Path, in the order Directory.GetFiles
		/// returned them. The worker indexes this list by position.
		/// </summary>
		private ArrayList totalfiles = new ArrayList();
		public string GlobalFolderName = string.Empty;
		private ArrayList dataGridData = new ArrayList();
		private ArrayList dataGrid1 = new ArrayList();

		#endregion Data Members

		#region Delegates

		/// <summary>
		/// Delegate types used to re-call the update and reset methods through Invoke when they run
		/// off the UI thread.
		/// </summary>
		private delegate void ResetValue();
		private delegate void ConvertedDelegate(int Total);
		private delegate void ProgressDelegate(int Total);

		#endregion Delegates

		#region Constructor

		/// <summary>
		/// Closing the window goes through frmMainControl_FormClosing, which asks for confirmation.
		/// </summary>
		public frmMainControl()
		{
			this.InitializeComponent();
			this.FormClosing += new FormClosingEventHandler(this.frmMainControl_FormClosing);
		}

		#endregion Constructor

		#region Methods

		/// <summary>
		/// Builds the controls. button_Start starts with the text "&lt;&lt;Stop", which differs
		/// from "Stop", so the first click takes the start branch. The progress bars and status
		/// labels stay hidden until the first progress update.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(frmMainControl));
			this.button_Browse2 = new Button();
			this.button_Register = new Button();
			this.progressBar = new ProgressBar();
			this.openFileDialog1 = new OpenFileDialog();
			this.textBox_Destination = new TextBox();
			this.button_RegisterLink = new Button();
			this.saveFileDialog1 = new SaveFileDialog();
			this.button_About = new Button();
			this.button_Exit = new Button();
			this.radioButton_MSGToMSG = new RadioButton();
			this.textBox_Source = new TextBox();
			this.button_Browse = new Button();
			this.label_MsgCount = new Label();
			this.label_Processing = new Label();
			this.button_Start = new Button();
			this.folderBrowserDialog1 = new FolderBrowserDialog();
			this.label_Converted = new Label();
			this.progressBar_Initialization = new ProgressBar();
			this.radioButton_MSGToMBOX_EML = new RadioButton();
			this.radioButton_MSGToMSG_EML = new RadioButton();
			this.radioButton_MSGToEML = new RadioButton();
			this.radioButton_MSGToPST = new RadioButton();
			this.openFileDialog2 = new OpenFileDialog();
			this.button_Activate = new Button();
			this.label_Time = new Label();
			this.label_Msg = new Label();
			this.dataGridView2 = new DataGridView();
			this.groupBox1 = new GroupBox();
			this.label_FlatResult = new Label();
			((ISupportInitialize)this.dataGridView2).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// button_Browse2
			// 
			this.button_Browse2.BackColor = Color.Transparent;
			this.button_Browse2.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.button_Browse2.ForeColor = SystemColors.InfoText;
			this.button_Browse2.ImageAlign = ContentAlignment.MiddleLeft;
			this.button_Browse2.Location = new Point(677, 298);
			this.button_Browse2.Name = "button_Browse2";
			this.button_Browse2.Size = new Size(78, 23);
			this.button_Browse2.TabIndex = 13;
			this.button_Browse2.Text = "Browse";
			this.button_Browse2.UseVisualStyleBackColor = false;
			this.button_Browse2.Click += new EventHandler(this.button_Browse2_Click);
			// 
			// button_Register
			// 
			this.button_Register.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.button_Register.ImageAlign = ContentAlignment.MiddleLeft;
			this.button_Register.Location = new Point(20, 449);
			this.button_Register.Name = "button_Register";
			this.button_Register.Size = new Size(90, 26);
			this.button_Register.TabIndex = 53;
			this.button_Register.Text = "Register";
			this.button_Register.UseVisualStyleBackColor = true;
			this.button_Register.Click += new EventHandler(this.Register_Click);
			// 
			// progressBar
			// 
			this.progressBar.Location = new Point(139, 416);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new Size(508, 11);
			this.progressBar.TabIndex = 51;
			this.progressBar.Visible = false;
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileName = "openFileDialog1";
			// 
			// textBox_Destination
			// 
			this.textBox_Destination.BackColor = Color.White;
			this.textBox_Destination.Location = new Point(565, 269);
			this.textBox_Destination.Name = "textBox_Destination";
			this.textBox_Destination.ReadOnly = true;
			this.textBox_Destination.Size = new Size(190, 20);
			this.textBox_Destination.TabIndex = 12;
			// 
			// button_RegisterLink
			// 
			this.button_RegisterLink.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.button_RegisterLink.ImageAlign = ContentAlignment.MiddleLeft;
			this.button_RegisterLink.Location = new Point(123, 449);
			this.button_RegisterLink.Name = "button_RegisterLink";
			this.button_RegisterLink.Size = new Size(132, 26);
			this.button_RegisterLink.TabIndex = 54;
			this.button_RegisterLink.Text = "Contact Us";
			this.button_RegisterLink.UseVisualStyleBackColor = true;
			this.button_RegisterLink.Click += new EventHandler(this.RegisterLink_Click);
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.Filter = "PST Files (*.pst)|*.pst";
			// 
			// button_About
			// 
			this.button_About.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.button_About.ImageAlign = ContentAlignment.MiddleLeft;
			this.button_About.Location = new Point(269, 449);
			this.button_About.Name = "button_About";
			this.button_About.Size = new Size(132, 26);
			this.button_About.TabIndex = 55;
			this.button_About.Text = "About";
			this.button_About.UseVisualStyleBackColor = true;
			this.button_About.Click += new EventHandler(this.button_About_Click);
			// 
			// button_Exit
			// 
			this.button_Exit.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.button_Exit.ImageAlign = ContentAlignment.MiddleLeft;
			this.button_Exit.Location = new Point(638, 449);
			this.button_Exit.Name = "button_Exit";
			this.button_Exit.Size = new Size(143, 26);
			this.button_Exit.TabIndex = 56;
			this.button_Exit.Text = "Exit";
			this.button_Exit.UseVisualStyleBackColor = true;
			this.button_Exit.Click += new EventHandler(this.button_Exit_Click);
			// 
			// radioButton_MSGToMSG
			// 
			this.radioButton_MSGToMSG.Location = new Point(0, 0);
			this.radioButton_MSGToMSG.Name = "radioButton_MSGToMSG";
			this.radioButton_MSGToMSG.Size = new Size(104, 24);
			this.radioButton_MSGToMSG.TabIndex = 0;
			// 
			// textBox_Source
			// 
			this.textBox_Source.BackColor = Color.White;
			this.textBox_Source.Location = new Point(548, 76);
			this.textBox_Source.Name = "textBox_Source";
			this.textBox_Source.ReadOnly = true;
			this.textBox_Source.Size = new Size(184, 20);
			this.textBox_Source.TabIndex = 43;
			this.textBox_Source.Visible = false;
			// 
			// button_Browse
			// 
			this.button_Browse.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.button_Browse.ForeColor = SystemColors.InfoText;
			this.button_Browse.ImageAlign = ContentAlignment.MiddleLeft;
			this.button_Browse.Location = new Point(40, 263);
			this.button_Browse.Name = "button_Browse";
			this.button_Browse.Size = new Size(170, 28);
			this.button_Browse.TabIndex = 41;
			this.button_Browse.Text = "Select Source Folder";
			this.button_Browse.UseVisualStyleBackColor = true;
			this.button_Browse.Click += new EventHandler(this.button_Browse_Click);
			// 
			// label_MsgCount
			// 
			this.label_MsgCount.AutoSize = true;
			this.label_MsgCount.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label_MsgCount.Location = new Point(45, 308);
			this.label_MsgCount.Name = "label_MsgCount";
			this.label_MsgCount.Size = new Size(0, 16);
			this.label_MsgCount.TabIndex = 48;
			// 
			// label_Processing
			// 
			this.label_Processing.AutoSize = true;
			this.label_Processing.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label_Processing.Location = new Point(16, 652);
			this.label_Processing.Name = "label_Processing";
			this.label_Processing.Size = new Size(0, 15);
			this.label_Processing.TabIndex = 47;
			// 
			// button_Start
			// 
			this.button_Start.BackColor = Color.FromArgb(192, 0, 0);
			this.button_Start.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.button_Start.ForeColor = Color.White;
			this.button_Start.ImageAlign = ContentAlignment.MiddleLeft;
			this.button_Start.Location = new Point(313, 351);
			this.button_Start.Name = "button_Start";
			this.button_Start.Size = new Size(165, 39);
			this.button_Start.TabIndex = 46;
			this.button_Start.Text = "<<Stop";
			this.button_Start.UseVisualStyleBackColor = false;
			this.button_Start.Click += new EventHandler(this.button_Start_Click);
			// 
			// label_Converted
			// 
			this.label_Converted.AutoSize = true;
			this.label_Converted.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label_Converted.Location = new Point(413, 652);
			this.label_Converted.Name = "label_Converted";
			this.label_Converted.Size = new Size(0, 16);
			this.label_Converted.TabIndex = 57;
			// 
			// progressBar_Initialization
			// 
			this.progressBar_Initialization.BackColor = Color.Red;
			this.progressBar_Initialization.ForeColor = Color.Red;
			this.progressBar_Initialization.Location = new Point(140, 399);
			this.progressBar_Initialization.MarqueeAnimationSpeed = 1;
			this.progressBar_Initialization.Maximum = 5;
			this.progressBar_Initialization.Name = "progressBar_Initialization";
			this.progressBar_Initialization.Size = new Size(318, 11);
			this.progressBar_Initialization.Step = 1;
			this.progressBar_Initialization.Style = ProgressBarStyle.Marquee;
			this.progressBar_Initialization.TabIndex = 59;
			this.progressBar_Initialization.Visible = false;
			// 
			// radioButton_MSGToMBOX_EML
			// 
			this.radioButton_MSGToMBOX_EML.AutoSize = true;
			this.radioButton_MSGToMBOX_EML.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.radioButton_MSGToMBOX_EML.ForeColor = Color.DarkGreen;
			this.radioButton_MSGToMBOX_EML.Location = new Point(433, 268);
			this.radioButton_MSGToMBOX_EML.Name = "radioButton_MSGToMBOX_EML";
			this.radioButton_MSGToMBOX_EML.Size = new Size(65, 18);
			this.radioButton_MSGToMBOX_EML.TabIndex = 3;
			this.radioButton_MSGToMBOX_EML.Text = "MBOX";
			this.radioButton_MSGToMBOX_EML.UseVisualStyleBackColor = true;
			this.radioButton_MSGToMBOX_EML.Click += new EventHandler(this.radioButton_Format_Click);
			// 
			// radioButton_MSGToMSG_EML
			// 
			this.radioButton_MSGToMSG_EML.AutoSize = true;
			this.radioButton_MSGToMSG_EML.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.radioButton_MSGToMSG_EML.ForeColor = Color.DarkGreen;
			this.radioButton_MSGToMSG_EML.Location = new Point(371, 268);
			this.radioButton_MSGToMSG_EML.Name = "radioButton_MSGToMSG_EML";
			this.radioButton_MSGToMSG_EML.Size = new Size(61, 18);
			this.radioButton_MSGToMSG_EML.TabIndex = 2;
			this.radioButton_MSGToMSG_EML.Text = "MSG";
			this.radioButton_MSGToMSG_EML.UseVisualStyleBackColor = true;
			this.radioButton_MSGToMSG_EML.Click += new EventHandler(this.radioButton_Format_Click);
			// 
			// radioButton_MSGToEML
			// 
			this.radioButton_MSGToEML.AutoSize = true;
			this.radioButton_MSGToEML.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.radioButton_MSGToEML.ForeColor = Color.DarkGreen;
			this.radioButton_MSGToEML.Location = new Point(316, 268);
			this.radioButton_MSGToEML.Name = "radioButton_MSGToEML";
			this.radioButton_MSGToEML.Size = new Size(52, 18);
			this.radioButton_MSGToEML.TabIndex = 1;
			this.radioButton_MSGToEML.Text = "EML";
			this.radioButton_MSGToEML.UseVisualStyleBackColor = true;
			this.radioButton_MSGToEML.Click += new EventHandler(this.radioButton_Format_Click);
			// 
			// radioButton_MSGToPST
			// 
			this.radioButton_MSGToPST.AutoSize = true;
			this.radioButton_MSGToPST.Checked = true;
			this.radioButton_MSGToPST.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.radioButton_MSGToPST.ForeColor = Color.DarkGreen;
			this.radioButton_MSGToPST.Location = new Point(262, 268);
			this.radioButton_MSGToPST.Name = "radioButton_MSGToPST";
			this.radioButton_MSGToPST.Size = new Size(51, 18);
			this.radioButton_MSGToPST.TabIndex = 0;
			this.radioButton_MSGToPST.TabStop = true;
			this.radioButton_MSGToPST.Text = "PST";
			this.radioButton_MSGToPST.UseVisualStyleBackColor = true;
			this.radioButton_MSGToPST.Click += new EventHandler(this.radioButton_Format_Click);
			// 
			// openFileDialog2
			// 
			this.openFileDialog2.Filter = "MSG Files (*.msg)|*.msg";
			this.openFileDialog2.Multiselect = true;
			// 
			// button_Activate
			// 
			this.button_Activate.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.button_Activate.ImageAlign = ContentAlignment.MiddleLeft;
			this.button_Activate.Location = new Point(446, 449);
			this.button_Activate.Name = "button_Activate";
			this.button_Activate.Size = new Size(132, 26);
			this.button_Activate.TabIndex = 65;
			this.button_Activate.Text = "Activate";
			this.button_Activate.UseVisualStyleBackColor = true;
			this.button_Activate.Click += new EventHandler(this.button_Activate_Click);
			// 
			// label_Time
			// 
			this.label_Time.AutoSize = true;
			this.label_Time.BackColor = Color.Transparent;
			this.label_Time.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label_Time.ForeColor = Color.Black;
			this.label_Time.Location = new Point(28, 414);
			this.label_Time.Name = "label_Time";
			this.label_Time.Size = new Size(100, 13);
			this.label_Time.TabIndex = 66;
			this.label_Time.Text = "Reading Messages";
			this.label_Time.Visible = false;
			// 
			// label_Msg
			// 
			this.label_Msg.AutoSize = true;
			this.label_Msg.BackColor = Color.Transparent;
			this.label_Msg.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label_Msg.ForeColor = Color.Black;
			this.label_Msg.Location = new Point(28, 397);
			this.label_Msg.Name = "label_Msg";
			this.label_Msg.Size = new Size(82, 13);
			this.label_Msg.TabIndex = 67;
			this.label_Msg.Text = "Converting...";
			this.label_Msg.Visible = false;
			// 
			// dataGridView2
			// 
			this.dataGridView2.AllowUserToAddRows = false;
			this.dataGridView2.BackgroundColor = Color.FromArgb(224, 224, 224);
			this.dataGridView2.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
			this.dataGridView2.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView2.Location = new Point(123, 220);
			this.dataGridView2.Name = "dataGridView2";
			this.dataGridView2.ReadOnly = true;
			this.dataGridView2.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
			this.dataGridView2.RowHeadersVisible = false;
			this.dataGridView2.RowTemplate.DefaultCellStyle.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.dataGridView2.RowTemplate.DefaultCellStyle.ForeColor = Color.Green;
			this.dataGridView2.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView2.Size = new Size(38, 27);
			this.dataGridView2.TabIndex = 49;
			this.dataGridView2.Visible = false;
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = Color.Transparent;
			this.groupBox1.Controls.Add(this.dataGridView2);
			this.groupBox1.FlatStyle = FlatStyle.Popup;
			this.groupBox1.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.groupBox1.Location = new Point(569, 361);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(216, 34);
			this.groupBox1.TabIndex = 63;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Files";
			this.groupBox1.Visible = false;
			// 
			// label_FlatResult
			// 
			this.label_FlatResult.AutoSize = true;
			this.label_FlatResult.BackColor = Color.Transparent;
			this.label_FlatResult.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label_FlatResult.ForeColor = Color.Black;
			this.label_FlatResult.Location = new Point(476, 396);
			this.label_FlatResult.Name = "label_FlatResult";
			this.label_FlatResult.Size = new Size(105, 13);
			this.label_FlatResult.TabIndex = 68;
			this.label_FlatResult.Text = "Conversion Result";
			this.label_FlatResult.Visible = false;
			// 
			// frmMainControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackgroundImage = (Image)resources.GetObject("$this.BackgroundImage");
			this.ClientSize = new Size(800, 489);
			this.Controls.Add(this.button_Browse2);
			this.Controls.Add(this.textBox_Destination);
			this.Controls.Add(this.radioButton_MSGToMSG_EML);
			this.Controls.Add(this.radioButton_MSGToMBOX_EML);
			this.Controls.Add(this.radioButton_MSGToEML);
			this.Controls.Add(this.label_FlatResult);
			this.Controls.Add(this.label_Msg);
			this.Controls.Add(this.label_Time);
			this.Controls.Add(this.radioButton_MSGToPST);
			this.Controls.Add(this.button_Activate);
			this.Controls.Add(this.button_Exit);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.progressBar_Initialization);
			this.Controls.Add(this.label_Converted);
			this.Controls.Add(this.button_Register);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.button_RegisterLink);
			this.Controls.Add(this.button_About);
			this.Controls.Add(this.textBox_Source);
			this.Controls.Add(this.button_Browse);
			this.Controls.Add(this.label_MsgCount);
			this.Controls.Add(this.label_Processing);
			this.Controls.Add(this.button_Start);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.MaximizeBox = false;
			this.Name = "frmMainControl";
			this.RightToLeft = RightToLeft.No;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "MSG to PST";
			this.Load += new EventHandler(this.frmMainControl_Load);
			((ISupportInitialize)this.dataGridView2).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// CheckRegistration runs first because it sets the message box caption, the title and the
		/// trial flag that later steps and conversions use. Its return value is not checked.
		/// </summary>
		private void frmMainControl_Load(object sender, EventArgs e)
		{
			bool registered = this.CheckRegistration();
			this.SetAsposeLicense();
			this.LoadGrid();
		}

		/// <summary>
		/// Binds a one-row list so the grid builds its columns from the bindable properties of
		/// clMsgTypes. Columns[0] needs at least one such property to exist.
		/// </summary>
		private void LoadGrid()
		{
			this.dataGridView2.DataSource = this.GetDataSourceSamplegrid();
			this.dataGridView2.Columns[0].HeaderText = "Files to be Converted";
			this.dataGridView2.Columns[0].Width = 1000;
		}

		private ArrayList GetDataSourceSamplegrid()
		{
			clMsgTypes msgType = new clMsgTypes();
			msgType.FileName = string.Empty;
			ArrayList list = new ArrayList();
			list.Add(msgType);
			return list;
		}

		private void button_About_Click(object sender, EventArgs e)
		{
			new About().ShowDialog();
		}

		/// <summary>
		/// Replaces the file list with every .msg file in the chosen folder tree and sizes the
		/// progress bar to match.
		/// </summary>
		private void button_Browse_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
				{
					this.textBox_Source.Text = this.folderBrowserDialog1.SelectedPath;
					this.Source_Path = this.folderBrowserDialog1.SelectedPath;
					//clear the array if any files are present
					this.totalfiles.Clear();
					// Every file under the tree is listed and filtered by extension
					// case-insensitively, so MSG and .Msg files are included too. Any exception,
					// such as an unreadable subfolder, is shown and leaves the list empty.
					foreach (string file in Directory.GetFiles(this.textBox_Source.Text.Trim(), "*", SearchOption.AllDirectories))
					{
						if (file.ToLower().EndsWith(".msg"))
						{
							this.totalfiles.Add(file);
						}
					}

					this.label_MsgCount.Text = (this.totalfiles.Count != 0
							? this.totalfiles.Count.ToString() + " Messages Found"
							: this.totalfiles.Count.ToString() + " Messages Found");
					// Setting DataSource to null first forces the grid to rebind even when the
					// same list object is assigned again.
					this.dataGridView2.DataSource = null;
					this.dataGridView2.DataSource = this.dataGridData;
					// UpdateProgress sets Value to index + 1, which never exceeds this count. With
					// no files found, the maximum is 0.
					this.progressBar.Maximum = this.totalfiles.Count;
				}
			}
			catch (Exception exception)
			{
				MessageBox.Show(exception.Message, this.str, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// MSG, EML and MBOX all write into a new timestamped folder under the chosen one. PST asks
		/// for a file name instead. If either dialog is cancelled, the destination box stays empty,
		/// which Start rejects.
		/// </summary>
		private void button_Browse2_Click(object sender, EventArgs e)
		{
			if (this.radioButton_MSGToMSG_EML.Checked || this.radioButton_MSGToEML.Checked ||
					this.radioButton_MSGToMBOX_EML.Checked)
			{
				this.textBox_Destination.Text = string.Empty;
				this.folderBrowserDialog1.SelectedPath = string.Empty;
				if (this.folderBrowserDialog1.ShowDialog() != DialogResult.OK)
				{
					return;
				}

				// The timestamp uses a 24-hour clock (HH), so runs in one minute share a folder
				// name and CreateDirectory then reuses the existing folder.
				string selectedPath = this.folderBrowserDialog1.SelectedPath;
				selectedPath = selectedPath + Path.DirectorySeparatorChar + "Mail_" + DateTime.Now.ToString("dd-MM-yy_HH-mm");
				Directory.CreateDirectory(selectedPath);
				this.textBox_Destination.Text = selectedPath;
				this.Dest_Type = "OUTFolder";
				return;
			}
			// Store_Name keeps the suggested base name. MSGToPST uses it as the display name of
			// the new store even when the user types a different file name.
			this.Store_Name = string.Empty;
			this.textBox_Destination.Text = string.Empty;
			this.Store_Name = "MAIL_" + DateTime.Now.ToString("dd-MM-yy_HH-mm");
			this.saveFileDialog1.FileName = this.Store_Name;
			if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				this.textBox_Destination.Text = this.saveFileDialog1.FileName;
				this.Dest_Type = "OutputFile";
			}
		}

		/// <summary>
		/// Uses one button both to start and to stop. The text "Stop" is set only while a worker
		/// has been started.
		/// </summary>
		private void button_Start_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.button_Start.Text == "Stop")
				{
					if (this.MAILTHREAD != null)
					{
#pragma warning disable 618
						// The worker is paused while the prompt is open, so it converts no more
						// messages before the user answers. It is resumed whatever the answer.
						this.MAILTHREAD.Suspend();
#pragma warning restore 618
					}

					string message = "Please select Yes to stop the conversion.";
					MessageBoxButtons buttons = MessageBoxButtons.YesNo;
					DialogResult result = MessageBox.Show(message, this.str, buttons, MessageBoxIcon.Question);
					if (result == DialogResult.Yes)
					{
						this.bStop = true;
					}
					else
					{
						this.bStop = false;
					}

					if (this.MAILTHREAD != null)
					{
#pragma warning disable 618
						this.MAILTHREAD.Resume();
#pragma warning restore 618
					}
				}
				else
				{
					// The source must have been browsed since the last run, because Resetvalue
					// empties totalfiles after each conversion.
					if (this.totalfiles.Count == 0)
					{
						string message = "Please Select Source Folder.";
						MessageBoxButtons buttons = MessageBoxButtons.OK;
						MessageBox.Show(message, this.str, buttons, MessageBoxIcon.Warning);
						return;
					}
					// A PST needs a file destination and the other formats a folder, so a
					// destination chosen before the format was changed is asked for again.
					if (!(this.textBox_Destination.Text.Trim() == string.Empty) &&
							(this.Dest_Type == "OutputFile") == this.radioButton_MSGToPST.Checked)
					{
						this.MAILTHREAD = null;
						if (this.Dest_Type == "OUTFolder")
						{
							if (this.radioButton_MSGToEML.Checked || this.radioButton_MSGToMSG_EML.Checked)
							{
								// MSG and EML share one method, which reads the EML radio button
								// to choose the extension and the save format.
								this.MAILTHREAD = new Thread(this.MSGTOMSG);
							}
							else if (this.radioButton_MSGToMBOX_EML.Checked)
							{
								this.MAILTHREAD = new Thread(this.MSGTOMBOX);
							}

							if (this.MAILTHREAD != null)
							{
								this.button_Start.Text = "Stop";
								this.button_Browse.Enabled = false;
								this.button_Browse2.Enabled = false;
							}
							this.MAILTHREAD.Start();
						}
						else if (this.Dest_Type == "OutputFile")
						{
							this.MAILTHREAD = new Thread(this.MSGToPST);
							if (this.MAILTHREAD != null)
							{
								this.button_Start.Text = "Stop";
								this.button_Browse.Enabled = false;
								this.button_Browse2.Enabled = false;
							}
							this.MAILTHREAD.Start();
						}
					}
					else
					{
						string message = "Please select Destination.";
						MessageBoxButtons buttons = MessageBoxButtons.OK;
						MessageBox.Show(message, this.str, buttons, MessageBoxIcon.Warning);
						return;
					}
				}
			}
			catch (Exception exception)
			{
				DialogResult dialogResult1 = MessageBox.Show(exception.ToString());
			}
		}

		/// <summary>
		/// A Yes answer ends the whole process at once, a running conversion thread included,
		/// without the normal form shutdown.
		/// </summary>
		private void button_Exit_Click(object sender, EventArgs e)
		{
			string message = "Please select Yes to stop the conversion.";
			MessageBoxButtons buttons = MessageBoxButtons.YesNo;
			DialogResult result = MessageBox.Show(message, this.str, buttons, MessageBoxIcon.Question);
			if (result == DialogResult.Yes)
			{
				// Scans all processes to find the one whose Id matches the current process and
				// kills only that one.
				foreach (System.Diagnostics.Process process in System.Diagnostics.Process.GetProcesses())
				{
					if (process.Id == System.Diagnostics.Process.GetCurrentProcess().Id)
					{
						process.Kill();
					}
				}
			}
		}

		/// <summary>
		/// Launches a separate executable by relative name, so it resolves against the current
		/// working directory.
		/// </summary>
		private void Register_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start("MailConvertSerialKeyGen.exe");
		}

		private void RegisterLink_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start("mailto:support@mailconvert.example");
		}

		/// <summary>
		/// Passes the registry key path computed in CheckRegistration to the activation program,
		/// waits until it exits, then repeats the check so the title and buttons reflect any new
		/// serial value.
		/// </summary>
		private void button_Activate_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process p = System.Diagnostics.Process.Start("Activation.exe", this.RegKey);
			p.WaitForExit();
			bool registered = this.CheckRegistration();
		}

		/// <summary>
		/// Yes kills the process. Any other answer cancels the close and leaves the form open.
		/// </summary>
		private void frmMainControl_FormClosing(object sender, FormClosingEventArgs e)
		{
			string message = "Please select Yes to stop the conversion.";
			MessageBoxButtons buttons = MessageBoxButtons.YesNo;
			DialogResult result = MessageBox.Show(message, this.str, buttons, MessageBoxIcon.Question);
			if (result == DialogResult.Yes)
			{
				foreach (System.Diagnostics.Process process in System.Diagnostics.Process.GetProcesses())
				{
					if (process.Id == System.Diagnostics.Process.GetCurrentProcess().Id)
					{
						process.Kill();
					}
				}
				return;
			}
			e.Cancel = true;
		}

		/// <summary>
		/// Prefixes the title with enough dashes to push it roughly to the centre of the form.
		/// Example: width 800 gives a middle of 400, a 200 px title gives startPos 300, and a 5 px
		/// dash gives 59 loop passes plus the first dash, 60 dashes in total.
		/// </summary>
		private void animate()
		{
			Graphics g = this.CreateGraphics();

			float middleOfTheForm = this.Width / 2;

			SizeF sizeOfTheTitle = g.MeasureString(this.Text.Trim(), this.Font);
			double startPos = middleOfTheForm - (sizeOfTheTitle.Width / 2);
			sizeOfTheTitle = g.MeasureString("-", this.Font);
			double sizeOfEachSpace = sizeOfTheTitle.Width;
			string text = "-";
			for (double padding = 0; padding + sizeOfEachSpace < startPos; padding += sizeOfEachSpace)
			{
				text += "-";
			}

			this.Text = text + this.Text.Trim();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Repeats the count label, grid rebind and progress bar sizing done after a source is
		/// browsed.
		/// </summary>
		private void RefreshdataGrid(string Filename)
		{
			if (this.totalfiles.Count != 0)
			{
				this.label_MsgCount.Text = this.totalfiles.Count.ToString() + " Messages Found";
			}
			else
			{
				this.label_MsgCount.Text = this.totalfiles.Count.ToString() + " Messages Found";
			}

			this.dataGridView2.DataSource = null;
			this.dataGridView2.DataSource = this.dataGridData;
			this.progressBar.Maximum = this.totalfiles.Count;
		}

		private void radioButton_Format_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Sets the trial flag, window title, captions and button states from the registry, and
		/// always returns true.
		/// </summary>
		private bool CheckRegistration()
		{
			this.Trail_License = true;
			string encodedKey = "ENCODED_REGISTRY_KEY_PLACEHOLDER";
			byte[] keyBytes = Encoding.UTF8.GetBytes(encodedKey);
			// Each byte of the embedded string is XORed with 10 to form the HKEY_CLASSES_ROOT
			// subkey path that is checked.
			byte[] decodedBytes = this.GetBytes(keyBytes, 10);
			this.RegKey = Encoding.UTF8.GetString(decodedBytes);
			try
			{
				// The mere presence of a SerialKey value counts as registered; its contents are
				// not examined. A missing key, a missing value or any exception leaves trial mode
				// on.
				RegistryKey registryKey = Registry.ClassesRoot.OpenSubKey(this.RegKey);
				if (registryKey != null)
				{
					object value = registryKey.GetValue("SerialKey");
					if (value != null)
					{
						this.Trail_License = false;
					}
				}
			}
			catch (Exception)
			{
			}

			if (this.Trail_License)
			{
				this.str = "MSG to PST Converter - Trial";
				this.str1 = "MSG to PST Converter (Trial Version)";
			}
			else
			{
				this.str = "MSG to PST Converter";
				this.str1 = "MSG to PST Converter (Registered Version)";
				// A registered copy hides Activate and disables the contact button.
				this.button_Activate.Visible = false;
				this.button_RegisterLink.Enabled = false;
			}
			this.Text = this.str1;
			return true;
		}

		/// <summary>
		/// Loads the Aspose.Email license from an in-memory copy of an embedded string before any
		/// conversion runs.
		/// </summary>
		private void SetAsposeLicense()
		{
			string licenseXml = "ASPOSE_LICENSE_XML_PLACEHOLDER";
			byte[] licenseBytes = Encoding.UTF8.GetBytes(licenseXml);
			MemoryStream stream = new MemoryStream(licenseBytes);
			new Aspose.Email.License().SetLicense(stream);
		}

		/// <summary>
		/// Worker method that creates a Unicode PST at the destination path and adds each message
		/// under a folder named after the source folder, rebuilding the source subfolder tree
		/// inside it.
		/// </summary>
		private void MSGToPST()
		{
			PersonalStorage pst = null;
			try
			{
				pst = PersonalStorage.Create(this.textBox_Destination.Text.Trim(), FileFormatVersion.Unicode);
				pst.Store.ChangeDisplayName(this.Store_Name);
				ArrayList folders = new ArrayList();
				folders.Add("Inbox");
				folders.Add("Outbox");
				folders.Add("Sent Items");
				folders.Add("Drafts");
				folders.Add("Deleted Items");
				folders.Add("Junk E-mail");
				folders.Add("Calendar");
				// Example: Source_Path C:\Mail gives 7, so C:\Mail\Work\a.msg becomes Work\a.msg
				// after Substring(8). A trailing separator on Source_Path is trimmed so the cut
				// still lands after it.
				int sourceLength = this.Source_Path.TrimEnd(Path.DirectorySeparatorChar).Length;
				int index = 0;
				int failed = 0;
				while (index < this.totalfiles.Count)
				{
					if (this.bStop)
					{
						break;
					}

					FolderInfo folder = null;
					string folderName = string.Empty;
					// This runs again for every message. If creating the predefined folder throws,
					// the existing Inbox is used as the parent instead.
					int position = this.Source_Path.LastIndexOf(Path.DirectorySeparatorChar);
					if (position != -1)
					{
						folderName = this.Source_Path.Substring(position + 1);
						try
						{
							folder = pst.CreatePredefinedFolder(folderName, StandardIpmFolder.Inbox);
						}
						catch
						{
							folder = pst.GetPredefinedFolder(StandardIpmFolder.Inbox);
						}
					}
					else
					{
						folder = pst.CreatePredefinedFolder("Inbox", StandardIpmFolder.Inbox);
					}

					// Walks the relative path one separator at a time, reusing or adding a
					// subfolder for each segment. Work\2020\a.msg gives Work, then 2020, and stops
					// at a.msg. The outer check only guards against a Source_Path with no
					// separator.
					string relativePath = this.totalfiles[index].ToString().Substring(sourceLength + 1);
					position = this.Source_Path.LastIndexOf(Path.DirectorySeparatorChar);
					while (position != -1)
					{
						position = relativePath.IndexOf(Path.DirectorySeparatorChar);
						if (position == -1)
						{
							break;
						}
						string subFolderName = relativePath.Substring(0, position);
						FolderInfo subFolder = folder.GetSubFolder(subFolderName);
						if (subFolder == null)
						{
							folder = folder.AddSubFolder(subFolderName);
						}
						else
						{
							folder = subFolder;
						}
						relativePath = relativePath.Remove(0, position + 1);
					}

					// Indices 0 to 24 are converted, so a trial run stops after 25 messages.
					if (this.Trail_License && index >= 25)
					{
						break;
					}

					this.UpdateProgress(index + 1);
					try
					{
						if (folder != null)
						{
							// Each message is loaded as an Outlook MSG and converted to MAPI form
							// before it is added. A failure is counted and the loop moves on.
							MailMessage mailMessage = MailMessage.Load(this.totalfiles[index].ToString(), MailMessageLoadOptions.DefaultMsg);
							MapiMessage mapiMessage = MapiMessage.FromMailMessage(mailMessage);
							folder.AddMessage(mapiMessage);
						}
					}
					catch
					{
						failed++;
					}
					// The converted count is messages attempted minus failures. Example: at index
					// 4 with one failure, it reports 4.
					this.UpdateConverted(index + 1 - failed);
					index++;
				}

				// Adds the standard folders under the root if they are missing, once all messages
				// are in place.
				foreach (string name in folders)
				{
					if (pst.RootFolder.GetSubFolder(name) == null)
					{
						pst.RootFolder.AddSubFolder(name);
					}
				}
				// Disposing the store closes the PST file before the result is reported and its
				// folder is opened.
				pst.Dispose();

				string message;
				if (this.bStop)
				{
					message = "Conversion stopped.";
				}
				else if (failed != 0)
				{
					message = "Conversion completed. Messages that could not be converted: " + failed.ToString() + ".";
				}
				else
				{
					message = "Conversion completed successfully.";
				}
				string outputPath = this.textBox_Destination.Text.Trim();
				message += " Output saved at: " + outputPath;
				// The form is reset before the modal result box is shown, so the controls are
				// ready for a new run while the message is open.
				this.Resetvalue();
				TopMostMessageBox.Show(message, this.str);
				if (this.Trail_License)
				{
					message = "The trial version converts only the first 25 messages. Please register to convert all messages.";
					DialogResult result = TopMostMessageBox.Show(message, this.str);
				}
				try
				{
					// Opens the folder that holds the new PST. Errors are ignored because the
					// conversion has already finished.
					System.Diagnostics.Process.Start(this.splitFilePath(outputPath));
				}
				catch
				{
				}
			}
			catch (Exception exception)
			{
				// On an unexpected error, the store is closed and the form reset before the
				// message is shown.
				if (pst != null)
				{
					pst.Dispose();
				}
				this.Resetvalue();
				MessageBox.Show(exception.Message);
			}
		}

		/// <summary>
		/// Worker method that writes each message as its own .msg or .eml file, mirroring the
		/// source subfolder tree under destination\&lt;source folder name&gt;.
		/// </summary>
		private void MSGTOMSG()
		{
			try
			{
				int sourceLength = this.Source_Path.TrimEnd(Path.DirectorySeparatorChar).Length;
				int index = 0;
				int failed = 0;
				while (index < this.totalfiles.Count)
				{
					if (this.bStop)
					{
						break;
					}

					string fileName = string.Empty;
					// Takes the file name without its final extension. Example: C:\Mail\a.b.msg
					// gives a.b. Files with the same name in one folder resolve to the same output
					// path.
					int position = this.totalfiles[index].ToString().LastIndexOf(Path.DirectorySeparatorChar);
					if (position != -1)
					{
						fileName = this.totalfiles[index].ToString().Substring(position + 1);
						position = fileName.LastIndexOf('.');
						if (position != -1)
						{
							fileName = fileName.Substring(0, position);
						}
					}

					string outputFolder = string.Empty;
					string folderName = string.Empty;
					// Folder creation errors are ignored here. A failure then surfaces when the
					// message is saved and is counted there.
					position = this.Source_Path.LastIndexOf(Path.DirectorySeparatorChar);
					if (position != -1)
					{
						folderName = this.Source_Path.Substring(position + 1);
						outputFolder = folderName;
						try
						{
							outputFolder = this.textBox_Destination.Text + Path.DirectorySeparatorChar + outputFolder;
							if (!Directory.Exists(outputFolder))
							{
								Directory.CreateDirectory(outputFolder);
							}
						}
						catch
						{
						}
					}
					else
					{
						outputFolder = this.textBox_Destination.Text;
					}

					// Same relative-path walk as in MSGToPST, but each segment becomes a directory
					// on disk and is created if it is missing.
					string relativePath = this.totalfiles[index].ToString().Substring(sourceLength + 1);
					position = this.Source_Path.LastIndexOf(Path.DirectorySeparatorChar);
					while (position != -1)
					{
						position = relativePath.IndexOf(Path.DirectorySeparatorChar);
						if (position == -1)
						{
							break;
						}
						string subFolderName = relativePath.Substring(0, position);
						if (!Directory.Exists(outputFolder + Path.DirectorySeparatorChar + subFolderName))
						{
							outputFolder = outputFolder + Path.DirectorySeparatorChar + subFolderName;
							Directory.CreateDirectory(outputFolder);
						}
						else
						{
							outputFolder = outputFolder + Path.DirectorySeparatorChar + subFolderName;
						}
						relativePath = relativePath.Remove(0, position + 1);
					}

					if (this.Trail_License && index >= 25)
					{
						break;
					}

					this.UpdateProgress(index + 1);
					string outputFile = string.Empty;
					// Any choice other than EML gets a .msg extension and is saved as an Outlook
					// message; EML is saved as MIME.
					if (!this.radioButton_MSGToEML.Checked)
					{
						outputFile = outputFolder + Path.DirectorySeparatorChar + fileName + ".msg";
					}
					else
					{
						outputFile = outputFolder + Path.DirectorySeparatorChar + fileName + ".eml";
					}
					try
					{
						MailMessage mailMessage = MailMessage.Load(this.totalfiles[index].ToString(), MailMessageLoadOptions.DefaultMsg);
						mailMessage.Save(outputFile, this.radioButton_MSGToEML.Checked ? SaveOptions.DefaultEml : SaveOptions.DefaultMsg);
					}
					catch
					{
						failed++;
					}
					this.UpdateConverted(index + 1 - failed);
					index++;
				}

				string message;
				if (this.bStop)
				{
					message = "Conversion stopped.";
				}
				else if (failed != 0)
				{
					message = "Conversion completed. Messages that could not be converted: " + failed.ToString() + ".";
				}
				else
				{
					message = "Conversion completed successfully.";
				}
				message += " Output saved at: " + this.textBox_Destination.Text.Trim();
				this.Resetvalue();
				TopMostMessageBox.Show(message, this.str);
				if (this.Trail_License)
				{
					message = "The trial version converts only the first 25 messages. Please register to convert all messages.";
					TopMostMessageBox.Show(message, this.str);
				}
			}
			catch (Exception exception)
			{
				this.Resetvalue();
				MessageBox.Show(exception.Message);
			}
		}

		/// <summary>
		/// Worker method that appends every message, without subfolders, to one file named
		/// &lt;source folder name&gt;.mbox in the destination, or Mailbox.mbox when Source_Path has
		/// no separator.
		/// </summary>
		private void MSGTOMBOX()
		{
			try
			{
				string folderName = string.Empty;
				int position = this.Source_Path.LastIndexOf(Path.DirectorySeparatorChar);
				if (position != -1)
				{
					folderName = this.Source_Path.Substring(position + 1);
				}
				else
				{
					folderName = "Mailbox";
				}
				string outputFile = this.textBox_Destination.Text + Path.DirectorySeparatorChar + folderName + ".mbox";
				MboxrdStorageWriter writer = new MboxrdStorageWriter(outputFile, false);
				int index = 0;
				int failed = 0;
				while (index < this.totalfiles.Count)
				{
					// The stop and trial checks both come before any work, so in trial mode
					// exactly 25 messages are written.
					if (this.bStop || (this.Trail_License && index >= 25))
					{
						break;
					}

					this.UpdateProgress(index + 1);
					try
					{
						MailMessage mailMessage = MailMessage.Load(this.totalfiles[index].ToString(), MailMessageLoadOptions.DefaultMsg);
						writer.WriteMessage(mailMessage);
					}
					catch
					{
						failed++;
					}
					this.UpdateConverted(index + 1 - failed);
					index++;
				}
				// Disposing the writer closes the MBOX file before the result message appears.
				writer.Dispose();

				string message;
				if (this.bStop)
				{
					message = "Conversion stopped.";
				}
				else if (failed != 0)
				{
					message = "Conversion completed. Messages that could not be converted: " + failed.ToString() + ".";
				}
				else
				{
					message = "Conversion completed successfully.";
				}
				message += " Output saved at: " + this.textBox_Destination.Text.Trim();
				this.Resetvalue();
				TopMostMessageBox.Show(message, this.str);
				if (this.Trail_License)
				{
					message = "The trial version converts only the first 25 messages. Please register to convert all messages.";
					DialogResult trialResult = TopMostMessageBox.Show(message, this.str);
				}
			}
			catch (Exception exception)
			{
				this.Resetvalue();
				MessageBox.Show(exception.Message);
			}
		}

		/// <summary>
		/// Shows the progress bar and the running message number. Off the UI thread it re-calls
		/// itself through Invoke, which blocks the worker until the update is done.
		/// </summary>
		private void UpdateProgress(int Total)
		{
			if (!this.label_Processing.InvokeRequired)
			{
				this.progressBar.Visible = true;
				this.label_Time.Visible = true;
				if (Total != 0)
				{
					this.label_Processing.Text = "Processing message: " + Total.ToString();
				}
				else
				{
					this.label_Processing.Text = "Processing...";
				}
				// A zero or negative total updates the label only and leaves the bar value as it
				// is.
				if (Total <= 0)
				{
					return;
				}
				this.progressBar.Value = Total;
				return;
			}
			ProgressDelegate d = new ProgressDelegate(this.UpdateProgress);
			this.Invoke(d, new object[] { Total });
		}

		/// <summary>
		/// Updates the converted count and the summary label, each block marshalling to the UI
		/// thread when needed. Exceptions in either block are swallowed so a failed label update
		/// cannot stop the worker.
		/// </summary>
		private void UpdateConverted(int Total)
		{
			try
			{
				if (!this.label_Converted.InvokeRequired)
				{
					this.label_Converted.Text = "Converted: " + Total.ToString();
					this.progressBar_Initialization.Visible = true;
					this.label_Msg.Visible = true;
				}
				else
				{
					ConvertedDelegate d = new ConvertedDelegate(this.UpdateConverted);
					this.Invoke(d, new object[] { Total });
				}
			}
			catch
			{
			}

			// Picks the wording for the summary label: 0 gives "No message converted", 1 gives the
			// singular form, and any other value except -2 shows the number.
			try
			{
				if (this.label_FlatResult.InvokeRequired)
				{
					ConvertedDelegate d = new ConvertedDelegate(this.UpdateConverted);
					this.Invoke(d, new object[] { Total });
				}
				else if (Total == 0)
				{
					this.label_FlatResult.Visible = true;
					this.label_FlatResult.Text = "No message converted";
					this.label_FlatResult.Location = new Point(476, 396);
				}
				else if (Total == 1)
				{
					this.label_FlatResult.Visible = true;
					this.label_FlatResult.Text = "1 message converted";
					this.label_FlatResult.Location = new Point(476, 396);
				}
				else if (Total != -2)
				{
					this.label_FlatResult.Visible = true;
					this.label_FlatResult.Text = Total.ToString() + " messages converted";
					this.label_FlatResult.Location = new Point(476, 396);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Clears only the source box and the grid. totalfiles and Source_Path keep the earlier
		/// selection.
		/// </summary>
		private void button_SourceClear_Click(object sender, EventArgs e)
		{
			this.textBox_Source.Text = string.Empty;
			this.LoadGrid();
		}

		/// <summary>
		/// XORs every byte with iValue. Applying it twice with the same value gives back the input,
		/// and an empty array gives an empty result. The result of a byte XORed with 10 stays
		/// within 0 to 255, so Convert.ToByte cannot overflow.
		/// </summary>
		public byte[] GetBytes(byte[] szData, int iValue)
		{
			byte[] data = new byte[szData.Length];
			for (int i = 0; i < szData.Length; i++)
			{
				data[i] = Convert.ToByte((int)szData[i] ^ iValue);
			}
			return data;
		}

		/// <summary>
		/// Returns the form to its idle state after a conversion and clears bStop so the next run
		/// is not stopped at once. Called from worker threads, it re-runs itself on the UI thread.
		/// </summary>
		private void Resetvalue()
		{
			try
			{
				if (!this.textBox_Source.InvokeRequired)
				{
					this.dataGridData.Clear();
					this.totalfiles.Clear();
					this.textBox_Source.Text = string.Empty;
					this.textBox_Destination.Text = string.Empty;
					this.LoadGrid();
					this.progressBar.Value = 0;
					this.progressBar.Visible = false;
					this.label_Time.Visible = false;
					this.progressBar_Initialization.Visible = false;
					this.label_FlatResult.Visible = false;
					this.label_Msg.Visible = false;

					this.label_Processing.Text = string.Empty;
					this.label_MsgCount.Text = string.Empty;
					this.label_Converted.Text = string.Empty;

					// Restores PST as the format and "<<Stop" as the button text, so the next
					// click is treated as a start.
					this.radioButton_MSGToPST.Checked = true;
					this.button_Start.Text = "<<Stop";
					this.button_Browse.Enabled = true;
					this.button_Browse2.Enabled = true;
					this.bStop = false;
				}
				else
				{
					ResetValue d = new ResetValue(this.Resetvalue);
					this.Invoke(d, new object[] { });
				}
			}
			catch
			{
			}
		}

		private string splitFileName(string Filename)
		{
			int index = Filename.LastIndexOf(Path.DirectorySeparatorChar);
			if (index != -1)
			{
				// Returns the part after the last separator. With no separator, the whole string
				// is returned.
				return Filename.Substring(index + 1, Filename.Length - index - 1);
			}
			return Filename;
		}

		private string splitFilePath(string Filename)
		{
			int index = Filename.LastIndexOf(Path.DirectorySeparatorChar);
			if (index != -1)
			{
				// Returns the part before the last separator, so C:\Out\a.pst gives C:\Out. With
				// no separator, the input is returned unchanged.
				return Filename.Substring(0, index);
			}
			return Filename;
		}

		/// <summary>
		/// The text is lowercased first, because title casing leaves words written entirely in
		/// capitals unchanged. Example: "HELLO WORLD" becomes "Hello World".
		/// </summary>
		private string ToTitleCase(string title)
		{
			return
					System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(title.ToLower());
		}

		#endregion Methods

	}
}
