// Stand-in for the mboxrd writer of the Aspose.Email library: appends each message to one
// file in mboxrd form through MimeKit.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Email.Mail;
using MimeKit;

namespace Aspose.Email.Formats.Mbox
{
	public sealed class MboxrdStorageWriter : IDisposable
	{
		#region Data Members

		// Latin-1 maps every byte to one character, so the MIME bytes pass through unchanged.
		private static readonly Encoding Bytes = Encoding.GetEncoding(28591);
		private readonly StreamWriter writer;

		#endregion Data Members

		#region Constructor

		public MboxrdStorageWriter(string path, bool append)
		{
			this.writer = new StreamWriter(path, append, Bytes);
			this.writer.NewLine = "\n";
		}

		#endregion Constructor

		#region Methods

		public void WriteMessage(MailMessage message)
		{
			MailboxAddress sender = message.Mime.From.Mailboxes.FirstOrDefault();
			DateTime date = message.Mime.Date.UtcDateTime;
			this.writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "From {0} {1:ddd MMM} {2,2} {1:HH:mm:ss yyyy}",
					sender == null ? "MAILER-DAEMON" : sender.Address, date, date.Day));

			FormatOptions options = FormatOptions.Default.Clone();
			options.NewLineFormat = NewLineFormat.Unix;
			using (MemoryStream mime = new MemoryStream())
			{
				message.Mime.WriteTo(options, mime);
				string text = Regex.Replace(Bytes.GetString(mime.ToArray()), "^(>*From )", ">$1", RegexOptions.Multiline);
				this.writer.Write(text.EndsWith("\n") ? text : text + "\n");
			}
			this.writer.WriteLine();
		}

		public void Dispose()
		{
			this.writer.Dispose();
		}

		#endregion Methods
	}
}
