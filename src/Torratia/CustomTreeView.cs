using System.Collections.Generic;
using System.Windows.Forms;

namespace Torratia
{
    /// <summary>
    /// Tree view whose nodes can hide their check box (the module nodes of the relation tree): such a node cannot be checked.
    /// </summary>
    public class CustomTreeView : TreeView
    {
        private readonly HashSet<TreeNode> nodesWithoutCheckBox = new HashSet<TreeNode>();

        internal void HideCheckBox(TreeNode node)
        {
            nodesWithoutCheckBox.Add(node);
            node.Checked = false;
        }

        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
        {
            // Only a change from unchecked to checked is cancelled, so a node without a check box
            // can still be unchecked.
            if (e.Node != null && e.Node.Checked == false && nodesWithoutCheckBox.Contains(e.Node))
            {
                e.Cancel = true;
                return;
            }

            base.OnBeforeCheck(e);
        }
    }

    public static class TreeNodeExtensions
    {
        /// <summary>
        /// Hides the node's check box.
        /// </summary>
        public static void HideCheckBox(this TreeNode node)
        {
            // Nodes of other tree views, or not yet in a tree, are left unchanged.
            CustomTreeView treeView = node.TreeView as CustomTreeView;
            if (treeView != null)
            {
                treeView.HideCheckBox(node);
            }
        }
    }
}
