/*
 * Shows a message in a message box with only an OK button, the hand icon and a fixed caption.
 */
using System.Windows.Forms;
namespace App
{
	public static class MessageHelper
	{
		public static void ShowError(string message)
		{
			MessageBox.Show(message, StringDecoder.Decode("\u0049\u006E\u0066\u006F\u0072\u006D\u0061\u0074\u0069\u006F\u006E"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
	}
}
