// Stand-in for Activation.exe and its licence server, which are not part of this project and
// cannot be had. It always refuses: it says so and exits with a non-zero code, and it writes
// nothing to the registry, so the program stays in trial.
using System;

namespace Activation
{
	internal static class Program
	{
		#region Methods

		private static int Main(string[] args)
		{
			Console.WriteLine("Activation was refused: no licence server is available here.");
			return 1;
		}

		#endregion Methods
	}
}
