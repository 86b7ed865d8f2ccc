using System;
using System.IO;

namespace TelteVik
{
	public class Log
	{
		public static bool WriteLog(string str)
		{
			bool tempWriteLog = false;
			try
			{
				System.IO.FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/MineNix/DataWipe/SavingLog.txt", FileMode.Append, FileAccess.Write);
				System.IO.StreamWriter sw = new StreamWriter(fs);
                sw.WriteLine(str);
                sw.Close();
                fs.Close();
				tempWriteLog = true;
				return tempWriteLog;
			}
			catch (System.Exception)
			{
				tempWriteLog = false;
				return tempWriteLog;
			}
		}
		public static bool WriteErrorLog(string str)
		{
			bool tempWriteErrorLog = false;
			try
			{
                FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/TelteVikLog.txt", FileMode.Append, FileAccess.Write);
                System.IO.StreamWriter sw = new StreamWriter(fs);
				sw.WriteLine(DateTime.Now + " " + str);
				sw.Close();
                fs.Close();
				tempWriteErrorLog = true;
				return tempWriteErrorLog;
			}
			catch (System.Exception)
			{
				tempWriteErrorLog = false;
				return tempWriteErrorLog;
			}
		}
	}
}
