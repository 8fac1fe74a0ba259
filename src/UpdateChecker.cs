/*
 * Downloads a text file, takes the number published in it and compares it with the running file
 * version, then tells the user the outcome. The URL comes from the STATIONEDITOR_UPDATE_URL
 * environment variable when it is set, otherwise from a built-in default. Nothing is fetched when
 * no network is available. Any download or parse failure is shown in an error box and does not
 * propagate.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
namespace App
{
	internal static class UpdateChecker
	{
		public static void CheckForUpdates()
		{
			string url = Environment.GetEnvironmentVariable("STATIONEDITOR_UPDATE_URL") ?? StringDecoder.Decode("http://www.galrenor.example/exnergy/text.txt");
			if (NetworkInterface.GetIsNetworkAvailable())
			{
				try
				{
					using (WebClient client = new WebClient())
					{
						client.Encoding = Encoding.UTF8;
						string content = client.DownloadString(url);
						string value = StringDecoder.Decode("");
						bool capturing = false;
						int index = 0;
						// Capture starts after the characters 's', 'e', '=' and stops at the next
						// newline. The capture test runs before the '=' test, so the '=' itself is
						// never copied. For example, "release=1020304\r\n" yields "1020304\r", and
						// int.Parse accepts the trailing '\r' as white space. Each further match
						// appends its digits to the same value.
						while (index < content.Length)
						{
							if (content[index] == '\n')
							{
								capturing = false;
							}
							if (capturing)
							{
								value += content[index];
							}
							if (index >= 2 && content[index - 2] == 's' && content[index - 1] == 'e' && content[index] == '=')
							{
								capturing = true;
							}
							index++;
						}
						FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
						// Concatenates the major, minor, build and private parts, each formatted
						// with the same string, and parses the result. The published value must
						// use the same concatenated form, and a result too long for int ends in
						// the catch.
						int currentVersion = int.Parse(versionInfo.FileMajorPart.ToString(StringDecoder.Decode("2ı")) + versionInfo.FileMinorPart.ToString(StringDecoder.Decode("2ı")) + versionInfo.FileBuildPart.ToString(StringDecoder.Decode("2ı")) + versionInfo.FilePrivatePart.ToString(StringDecoder.Decode("2ı")));
						int latestVersion = int.Parse(value);
						// An equal version counts as up to date.
						if (currentVersion >= latestVersion)
						{
							MessageBox.Show(StringDecoder.Decode("\u306A\u3057"), StringDecoder.Decode("\u59A5\u5F53\u6027\u30C1\u30A7\u30C3\u30AF"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
						else
						{
							DialogResult result = MessageBox.Show(StringDecoder.Decode("\u30D0\u30FC\u30B8\u30E7\u30F3\u30A2\u30C3\u30D7\u304C\u3042\u308A\u307E\u3059\u3002\r\n\u30D6\u30E9\u30A6\u30B6\u3092\u8D77\u52D5\u3057\u3066\u30C0\u30A6\u30F3\u30ED\u30FC\u30C9\u3057\u307E\u3059\u304B\uFF1F"), StringDecoder.Decode("\u30A2\u30C3\u30D7\u30C7\u30FC\u30C8\u53EF\u80FD"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
							if (result == DialogResult.Yes)
							{
								Process.Start(StringDecoder.Decode("http://www.galrenor.example/"));
							}
						}
					}
				}
				catch (Exception exception)
				{
					// Network, format and overflow failures all end here and show the exception's
					// message.
					MessageBox.Show(exception.Message, StringDecoder.Decode("\u30A8\u30E9\u30FC"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			else
			{
				MessageBox.Show(StringDecoder.Decode("\u30AA\u30D5\u30E9\u30A4\u30F3\u3067\u3059"), StringDecoder.Decode("\u30A8\u30E9\u30FC"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}
}
