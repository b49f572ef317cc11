using System;
using System.Windows.Forms;
using LibM5Display;
using WinForms = System.Windows.Forms;

namespace LibCtrl
{
    /// <summary>
    /// Thread-safe UI helpers: each call runs on the control's UI thread and does nothing for a
    /// null control. The plain setters hand on to LibM5Display.classSafe.
    /// </summary>
    public static class Safe
    {
        private static void Run(WinForms.Control c, Action a)
        {
            try
            {
                if (c == null) return;
                if (c.InvokeRequired)
                    c.Invoke(a);
                else
                    a();
            }
            catch (Exception)
            {
            }
        }

        // A node not yet in a tree has no UI thread to marshal to.
        private static void RunNode(TreeNode n, Action a)
        {
            if (n == null) return;
            if (n.TreeView == null)
                a();
            else
                Run(n.TreeView, a);
        }

        public static class Control
        {
            public static void Text(string s, WinForms.Control c) { classSafe.ControlText(s, c); }

            public static void Enabled(bool onOff, WinForms.Control c) { classSafe.ControlEnabled(onOff, c); }

            public static void Visible(bool onOff, WinForms.Control c) { classSafe.ControlVisible(onOff, c); }

            public static void Color(WinForms.Control c, System.Drawing.Color backColor, System.Drawing.Color foreColor)
            {
                Run(c, () => { c.BackColor = backColor; c.ForeColor = foreColor; });
            }
        }

        public static class Textbox
        {
            public static void AppendText(string s, WinForms.TextBox t) { classSafe.TextBoxText(s, t); }
        }

        public static class ListBox
        {
            public static void AddListboxsafe(string s, WinForms.ListBox l) { Run(l, () => l.Items.Add(s)); }

            public static void Clear(WinForms.ListBox l) { Run(l, () => l.Items.Clear()); }
        }

        public static class TabControl
        {
            public static void TabPagesClear(WinForms.TabControl t) { Run(t, () => t.TabPages.Clear()); }

            public static void TabPagesAdd(WinForms.TabControl t, string key, string text) { Run(t, () => t.TabPages.Add(key, text)); }

            public static void TabPagesControlsAdd(WinForms.TabControl t, string key, WinForms.Control c)
            {
                Run(t, () => t.TabPages[key].Controls.Add(c));
            }
        }

        public static class Form
        {
            public static void Hide(WinForms.Form f) { Run(f, () => f.Hide()); }

            public static void Close(WinForms.Form f) { Run(f, () => f.Close()); }
        }

        public static class TreeView
        {
            public class ClassTreeData
            {
                public TreeNode Nodo;
            }

            /// <summary>
            /// Finds the child of parent whose Tag is tag, gives it the text and returns it in found
            /// (Nodo null when there is none).
            /// </summary>
            public static void SearchTag(string tag, string text, TreeNode parent, ref ClassTreeData found)
            {
                ClassTreeData r = found ?? new ClassTreeData();
                r.Nodo = null;
                RunNode(parent, () =>
                {
                    foreach (TreeNode n in parent.Nodes)
                    {
                        if (n.Tag != null && n.Tag.ToString() == tag)
                        {
                            n.Text = text;
                            r.Nodo = n;
                            break;
                        }
                    }
                });
                found = r;
            }

            public static void NodesAddImg(string text, TreeNode parent, int imageIndex, ref ClassTreeData added)
            {
                ClassTreeData r = added ?? new ClassTreeData();
                RunNode(parent, () => r.Nodo = parent.Nodes.Add(text, text, imageIndex, imageIndex));
                added = r;
            }

            public static void TreeAddImg(string text, WinForms.TreeView tree, int imageIndex, ref ClassTreeData added)
            {
                ClassTreeData r = added ?? new ClassTreeData();
                Run(tree, () => r.Nodo = tree.Nodes.Add(text, text, imageIndex, imageIndex));
                added = r;
            }

            public static void TreeNodesAdd(string text, string tag, WinForms.TreeView tree, ref ClassTreeData added)
            {
                ClassTreeData r = added ?? new ClassTreeData();
                Run(tree, () => { r.Nodo = tree.Nodes.Add(text); r.Nodo.Tag = tag; });
                added = r;
            }

            public static void NodeForeColor(TreeNode node, System.Drawing.Color color) { RunNode(node, () => node.ForeColor = color); }

            public static void NodesClear(WinForms.TreeView tree) { Run(tree, () => tree.Nodes.Clear()); }

            public static void ExpandAll(WinForms.TreeView tree) { Run(tree, () => tree.ExpandAll()); }

            public static void SuspendLayout(WinForms.TreeView tree) { Run(tree, () => tree.BeginUpdate()); }

            public static void ResumeLayout(WinForms.TreeView tree) { Run(tree, () => tree.EndUpdate()); }
        }
    }
}
