/*
 * Drives the main window: the user picks files and folders and ticks them in a checkbox tree, and
 * the ticked files are overwritten and deleted, with one result row per picked item. Three
 * data-source fields hold the shared state. addBtn appends to the path list and the tree, while
 * wipeBtn walks the tree, removes wiped nodes and appends result rows. Each action reloads the
 * tables it changed. ViewDidLoad attaches the sources to the tables and may hide the activation
 * button.
 */
namespace TelteVik
{
    using Foundation;
    using System;
    using System.Collections.Generic;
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

            // Makes sure this folder under the desktop exists, creating missing parents; nothing
            // happens when it is already there.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop, Environment.SpecialFolderOption.Create) + "/MineNix/DataWipe");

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
            try
            {
                // Any config line that decrypts to a ProType: entry hides the button; a missing
                // file or a decrypt error is swallowed and leaves the button shown.
                actButton.Hidden = File.ReadAllLines(Constants.configfilepathwithname).Any(line => Security.Decrypt(line, Constants.encdeckey).StartsWith("ProType:"));
            }
            catch
            {
            }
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
                // Choosing the same path twice adds it twice, to both the list and the tree.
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
            // AllDirectories counts files at any depth: a folder holding a.txt and sub/b.txt gets
            // 2, while its sub node gets 1.
            Node node = new Node(Path.GetFileName(path), path, "", Directory.GetFiles(path, "*", SearchOption.AllDirectories).Length, "dir") { State = 1 };
            // Each group sorts by full path with the default comparer, so b.txt follows a.txt.
            foreach (string child in Directory.GetDirectories(path).OrderBy(p => p).Concat(Directory.GetFiles(path).OrderBy(p => p)))
            {
                Node childNode = CreateNode(child);
                childNode.Parent = node;
                node.children.Add(childNode);
            }
            return node;
        }

        [Action("wipeBtn:")]
        private void wipeBtn(NSObject sender)
        {
            // ToList copies the list because a ticked file picked on its own has no parent and is
            // removed from this list inside the loop.
            foreach (Node topNode in tab2DataSource.Tab2TableList.ToList())
            {
                // Only leaf file nodes are wiped; folder nodes stay in the tree and no folder is
                // deleted.
                List<Node> files = Files(topNode).ToList();
                List<Node> ticked = files.Where(file => file.State == 2).ToList();
                int wiped = 0;
                foreach (Node file in ticked)
                {
                    try
                    {
                        Wipe(file.FullPath);
                        Log.WriteLog(file.FullPath);
                        (file.Parent?.children ?? tab2DataSource.Tab2TableList).Remove(file);
                        wiped++;
                    }
                    catch (Exception ex)
                    {
                        Log.WriteErrorLog(" " + ex.Message + " in VC.wipeBtn");
                    }
                }
                // Every picked item gets a row, even with nothing ticked: 0 wiped of 0 ticked
                // reads Completed, while 3 files with 2 ticked and 1 failure give 3, 1, Failed.
                exportDataSource.ExportList.Add(new ExportTable(topNode, files.Count.ToString(), wiped.ToString(), wiped == ticked.Count ? "Completed" : "Failed"));
            }
            tab2Table.ReloadData();
            exportTable.ReloadData();
        }

        static IEnumerable<Node> Files(Node node)
        {
            // A folder yields the files of its children depth first; an empty folder yields none.
            return node.Type == "file" ? new[] { node } : node.children.SelectMany(Files);
        }

        // Overwrites every byte of the file with zeros on the disk, then deletes it.
        static void Wipe(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Write))
            {
                byte[] zeros = new byte[4096];
                // Writes 4096-byte blocks and trims the last one: a 10000-byte file takes 4096,
                // 4096 and 1808 bytes, and an empty file takes none.
                for (long done = 0; done < fs.Length; done += zeros.Length)
                {
                    fs.Write(zeros, 0, (int)Math.Min(zeros.Length, fs.Length - done));
                }
                // Flush(true) pushes the zeros through the system buffers before the delete; a
                // missing or read-only file throws before this point, and wipeBtn logs it.
                fs.Flush(true);
            }
            File.Delete(path);
        }

        [Action("aboutBtn:")]
        private void aboutBtn(NSObject sender)
        {
            AboutUsDialogue dialogue = (AboutUsDialogue)NSStoryboard.FromName("Main", null).InstantiateControllerWithIdentifier("AboutUsDialogue");
            dialogue.Presentor = this;
            PresentViewControllerAsSheet(dialogue);
        }

        [Action("activateBtn:")]
        private void activateBtn(NSObject sender)
        {
            ActivationDialogue dialogue = (ActivationDialogue)NSStoryboard.FromName("Main", null).InstantiateControllerWithIdentifier("ActivationDialogue");
            dialogue.Presentor = this;
            dialogue.HideActButton += (s, e) => actButton.Hidden = true;
            PresentViewControllerAsSheet(dialogue);
        }
    }
}
