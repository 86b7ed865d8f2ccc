namespace TelteVik
{
    using Foundation;
    using System;
    using AppKit;

    [Register("ViewController")]
    public class ViewController : NSViewController
    {
        PathTableDataSource pathDataSource = new PathTableDataSource();
        Tab2TableDataSource tab2DataSource = new Tab2TableDataSource();
        ExportTableDataSource exportDataSource = new ExportTableDataSource();

        public ViewController(IntPtr handle) : base(handle)
        {
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            tab2Table.AddColumn(new NSTableColumn() { Title = "Selected Files/Folders" });
            foreach (string title in new[] { "Files", "Total Files Count", "Wiped Files Count", "Status" })
            {
                exportTable.AddColumn(new NSTableColumn() { Title = title });
            }
            pathTable.DataSource = pathDataSource;
            tab2Table.DataSource = tab2DataSource;
            tab2Table.Delegate = new Tab2TableDelegate(this, tab2DataSource);
            exportTable.DataSource = exportDataSource;
            exportTable.Delegate = new ExportTableDelegate(exportDataSource);
        }

        [Outlet]
        AppKit.NSTableView pathTable { get; set; }

        [Outlet]
        AppKit.NSOutlineView tab2Table { get; set; }

        [Outlet]
        AppKit.NSTableView exportTable { get; set; }

        [Outlet]
        AppKit.NSButton actButton { get; set; }

        [Action("addBtn:")]
        private void addBtn(NSObject sender)
        {
        }

        [Action("wipeBtn:")]
        private void wipeBtn(NSObject sender)
        {
        }

        [Action("aboutBtn:")]
        private void aboutBtn(NSObject sender)
        {
        }

        [Action("activateBtn:")]
        private void activateBtn(NSObject sender)
        {
        }
    }
}
