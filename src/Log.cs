/*
 * Two static helpers that each append one line to a text file on the user's Desktop and report
 * success as a bool instead of throwing.
 */
using System;
using System.IO;

namespace TelteVik
{
	public class Log
	{
		public static bool WriteLog(string str)
		{
			try
			{
				// FileMode.Append creates the file but not its folder, so this returns false until
				// that Desktop subfolder exists.
				System.IO.FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/MineNix/DataWipe/SavingLog.txt", FileMode.Append, FileAccess.Write);
				System.IO.StreamWriter sw = new StreamWriter(fs);
                sw.WriteLine(str);
                sw.Close();
                fs.Close();
				return true;
			}
			catch (System.Exception)
			{
				return false;
			}
		}
		public static bool WriteErrorLog(string str)
		{
			try
			{
                FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/TelteVikLog.txt", FileMode.Append, FileAccess.Write);
                System.IO.StreamWriter sw = new StreamWriter(fs);
				// Each error line starts with the local date and time.
				sw.WriteLine(DateTime.Now + " " + str);
				sw.Close();
                fs.Close();
				return true;
			}
			catch (System.Exception)
			{
				return false;
			}
		}
	}
}
