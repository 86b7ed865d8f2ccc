/*
 * Shared settings: where the encrypted config file lives, the key its lines are decrypted with,
 * and three integer constants.
 */
using System;
using System.IO;

namespace TelteVik
{
    public static class Constants
    {
        public const string configdir = "TelteVik";
        public const string configfile = "Config.plist";
        /// <summary>
        /// DoNotVerify gives the folder path even before the folder exists.
        /// </summary>
        public static readonly string configfilepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), configdir);
        public static readonly string configfilepathwithname = configfilepath + "/" + configfile;
        public const string encdeckey = "TelteVik-DataWipe-Config";
        public const int LICPIN1 = 27;
        public const int LICPIN2 = 43;
        public const int LICPIN3 = 71;
    }
}
