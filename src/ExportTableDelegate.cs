/*
 * Supplies the cells of the export results table, reading each row from the ExportList of the data
 * source passed to the constructor. Cells are reused by identifier and filled according to the
 * column's title.
 */
using System;
using AppKit;
using Foundation;

namespace TelteVik
{
    public class ExportTableDelegate : NSTableViewDelegate
    {
        const string CellIdentifier = "ProdCell";       // table cell identifier
        ExportTableDataSource DataSource;

        public ExportTableDelegate()
        { }

        public ExportTableDelegate(ExportTableDataSource datasource)
        {
            this.DataSource = datasource;
        }

        public override Boolean ShouldSelectRow(NSTableView tableView, nint row)
        {
            return true;
        }

        // this method is called by the framework to get the table cell to display for a particular column and row
        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            // Reuses a cell registered under ProdCell if the table has one; otherwise builds a
            // plain, non-editable label with that identifier so it can be reused later.
            NSTextField view = (NSTextField)tableView.MakeView(CellIdentifier, this);

            if (view == null)
            {
                view = new NSTextField();

                view.Identifier = CellIdentifier;
                view.BackgroundColor = NSColor.Clear;
                view.Bordered = false;
                view.Selectable = false;
                view.Editable = false;
                view.Cell.LineBreakMode = NSLineBreakMode.TruncatingTail;
            }

            // Which column is this?
            var columnIdentifier = tableColumn.Title;

            // Columns are matched by their header title, so renaming a header breaks the match,
            // and an unmatched title leaves the cell's text as it was. Only the Files column also
            // sets a tooltip, which shows the full path when the text is cut at the tail.
            switch (columnIdentifier)
            {
                case "Files":
                    view.StringValue = DataSource.ExportList[(int)row].FirstColumn.FullPath;
                    view.ToolTip = DataSource.ExportList[(int)row].FirstColumn.FullPath;
                    break;
                case "Total Files Count":
                    view.StringValue = DataSource.ExportList[(int)row].SecondColumn;
                    break;
                case "Wiped Files Count":
                    view.StringValue = DataSource.ExportList[(int)row].ThirdColumn;
                    break;
                case "Status":
                    view.StringValue = DataSource.ExportList[(int)row].FourthColumn;
                    break;
            }
            return view;
        }
    }
}
