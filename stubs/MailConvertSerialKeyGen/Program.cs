// Stand-in for MailConvertSerialKeyGen.exe, the registration and purchase program, which is not
// part of this project and cannot be had. It answers unpaid: it says that registration is not
// available here and exits; it makes no key and writes nothing.
using System;

namespace MailConvertSerialKeyGen
{
	internal static class Program
	{
		#region Methods

		private static void Main()
		{
			Console.WriteLine("Registration is not available here: nothing was purchased and no key was made.");
		}

		#endregion Methods
	}
}
