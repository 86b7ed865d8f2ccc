// Stand-in for Xamarin.Mac's AppKit views, controls, tables, images, alerts and the open panel:
// only what TelteVik calls. Nothing is drawn; NSApplication's console prints what these hold.
using System;
using System.Collections.Generic;
using System.IO;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public enum NSCellStateValue : long { Mixed = -1, Off = 0, On = 1 }
    public enum NSButtonType { Switch }
    public enum NSLineBreakMode { TruncatingHead, TruncatingTail }
    public enum NSWindowButton { ZoomButton }
    public enum NSAlertStyle { Warning, Informational, Critical }
    public enum NSImageName { Caution, ApplicationIcon }

    public class NSColor : NSObject
    {
        public static NSColor Clear { get; } = new NSColor();
    }

    public class NSImage : NSObject
    {
        public string Name { get; private set; }

        public static NSImage ImageNamed(NSImageName name)
        {
            return new NSImage { Name = name.ToString() };
        }

        // An image of the application's own, looked up in Resources/ beside the program; null when there is none.
        public static NSImage ImageNamed(string name)
        {
            return File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", name)) ? new NSImage { Name = name } : null;
        }
    }

    public class NSView : NSObject
    {
        public NSView()
        {
        }

        public NSView(CGRect frame)
        {
            Frame = frame;
        }

        public CGRect Frame { get; }
        public List<NSView> Subviews { get; } = new List<NSView>();
        public NSWindow Window { get; internal set; }
        public bool Hidden { get; set; }
        public string Identifier { get; set; }
        public string ToolTip { get; set; }

        public void AddSubview(NSView view)
        {
            Subviews.Add(view);
        }
    }

    public class NSCell : NSObject
    {
        public NSLineBreakMode LineBreakMode { get; set; }
    }

    public class NSControl : NSView
    {
        public NSControl()
        {
        }

        public NSControl(CGRect frame) : base(frame)
        {
        }

        public NSCell Cell { get; } = new NSCell();
        public string StringValue { get; set; } = "";
    }

    public class NSTextField : NSControl
    {
        public NSTextField()
        {
        }

        public NSTextField(CGRect frame) : base(frame)
        {
        }

        public NSColor BackgroundColor { get; set; }
        public bool Bordered { get; set; } = true;
        public bool Selectable { get; set; } = true;
        public bool Editable { get; set; } = true;
    }

    public class NSButton : NSControl
    {
        public NSButton()
        {
        }

        public NSButton(CGRect frame) : base(frame)
        {
        }

        public event EventHandler Activated;
        public bool AllowsMixedState { get; set; }

        // As on the host, a button that allows no mixed state shows a mixed one as on.
        NSCellStateValue state;
        public NSCellStateValue State
        {
            get => state;
            set => state = value == NSCellStateValue.Mixed && !AllowsMixedState ? NSCellStateValue.On : value;
        }

        // Nothing is drawn, so the look of the button changes nothing here.
        public void SetButtonType(NSButtonType type)
        {
        }

        /// <summary>
        /// This only raises Activated and leaves State as it is; AppKit's PerformClick also
        /// advances a checkbox's state, as a user click would.
        /// </summary>
        public void PerformClick(NSObject sender)
        {
            Activated?.Invoke(this, EventArgs.Empty);
        }
    }

    public class NSImageView : NSControl
    {
        public NSImageView(CGRect frame) : base(frame)
        {
        }

        public NSImage Image { get; set; }
    }

    public class NSTableCellView : NSView
    {
        public NSTextField TextField { get; set; }
        public NSImageView ImageView { get; set; }
    }

    public class NSTableColumn : NSObject
    {
        public string Title { get; set; } = "";
    }

    public class NSTableViewDataSource : NSObject
    {
        public virtual nint GetRowCount(NSTableView tableView)
        {
            return 0;
        }
    }

    public class NSTableViewDelegate : NSObject
    {
        public virtual bool ShouldSelectRow(NSTableView tableView, nint row)
        {
            return true;
        }

        public virtual NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            return null;
        }
    }

    public class NSOutlineViewDataSource : NSObject
    {
        public virtual nint GetChildrenCount(NSOutlineView outlineView, NSObject item)
        {
            return 0;
        }

        public virtual NSObject GetChild(NSOutlineView outlineView, nint childIndex, NSObject item)
        {
            return null;
        }

        public virtual bool ItemExpandable(NSOutlineView outlineView, NSObject item)
        {
            return false;
        }
    }

    public class NSOutlineViewDelegate : NSObject
    {
        public virtual NSView GetView(NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item)
        {
            return null;
        }
    }

    public class NSTableView : NSControl
    {
        public List<NSTableColumn> TableColumns { get; } = new List<NSTableColumn>();
        public NSTableViewDataSource DataSource { get; set; }
        public NSTableViewDelegate Delegate { get; set; }

        public void AddColumn(NSTableColumn column)
        {
            TableColumns.Add(column);
        }

        // No cell views are kept for reuse: the console asks the delegate afresh each time it prints.
        public NSView MakeView(string identifier, NSObject owner)
        {
            return null;
        }

        /// <summary>
        /// Does nothing here, unlike AppKit, which has the table ask its data source again; the
        /// console rereads the sources each time it prints.
        /// </summary>
        public void ReloadData()
        {
        }
    }

    public class NSOutlineView : NSTableView
    {
        public new NSOutlineViewDataSource DataSource { get; set; }
        public new NSOutlineViewDelegate Delegate { get; set; }
    }

    public class NSAlert : NSObject
    {
        public NSAlertStyle AlertStyle { get; set; }
        public NSImage Icon { get; set; }
        public string MessageText { get; set; } = "";
        public string InformativeText { get; set; } = "";

        /// <summary>
        /// Prints the alert and returns 1000, the first-button response, at once; AppKit shows the
        /// alert and waits for the user's click.
        /// </summary>
        public nint RunModal()
        {
            Console.WriteLine("alert (" + AlertStyle + "): " + MessageText + " " + InformativeText);
            return 1000;
        }
    }

    public class NSOpenPanel : NSObject
    {
        public static NSOpenPanel OpenPanel
        {
            get { return new NSOpenPanel(); }
        }

        public bool CanChooseFiles { get; set; } = true;
        public bool CanChooseDirectories { get; set; }
        public NSUrl[] Urls { get; private set; } = new NSUrl[0];

        // Asks for one path on the console: 1 (OK) for a file or folder the panel lets the user choose, 0 (Cancel) else.
        public nint RunModal()
        {
            Console.Write("open panel, path (empty line: Cancel): ");
            string path = Console.ReadLine()?.Trim() ?? "";
            if (path.Length == 0 || !(CanChooseFiles && File.Exists(path) || CanChooseDirectories && Directory.Exists(path)))
            {
                return 0;
            }
            Urls = new[] { new NSUrl(Path.TrimEndingDirectorySeparator(Path.GetFullPath(path))) };
            return 1;
        }
    }
}
