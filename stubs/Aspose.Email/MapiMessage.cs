// Stand-in for the MAPI message of the Aspose.Email library: the form in which a mail
// message is added to the PST stand-in, which keeps its subject.
using Aspose.Email.Mail;

namespace Aspose.Email.Outlook
{
	public class MapiMessage
	{
		#region Constructor

		private MapiMessage(string subject)
		{
			this.Subject = subject;
		}

		#endregion Constructor

		#region Properties

		internal string Subject { get; private set; }

		#endregion Properties

		#region Methods

		public static MapiMessage FromMailMessage(MailMessage message)
		{
			return new MapiMessage(message.Mime.Subject);
		}

		#endregion Methods
	}
}
