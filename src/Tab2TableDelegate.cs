/*
 * Draws each outline row as a checkbox, an icon and a label, and keeps the tri-state checkboxes of
 * the node tree consistent. A click toggles that node's State, pushes it down to every descendant
 * with ShowAllNodes, recomputes the ancestors with ShowAllParent and reloads the outline, so
 * GetView rebuilds the rows from the updated states. GetNodeState turns Node.State into the
 * button's on, off or mixed state.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;


namespace TelteVik
{
    public class Tab2TableDelegate : NSOutlineViewDelegate
    {
        const string CellIdentifier = "ProdCell";       // table cell identifier
        Tab2TableDataSource DataSource;
        ViewController Controller;
        Int32 wipingloop = 0;

        public Tab2TableDelegate() : base()
        { }

        public Tab2TableDelegate(ViewController controller, Tab2TableDataSource datasource) : this()
        {
            this.Controller = controller;
            this.DataSource = datasource;
        }

        public Tab2TableDelegate(Tab2TableDataSource datasource) : this()
        {
            this.DataSource = datasource;
        }

        /// <summary>
        /// Recursively sets every descendant to state, depth first, stopping at leaves; an
        /// exception is logged and leaves the nodes not yet reached unchanged.
        /// </summary>
        public void ShowAllNodes(Node node, int state)
        {
            try
            {
                if (node.IsItemGroup == true)
                {
                    foreach (var item in node.children)
                    {
                        item.State = state;
                        this.ShowAllNodes(item, state);
                    }
                }
            }
            catch(Exception ex)
            {
                string message = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" "+ message + " in T2TD.ShowAllNodes");
            }
        }

        /// <summary>
        /// Walks from node up to the root: a node whose children all equal state takes that state,
        /// otherwise it becomes 3, mixed. Example: a folder holds files A and B, both 1; checking A
        /// sets it to 2, B's 1 differs, so the folder becomes 3, and so does every ancestor above
        /// it, because that folder now differs from 2.
        /// </summary>
        public void ShowAllParent(Node node, int state)
        {
            try
            {
                if (node != null)
                {
                    if (CheckChildCheckBoxState(node, state) == 0)
                    {
                        node.State = state;
                    }
                    else
                    {
                        node.State = 3;
                    }
                    this.ShowAllParent(node.Parent, state);
                }
            }
            catch (Exception ex)
            {
                string message = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" "+ message + " in T2TD.ShowAllParent");
            }

        }

        /// <summary>
        /// Returns 1 at the first child whose State differs from state, and 0 when all match or the
        /// node has no children; an exception is logged and counts as 0.
        /// </summary>
        public Int32 CheckChildCheckBoxState(Node node, int state)
        {
            try
            {
                Int32 tempCheckChildCheckBoxState = 0;

                if (node.IsItemGroup == true)
                {
                    foreach (var item in node.children)
                    {
                        if (state != item.State)
                        {
                            tempCheckChildCheckBoxState = 1;
                            break;
                        }
                    }
                }
                return tempCheckChildCheckBoxState;

            }
            catch (Exception ex)
            {
                string message = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + message + " in T2TD.CheckChildCheckBoxState");
                return 0;
            }
        }

        public override NSView GetView(NSOutlineView outlineView, NSTableColumn tableColumn, Foundation.NSObject item)
        {
            Node node = (Node)item;
            // A new cell is built on every call rather than reused, so each checkbox gets exactly
            // one Activated handler bound to its own node.
            NSTableCellView view = new NSTableCellView();

            // Text field initialization
            NSTextField lblView = new NSTextField(new CGRect(42, 0, 510, 17));
            view.AddSubview(lblView); // Adding text field to view

            view.TextField = lblView; // Update TextField Property
            lblView.BackgroundColor = NSColor.Clear;  // Set Background color as clear for text
            lblView.Bordered = false;
            lblView.Editable = false;   // Set the field as non editable
            lblView.Selectable = false;

            // Truncating at the head keeps the end of a long path visible.
            lblView.Cell.LineBreakMode = NSLineBreakMode.TruncatingHead;
            lblView.StringValue = node.FullPath;
            lblView.ToolTip = node.FullPath;

            // Checkbox button
            NSButton checkBox = new NSButton(new CGRect(5, 0, 16, 16));

            view.AddSubview(checkBox); //Add checkbox button to cell

            checkBox.SetButtonType(NSButtonType.Switch);
            // Mixed must be allowed for GetNodeState's value 3 to show on the button.
            checkBox.AllowsMixedState = true;

            checkBox.State = this.GetNodeState(node);

            // Add event handler for the button 
            checkBox.Activated += (sender, e) =>
            {
                // Toggles between 1 and 2; any other value, such as the default 0 or 3 for mixed,
                // becomes 1.
                if (node.State == 1)
                {
                    node.State = 2;
                }
                else if (node.State == 2)
                {
                    node.State = 1;
                }
                else
                {
                    node.State = 1;
                }

                // Descendants are updated first so ShowAllParent compares against the new child
                // values; it starts at the parent because this node was just set directly.
                this.ShowAllNodes(node, node.State);
                this.ShowAllParent(node.Parent, node.State);
                // Reloading rebuilds every visible row, which is how the new states reach the
                // other checkboxes.
                outlineView.ReloadData();
            };


            view.ImageView = new NSImageView(new CGRect(22, 0, 16, 16));  //Add image to cell

            view.AddSubview(view.ImageView); //Add image to the table cell

            // Only the column titled Selected Files/Folders swaps the full path for the name and
            // an icon; in other columns the label keeps the full path and no image is set. A dir
            // node also shows its FileCount, so Docs with 12 files reads "Docs (12) ".
            var columnIdentifier = tableColumn.Title;
            switch (columnIdentifier)
            {
                case "Selected Files/Folders":
                    if (node.Type == "file")
                    {
                        view.ImageView.Image = NSImage.ImageNamed("File.png");
                        view.TextField.StringValue = node.Name;
                    }
                    else if (node.Type == "dir")
                    {
                        view.ImageView.Image = NSImage.ImageNamed("Folder.png");
                        view.TextField.StringValue = node.Name + " (" + node.FileCount.ToString() + ") ";
                    }
                    else
                    {
                        view.ImageView.Image = NSImage.ImageNamed("Folder.png");
                        view.TextField.StringValue = node.Name;
                    }
                    break;
            }

            return view;
        }

        /// <summary>
        /// On gives true; Off and Mixed both give false.
        /// </summary>
        private bool GetCheckboxState(NSButton checkbox)
        {
            bool tempGetCheckboxState = false;

            NSCellStateValue state = checkbox.State;

            switch (state)
            {
                case NSCellStateValue.Off:
                    tempGetCheckboxState = false;
                    break;
                case NSCellStateValue.On:
                    tempGetCheckboxState = true;
                    break;
            }
            return tempGetCheckboxState;
        }

        /// <summary>
        /// Maps Node.State to the button: 2 on, 3 mixed, and 1 or any other value off.
        /// </summary>
        private NSCellStateValue GetNodeState(Node node)
        {
            NSCellStateValue state = NSCellStateValue.Off;
            try
            {
                switch (node.State)
                {
                    case 2:
                        state = NSCellStateValue.On;
                        break;
                    case 1:
                        state = NSCellStateValue.Off;
                        break;
                    case 3:
                        state = NSCellStateValue.Mixed;
                        break;
                    default:
                        state = NSCellStateValue.Off;
                        break;
                }
                return state;
            }
            catch
            {
                return NSCellStateValue.Off;
            }

        }

    }
}
