/*
 * Drives the about and activation dialogs through the console loop. screens[0] is the first
 * screen, and screens[i] is the one printed after the i-th command, with any alert at its start.
 * Tests that touch the config file delete its folder first, since activation writes there.
 */
using System.Reflection;
using AppKit;
using Xunit;

namespace TelteVik.Tests
{
    public class DialogTests
    {
        [Fact]
        public void AboutOpensAsASheetAndCloses()
        {
            string[] screens = Program.Run("aboutBtn:", "clostBtn:", "quit");

            Assert.StartsWith("AboutUsDialogue\n  actions: clostBtn:", screens[1]);
            Assert.StartsWith("ViewController\n", screens[2]);
        }

        [Fact]
        public void ActivationWarnsOfMissingFieldsAndRefusesAWrongKey()
        {
            // CreateDirectory runs first so that Delete(true) succeeds whether or not the folder
            // was there.
            Directory.CreateDirectory(Constants.configfilepath).Delete(true);

            // Each applyBtn: is tried with fewer fields missing: first none filled, then only the
            // email, then both, whose key is refused. cancelBtn: then returns to the main window
            // with no config written.
            string[] screens = Program.Run("activateBtn:", "applyBtn:", "emailAddress=me@example.com", "applyBtn:",
                "licenseKey=0123456789ABCDEF0123456789ABCDEF", "applyBtn:", "cancelBtn:", "quit");

            Assert.StartsWith("ActivationDialogue\n  emailAddress = \n  licenseKey = \n", screens[1]);
            Assert.StartsWith("alert (Warning): Email Address is missing.", screens[2]);
            Assert.StartsWith("alert (Warning): License Key is missing.", screens[4]);
            Assert.StartsWith("alert (Warning): Activation Failed", screens[6]);
            Assert.StartsWith("ViewController\n", screens[7]);
            Assert.Contains("  actButton\n", screens[7]);
            Assert.False(File.Exists(Constants.configfilepathwithname));
        }

        [Fact]
        public void ActivateWritesTheConfigHidesTheButtonAndKeepsABackup()
        {
            Directory.CreateDirectory(Constants.configfilepath).Delete(true);
            try
            {
                ViewController main = Activate(2);
                Assert.IsType<ViewController>(NSApplication.SharedApplication.KeyWindow.ContentViewController);
                Assert.True(((NSButton)typeof(ViewController).GetProperty("actButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main)).Hidden);
                Assert.Equal(new[] { "TelteVik config File", "ProType:2" }, Config(""));

                // A second activation keeps the previous config as the .bkp file.
                Activate(4);
                Assert.Equal(new[] { "TelteVik config File", "ProType:4" }, Config(""));
                Assert.Equal(new[] { "TelteVik config File", "ProType:2" }, Config(".bkp"));
                // A fresh run reads the config in ViewDidLoad, so the button starts hidden.
                Assert.Contains("  actButton (hidden)\n", Program.Run("quit")[0]);
            }
            finally
            {
                Directory.Delete(Constants.configfilepath, true);
            }
        }

        // Opens the dialog from the main window and calls Activate behind the key check; gives the main window.
        static ViewController Activate(int licenceType)
        {
            // With no quit line, input ends after the command and the end reads as quit, so the
            // windows stay open: the main one first and the dialog in front.
            Program.Run("activateBtn:");
            var main = (ViewController)NSApplication.SharedApplication.Windows[0].ContentViewController;
            var output = new StringWriter();
            // Captures only what Activate prints, to check its alert.
            Console.SetOut(output);
            ((ActivationDialogue)NSApplication.SharedApplication.KeyWindow.ContentViewController).Activate(licenceType);
            Assert.StartsWith("alert (Informational): Your product activation is successful.", output.ToString());
            return main;
        }

        static string[] Config(string suffix)
        {
            return File.ReadAllLines(Constants.configfilepathwithname + suffix).Select(line => Security.Decrypt(line, Constants.encdeckey)).ToArray();
        }
    }
}
