namespace TelteVik
{
    using Foundation;
    using System;
    using System.IO;
    using System.Linq;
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
            NSOpenPanel panel = NSOpenPanel.OpenPanel;
            panel.CanChooseFiles = true;
            panel.CanChooseDirectories = true;
            if (panel.RunModal() != 1)
            {
                return;
            }
            foreach (NSUrl url in panel.Urls)
            {
                pathDataSource.Paths.Add(new SelectedPath(url.Path, url.Path, Directory.Exists(url.Path)));
                tab2DataSource.Tab2TableList.Add(CreateNode(url.Path));
            }
            pathTable.ReloadData();
            tab2Table.ReloadData();
        }

        // A folder counts the files under it and holds its subfolders, then its files; every node starts unchecked.
        Node CreateNode(string path)
        {
            if (!Directory.Exists(path))
            {
                return new Node(Path.GetFileName(path), path, "", 0, "file") { State = 1 };
            }
            Node node = new Node(Path.GetFileName(path), path, "", Directory.GetFiles(path, "*", SearchOption.AllDirectories).Length, "dir") { State = 1 };
            foreach (string child in Directory.GetDirectories(path).OrderBy(p => p).Concat(Directory.GetFiles(path).OrderBy(p => p)))
            {
                Node leaf = CreateNode(child);
                leaf.Parent = node;
                node.leaf.Add(leaf);
            }
            return node;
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
