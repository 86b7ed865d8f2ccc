/*
 * Checks the first screen: the main controller with its three tables, the activation button shown
 * and the four actions.
 */
using Xunit;

namespace TelteVik.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowShowsItsTablesButtonsAndActions()
        {
            string[] screens = Program.Run("quit");

            Assert.StartsWith("ViewController\n", screens[0]);
            // pathTable has no delegate, so only its row count prints.
            Assert.Contains("pathTable: 0 rows", screens[0]);
            Assert.Contains("tab2Table: Selected Files/Folders", screens[0]);
            Assert.Contains("exportTable: Files | Total Files Count | Wiped Files Count | Status", screens[0]);
            Assert.Contains("  actButton\n", screens[0]);
            Assert.Contains("actions: addBtn: wipeBtn: aboutBtn: activateBtn:", screens[0]);
        }
    }
}
