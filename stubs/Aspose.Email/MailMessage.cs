// Stand-in for the mail message of the Aspose.Email library: reads an Outlook .msg file
// through MsgKit and keeps it as a MimeKit message, which it saves as MIME (.eml) or, through
// MsgKit again, as an Outlook .msg file.
using System.IO;
using MimeKit;
using MsgKit;

namespace Aspose.Email.Mail
{
	public class MailMessage
	{
		#region Constructor

		private MailMessage(MimeMessage mime)
		{
			this.Mime = mime;
		}

		#endregion Constructor

		#region Properties

		internal MimeMessage Mime { get; private set; }

		#endregion Properties

		#region Methods

		public static MailMessage Load(string fileName, MailMessageLoadOptions options)
		{
			using (FileStream input = File.OpenRead(fileName))
			using (MemoryStream mime = new MemoryStream())
			{
				Converter.ConvertMsgToEml(input, mime);
				mime.Position = 0;
				return new MailMessage(MimeMessage.Load(mime));
			}
		}

		public void Save(string fileName, SaveOptions options)
		{
			if (options == SaveOptions.DefaultEml)
			{
				this.Mime.WriteTo(fileName);
				return;
			}
			using (MemoryStream mime = new MemoryStream())
			using (FileStream output = File.Create(fileName))
			{
				this.Mime.WriteTo(mime);
				mime.Position = 0;
				Converter.ConvertEmlToMsg(mime, output);
			}
		}

		#endregion Methods
	}

	public sealed class MailMessageLoadOptions
	{
		public static readonly MailMessageLoadOptions DefaultMsg = new MailMessageLoadOptions();
	}

	public sealed class SaveOptions
	{
		public static readonly SaveOptions DefaultEml = new SaveOptions();
		public static readonly SaveOptions DefaultMsg = new SaveOptions();
	}
}
