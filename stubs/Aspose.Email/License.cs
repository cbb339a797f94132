// Stand-in for the licence class of the Aspose.Email library. This replacement has no
// licensed mode: it reads the licence text it is given and unlocks nothing.
using System.IO;

namespace Aspose.Email
{
	public class License
	{
		#region Methods

		public void SetLicense(Stream stream)
		{
			using (StreamReader reader = new StreamReader(stream))
			{
				reader.ReadToEnd();
			}
		}

		#endregion Methods
	}
}
