/*
 * Runs a scripted session that adds a folder of three files, ticks two, wipes, then quits. It then
 * checks that the ticked files are gone and the third is unchanged. It also checks that the screen
 * shows the remaining tree with a completed row, and that the log lists both wiped paths.
 */
using Xunit;

namespace TelteVik.Tests
{
    public class WipeTests
    {
        [Fact]
        public void WipesTheTickedFilesReportsAndLogsThem()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Program.Home, "wipe", "folder")).FullName;
            foreach (string file in new[] { "a.txt", "b.txt", "c.txt" })
            {
                File.WriteAllText(Path.Combine(folder, file), "secret " + file);
            }

            // Row 1 is the folder, so clicks 2 and 3 tick a.txt and b.txt, the two files the
            // assertions expect gone.
            string[] screens = Program.Run("addBtn:", folder, "click 2", "click 3", "wipeBtn:", "quit");

            Assert.False(File.Exists(Path.Combine(folder, "a.txt")));
            Assert.False(File.Exists(Path.Combine(folder, "b.txt")));
            Assert.Equal("secret c.txt", File.ReadAllText(Path.Combine(folder, "c.txt")));
            Assert.Contains("1 [-] Folder.png folder (3) \n    2   [ ] File.png c.txt\n  exportTable", screens[4]);
            Assert.Contains("    1 " + folder + " | 3 | 2 | Completed\n", screens[4]);
            string log = File.ReadAllText(Path.Combine(Program.Home, "Desktop", "MineNix", "DataWipe", "SavingLog.txt"));
            Assert.Contains(Path.Combine(folder, "a.txt") + "\n", log);
            Assert.Contains(Path.Combine(folder, "b.txt") + "\n", log);
        }
    }
}
