/*
 * A tree node that adds itself to a TreeView and puts a drop-down-list ComboBox on its own row,
 * against the tree's right edge, and moves that box whenever the tree is resized. The constructor
 * first finds a name not used by the view's top-level nodes, then adds the node, then calls
 * SetComboBox. The order matters because SetComboBox reads TreeView and Bounds, which are only
 * meaningful once the node is in the tree.
 */
using System;
using System.Windows.Forms;
using System.Linq;

namespace Torratia.CustomControl
{
    public class DropDownNode : TreeNode
    {
        private ComboBox _comboBox = new ComboBox();
        public ComboBox ComboBox
        {
            // Every read forces DropDownList style, so the box only accepts items from its list.
            get
            {
                _comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                return _comboBox;
            }
            set
            {
                // When the node is already in a tree, the new box replaces the old one among the
                // tree's controls and takes over its bounds. The resize handler reads the field,
                // so from then on it moves the new box.
                if (TreeView != null)
                {
                    TreeView.Controls.Remove(_comboBox);
                    TreeView.Controls.Add(value);
                    value.Bounds = _comboBox.Bounds;
                }
                _comboBox = value;
                _comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            }
        }

        public DropDownNode(TreeView parentView, string name)
        {
            string nodeName = ResolveName(name, parentView);

            Name = nodeName;
            Text = nodeName;
            ImageIndex = 2;
            SelectedImageIndex = 2;
            Checked = true;

            parentView.Nodes.Add(this);

            SetComboBox();
        }

        /// <summary>
        /// Each call checks only the top-level nodes of parentView and recurses until it finds a
        /// free name. Example: if "report.txt" is taken, there are no trailing digits, so it tries
        /// "report1.txt"; if that is also taken, the digit 1 becomes 2 and it tries "report2.txt".
        /// </summary>
        private string ResolveName(string name, TreeView parentView)
        {
            if (parentView.Nodes.ContainsKey(name))
            {
                // Splits at the first dot only, so "a.b.c" gives prefix "a" and extension ".b.c".
                string[] nameParts = name.Split(new[] { '.' }, 2);
                string prefix = nameParts[0], prefixNumberStr = string.Empty, extension = nameParts.Length > 1 ? "." + nameParts[1] : string.Empty;
                int prefixNumber = 0;

                // Find the number if exists
                for (int i = prefix.Length - 1; i >= 0; i--)
                {
                    char charValue = prefix[i];
                    if (!char.IsNumber(charValue))
                    {
                        break;
                    }
                    prefixNumberStr += charValue.ToString();
                }

                // Digits were collected right to left, so they are reversed back; for example,
                // "a12" collects "21", which becomes "12".
                prefixNumberStr = !string.IsNullOrEmpty(prefixNumberStr) ? new string(prefixNumberStr.Reverse().ToArray()) : prefixNumberStr;                

                if (int.TryParse(prefixNumberStr, out prefixNumber))
                {
                    // Increase prefix Number by 1       
                    prefixNumber++;
                    name = prefix.Substring(0, prefix.Length - prefixNumberStr.Length) + prefixNumber.ToString() + extension;

                    return ResolveName(name, parentView);
                }

                // Reached when the prefix has no trailing digits, because TryParse fails on an
                // empty string.
                return ResolveName(prefix + "1" + extension, parentView);
            }
            return name;
        }

        private void SetComboBox()
        {
            int comboBoxWidth;

            if (TreeView != null)
            {
                // The width is fixed once, here; for a tree 220 wide it is floor(220/2.2) = 100,
                // which puts the left edge at 220 - 100 - 4 = 116.
                comboBoxWidth = (int)Math.Floor( TreeView.Bounds.Width / 2.2 );                

                TreeView.Controls.Add(_comboBox);
                // The node's Bounds.Y and Height line the box up with the node's row.
                _comboBox.SetBounds(TreeView.Bounds.Width - comboBoxWidth - 4, Bounds.Y, comboBoxWidth, Bounds.Height);
                _comboBox.Show();
                
                // This local copy is needed because TreeView becomes null once the node leaves the
                // tree, and the handler must still unsubscribe from the tree and remove the box
                // from it.
                TreeView treeView = TreeView;
                // The handler is declared as null first so the lambda can refer to itself when it
                // unsubscribes.
                EventHandler resize = null;
                resize = (s, e) =>
                {
                    if (TreeView == null)
                    {
                        // the node has left the tree: take its combo box out and stop following the tree's size
                        treeView.Resize -= resize;
                        treeView.Controls.Remove(_comboBox);
                        return;
                    }
                    _comboBox.SetBounds(TreeView.Bounds.Width - comboBoxWidth - 4, Bounds.Y, comboBoxWidth, Bounds.Height);
                    _comboBox.Refresh();
                };
                TreeView.Resize += resize;
            }
        }
    }
}
