/*
 * Holds the register's state as a tree of named items, each either a value leaf or a group, and
 * shows it in a TreeView. Bind fills the view once and refills it on each StateTreeChanged event.
 * fill clears the nodes and adds them again recursively, tagging each node with its item.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace SC
{
    /// <summary>One line of the register's state tree: a value, or a group with Childs.</summary>
    public class StateItem
    {
        public string Name { get; private set; }
        public string Value { get; private set; }
        /// <summary>
        /// Null for a value item; add uses this null to tell leaves from groups.
        /// </summary>
        public IEnumerable<StateItem> Childs { get; private set; }

        public StateItem(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public StateItem(string name, IEnumerable<StateItem> childs)
        {
            Name = name;
            Childs = childs;
        }

        public override string ToString()
        {
            // A group has a null Value, so it shows only its name; a value item shows e.g. "Name:
            // 5".
            return Value == null ? Name : Name + ": " + Value;
        }
    }

    static class treeview_bind
    {
        /// <summary>Shows the register's state tree and rebuilds it whenever it changes.</summary>
        public static void Bind(TreeView tv, Registrator FR)
        {
            fill(tv, FR);
            // fill runs again on each change, on whatever thread raises the event.
            FR.StateTreeChanged += () => fill(tv, FR);
        }

        static void fill(TreeView tv, Registrator FR)
        {
            // BeginUpdate and EndUpdate stop the view from redrawing while every node is cleared
            // and added again.
            tv.BeginUpdate();
            tv.Nodes.Clear();
            add(tv.Nodes, FR.GetStateTreeRoot());
            tv.ExpandAll();
            tv.EndUpdate();
        }

        static void add(TreeNodeCollection nodes, IEnumerable<StateItem> items)
        {
            foreach (var item in items) {
                // Tag keeps the item, so a selected node leads back to its StateItem.
                var node = nodes.Add(item.ToString());
                node.Tag = item;
                if (item.Childs != null)
                    add(node.Nodes, item.Childs);
            }
        }
    }
}
