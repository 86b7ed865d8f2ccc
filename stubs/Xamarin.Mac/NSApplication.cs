// Stand-in for Xamarin.Mac's application, storyboard, window and view controller. NSApplication.Main plays
// Info.plist and Main.storyboard (the controller registered as "ViewController" opens as the main window),
// then runs a console in place of the screen: after each command it prints the front window.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Foundation;

namespace AppKit
{
    public class NSWindow : NSObject
    {
        public NSViewController ContentViewController { get; internal set; }

        /// <summary>
        /// Gives a fresh button tied to no window on each call, unlike AppKit, which gives the
        /// window's own title-bar button.
        /// </summary>
        public NSButton StandardWindowButton(NSWindowButton button)
        {
            return new NSButton();
        }
    }

    public class NSViewController : NSObject
    {
        bool loaded;

        /// <summary>
        /// The handle is ignored; Xamarin.Mac wraps the native object it points to.
        /// </summary>
        public NSViewController(IntPtr handle)
        {
        }

        public NSView View { get; } = new NSView();

        public virtual void ViewDidLoad()
        {
        }

        public virtual void ViewWillAppear()
        {
        }

        public virtual void ViewWillDisappear()
        {
        }

        /// <summary>
        /// Opens the controller as a separate front window, not as a sheet attached to this one.
        /// </summary>
        public void PresentViewControllerAsSheet(NSViewController controller)
        {
            controller.Show();
        }

        public void DismissViewController(NSViewController controller)
        {
            controller.ViewWillDisappear();
            NSApplication.SharedApplication.Windows.Remove(controller.View.Window);
            controller.View.Window = null;
        }

        internal void Show()
        {
            if (!loaded)
            {
                loaded = true;
                ViewDidLoad();
            }
            View.Window = new NSWindow { ContentViewController = this };
            ViewWillAppear();
            NSApplication.SharedApplication.Windows.Add(View.Window);
        }
    }

    public class NSStoryboard : NSObject
    {
        /// <summary>
        /// Both arguments are ignored and every storyboard is the same, unlike AppKit, which loads
        /// the storyboard file of that name.
        /// </summary>
        public static NSStoryboard FromName(string name, NSObject storyboardBundleOrNil)
        {
            return new NSStoryboard();
        }

        // Creates the class registered under the identifier and connects each outlet to a new control, as a storyboard does.
        public NSObject InstantiateControllerWithIdentifier(string identifier)
        {
            Type type = NSApplication.App.GetTypes().First(t => t.GetCustomAttribute<RegisterAttribute>()?.Name == identifier);
            object controller = Activator.CreateInstance(type, IntPtr.Zero);
            foreach (PropertyInfo outlet in NSApplication.Outlets(type))
            {
                outlet.SetValue(controller, Activator.CreateInstance(outlet.PropertyType));
            }
            return (NSObject)controller;
        }
    }

    public class NSApplication : NSObject
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static Assembly App;

        public static NSApplication SharedApplication { get; } = new NSApplication();
        public List<NSWindow> Windows { get; } = new List<NSWindow>();

        public NSWindow KeyWindow
        {
            // The most recently shown window, or null when there is none; AppKit's key window is
            // the one taking keyboard input.
            get { return Windows.LastOrDefault(); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Init()
        {
            App = Assembly.GetCallingAssembly();
        }

        // Runs until "quit" or the end of standard input.
        public static void Main(string[] args)
        {
            SharedApplication.Windows.Clear();
            ((NSViewController)NSStoryboard.FromName("Main", null).InstantiateControllerWithIdentifier("ViewController")).Show();
            for (string line = ""; line != "quit"; line = Console.ReadLine()?.Trim() ?? "quit")
            {
                if (line.Length > 0)
                {
                    SharedApplication.Command(line);
                }
                SharedApplication.Print();
                Console.Write("> ");
            }
            Console.WriteLine();
        }

        internal static IEnumerable<PropertyInfo> Outlets(Type type)
        {
            return type.GetProperties(Members).Where(p => p.IsDefined(typeof(OutletAttribute)));
        }

        static IEnumerable<MethodInfo> Actions(Type type)
        {
            return type.GetMethods(Members).Where(m => m.IsDefined(typeof(ActionAttribute)));
        }

        void Command(string line)
        {
            NSViewController controller = KeyWindow.ContentViewController;
            Dictionary<string, object> outlets = Outlets(controller.GetType()).ToDictionary(p => p.Name, p => p.GetValue(controller));
            MethodInfo action = Actions(controller.GetType()).FirstOrDefault(m => m.GetCustomAttribute<ActionAttribute>().Selector == line);
            string[] words = line.Split('=', 2);
            if (action != null)
            {
                action.Invoke(controller, new object[] { null });
            }
            else if (words.Length == 2 && outlets.GetValueOrDefault(words[0]) is NSTextField field)
            {
                field.StringValue = words[1];
            }
            else if (line.StartsWith("click ") && int.TryParse(line.Substring(6), out int row)
                && outlets.Values.OfType<NSOutlineView>().FirstOrDefault() is NSOutlineView outline
                && Rows(outline).ElementAtOrDefault(row - 1).Item is NSObject item)
            {
                Views(outline.Delegate.GetView(outline, outline.TableColumns[0], item)).OfType<NSButton>().First().PerformClick(null);
            }
            else
            {
                Console.WriteLine("unknown command: " + line);
            }
        }

        void Print()
        {
            NSViewController controller = KeyWindow.ContentViewController;
            Console.WriteLine(controller.GetType().Name);
            foreach (PropertyInfo outlet in Outlets(controller.GetType()))
            {
                object control = outlet.GetValue(controller);
                if (control is NSTextField field)
                {
                    Console.WriteLine("  " + outlet.Name + " = " + field.StringValue);
                }
                else if (control is NSButton button)
                {
                    Console.WriteLine("  " + outlet.Name + (button.Hidden ? " (hidden)" : ""));
                }
                else if (control is NSOutlineView outline)
                {
                    Console.WriteLine("  " + outlet.Name + ": " + string.Join(" | ", outline.TableColumns.Select(c => c.Title)));
                    var rows = Rows(outline);
                    for (int i = 0; i < rows.Count; i++)
                    {
                        string cells = string.Join(" | ", outline.TableColumns.Select(c => Cell(outline.Delegate.GetView(outline, c, rows[i].Item))));
                        Console.WriteLine("    " + (i + 1) + " " + new string(' ', 2 * rows[i].Depth) + cells);
                    }
                }
                else if (control is NSTableView table && table.Delegate == null)
                {
                    Console.WriteLine("  " + outlet.Name + ": " + (table.DataSource?.GetRowCount(table) ?? 0) + " rows");
                }
                else if (control is NSTableView list)
                {
                    Console.WriteLine("  " + outlet.Name + ": " + string.Join(" | ", list.TableColumns.Select(c => c.Title)));
                    for (nint row = 0; row < (list.DataSource?.GetRowCount(list) ?? 0); row++)
                    {
                        Console.WriteLine("    " + (row + 1) + " " + string.Join(" | ", list.TableColumns.Select(c => Cell(list.Delegate.GetViewForItem(list, c, row)))));
                    }
                }
            }
            Console.WriteLine("  actions: " + string.Join(" ", Actions(controller.GetType()).Select(m => m.GetCustomAttribute<ActionAttribute>().Selector)));
        }

        // Every row of the outline, each group expanded, with its depth.
        static List<(NSObject Item, int Depth)> Rows(NSOutlineView outline, NSObject parent = null, int depth = 0)
        {
            var rows = new List<(NSObject Item, int Depth)>();
            for (nint i = 0; outline.DataSource != null && i < outline.DataSource.GetChildrenCount(outline, parent); i++)
            {
                NSObject item = outline.DataSource.GetChild(outline, i, parent);
                rows.Add((item, depth));
                if (outline.DataSource.ItemExpandable(outline, item))
                {
                    rows.AddRange(Rows(outline, item, depth + 1));
                }
            }
            return rows;
        }

        // A cell view's parts from left to right: itself when it has no subviews.
        static IEnumerable<NSView> Views(NSView view)
        {
            return view == null ? new NSView[0] : view.Subviews.Count == 0 ? new[] { view } : view.Subviews.OrderBy(v => v.Frame.X);
        }

        static string Cell(NSView view)
        {
            return string.Join(" ", Views(view).Select(v =>
                v is NSButton box ? (box.State == NSCellStateValue.On ? "[x]" : box.State == NSCellStateValue.Mixed ? "[-]" : "[ ]")
                : v is NSImageView image ? image.Image?.Name ?? "(no image)"
                : (v as NSControl)?.StringValue ?? ""));
        }
    }
}
