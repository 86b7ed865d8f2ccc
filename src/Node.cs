/*
 * A tree item for the outline views, derived from NSObject so it can be passed to them as an item.
 * Children and the public children field share one list, and Parent links each node to the node
 * above it. State holds the checkbox value that Tab2TableDelegate reads: 1 off, 2 on, 3 mixed.
 */
using System;
using System.Collections.Generic;
using Foundation;

namespace TelteVik
{
    public class Node : NSObject
    {
        public IList<Node> Children
        {
            get
            {
                return children;
            }
           set
            {
                children = value;
            }
        }

        public IList<Node> children = new List<Node>();
        public int FileCount { get; set; }
        public int State { get; set; }

        public Node Parent { get; set; }
        public string Tag { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string PST { get; set; }
        public string ContainerClass { get; set; }

        public string FullPath { get; set; } = "";
        public bool IsItemGroup
        {
            get
            {
                // A node counts as a group, and can be expanded, only while it has at least one
                // child.
                return Children.Count > 0;
            }
        }
        public Node()
        { }

        public Node(Node parent)
        {
            Parent = parent;
        }

        public Node(string name,string path, string tag, int filecount,string type)
        {
            Name = name;
            FullPath = path;
            Tag = tag;
            FileCount = filecount;
            Type = type;
        }
    }
}
