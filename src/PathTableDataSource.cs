using System;
using System.Collections.Generic;
using AppKit;

namespace TelteVik
{
    /// <summary>
    /// The row count mirrors Paths, so list changes appear only after the table reloads.
    /// </summary>
    public class PathTableDataSource : NSTableViewDataSource
    {
        public List<SelectedPath> Paths = new List<SelectedPath>();

        public PathTableDataSource()
        {
         }

        // called by the table view to know how many rows are in the table
        public override nint GetRowCount(NSTableView tableView)
        {
            return Paths.Count;
        }

    }
}
