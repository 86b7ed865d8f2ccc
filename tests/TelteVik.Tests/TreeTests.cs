/*
 * Checks the checkbox tree through console commands and directly on the delegate's propagation,
 * where states 1, 2 and 3 mean unchecked, checked and mixed.
 */
using Xunit;

namespace TelteVik.Tests
{
    public class TreeTests
    {
        [Fact]
        public void AddedFolderShowsItsTreeAndCheckboxesFollowClicks()
        {
            string top = Directory.CreateDirectory(Path.Combine(Program.Home, "tree", "top")).FullName;
            Directory.CreateDirectory(Path.Combine(top, "sub"));
            foreach (string file in new[] { "a.txt", "sub/b.txt", "sub/c.txt" })
            {
                File.WriteAllText(Path.Combine(top, file), file);
            }

            // The path and the empty line are read by the open panel inside each addBtn:, so
            // screens[1] follows the first add and screens[2] the cancelled one.
            string[] screens = Program.Run("addBtn:", top, "addBtn:", "", "click 3", "click 1", "click 1", "quit");

            Assert.Contains("pathTable: 1 rows", screens[1]);
            // Folder rows show the count of files beneath them, and sub comes before a.txt.
            Assert.Contains("1 [ ] Folder.png top (3) \n    2   [ ] Folder.png sub (2) \n    3     [ ] File.png b.txt\n"
                + "    4     [ ] File.png c.txt\n    5   [ ] File.png a.txt\n", screens[1]);
            Assert.Contains("pathTable: 1 rows", screens[2]);
            // Ticking b.txt alone turns sub and top mixed.
            Assert.Contains("1 [-] Folder.png top (3) \n    2   [-] Folder.png sub (2) \n    3     [x] File.png b.txt\n"
                + "    4     [ ] File.png c.txt\n    5   [ ] File.png a.txt\n", screens[3]);
            // Clicking the mixed top clears the whole tree; clicking it again ticks every row.
            Assert.Contains("1 [ ] Folder.png top (3) \n    2   [ ] Folder.png sub (2) \n    3     [ ] File.png b.txt\n"
                + "    4     [ ] File.png c.txt\n    5   [ ] File.png a.txt\n", screens[4]);
            Assert.Contains("1 [x] Folder.png top (3) \n    2   [x] Folder.png sub (2) \n    3     [x] File.png b.txt\n"
                + "    4     [x] File.png c.txt\n    5   [x] File.png a.txt\n", screens[5]);
        }

        [Fact]
        public void ParentsFollowTheirChildrenOrTurnMixed()
        {
            var tree = new Tab2TableDelegate(new Tab2TableDataSource());
            var parent = new Node("top", "/top", "", 2, "dir") { State = 1 };
            var first = new Node("a", "/top/a", "", 0, "file") { State = 1, Parent = parent };
            var second = new Node("b", "/top/b", "", 0, "file") { State = 1, Parent = parent };
            parent.children.Add(first);
            parent.children.Add(second);

            tree.ShowAllNodes(parent, 2);
            Assert.Equal(new[] { 2, 2 }, new[] { first.State, second.State });
            // Gives 0 with both children at 2, and 1 once one of them drops to 1.
            Assert.Equal(0, tree.CheckChildCheckBoxState(parent, 2));

            second.State = 1;
            Assert.Equal(1, tree.CheckChildCheckBoxState(parent, 2));
            tree.ShowAllParent(parent, 2);
            // One child off makes the parent mixed; with both at 1, the parent follows them.
            Assert.Equal(3, parent.State);

            first.State = 1;
            tree.ShowAllParent(parent, 1);
            Assert.Equal(1, parent.State);

            // A null parent is accepted without throwing, and a childless node gives 0.
            tree.ShowAllParent(null, 2);
            Assert.Equal(0, tree.CheckChildCheckBoxState(first, 2));
        }
    }
}
