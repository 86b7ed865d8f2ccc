/*
 * Holds one chosen path for the path table: its MBOXPath, its source path and whether it is a
 * folder.
 */
namespace TelteVik
{
    public class SelectedPath
    {
        public string MBOXPath { get; set; }
        public bool isFolder { get; set; }
        public string SourcePath { get; set; }
        public SelectedPath(string mboxpath, string source, bool isfolder)
        {
            MBOXPath = mboxpath;
            isFolder = isfolder;
            SourcePath = source;
        }
    }
}
