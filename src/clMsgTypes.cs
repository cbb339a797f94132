/*
 * Holds a single file name that callers set and read.
 */
namespace Mbox2Pst
{
	public class clMsgTypes
	{
		#region Properties

		public string FileName { get; set; }

		#endregion Properties
	}
}
