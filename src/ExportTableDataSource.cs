using System;
using System.Collections.Generic;
using AppKit;

namespace TelteVik
{
    /// <summary>
    /// The row count comes straight from ExportList, so list changes appear only after the table
    /// reloads.
    /// </summary>
    public class ExportTableDataSource : NSTableViewDataSource
    {
        public List<ExportTable> ExportList = new List<ExportTable>();

        public ExportTableDataSource()
        {
         }

        // called by the table view to know how many rows are in the table
        public override nint GetRowCount(NSTableView tableView)
        {
            return ExportList.Count;
        }
    }
}
