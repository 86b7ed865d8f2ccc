/*
 * Serves the node tree to an outline view. A null item stands for the invisible root, whose
 * children are the top-level nodes in Tab2TableList; any other item is cast to Node and answered
 * from its Children.
 */
using System;
using System.Collections.Generic;
using AppKit;

namespace TelteVik
{
    public class Tab2TableDataSource : NSOutlineViewDataSource
    {
        public List<Node> Tab2TableList = new List<Node>();

        public Tab2TableDataSource() : base()
        {

        }

        public override nint GetChildrenCount(NSOutlineView outlineView, Foundation.NSObject item)
        {
            //Root node
            if (item == null)
            {
                return Tab2TableList.Count;
            }
            else
            {
                // Child node
                return ((Node)item).Children.Count;
            }
        }

        public override Foundation.NSObject GetChild(NSOutlineView outlineView, nint childIndex, Foundation.NSObject item)
        {
            if (item == null)
            {
                return Tab2TableList[(int)childIndex];
            }
            else
            {
                return ((Node)item).Children[(int)childIndex];
            }

        }

        /// <summary>
        /// Only nodes with at least one child can be expanded; the root itself is never reported as
        /// expandable.
        /// </summary>
        public override bool ItemExpandable(NSOutlineView outlineView, Foundation.NSObject item)
        {
            if (item != null)
            {
                return ((Node)item).IsItemGroup;
            }
            else
            {
                return false;
            }
        }

    }
}
