// Stand-in for Outlook's host part (not Outlook): one plain window with the add-in's ribbon, its context menus, the folders and their items.

namespace OutlookHost
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using Microsoft.Office.Core;
    using OfficeStandIn;

    /// <summary>
    /// The ribbon XML of the add-in drawn as Office would: the tab's groups and their buttons and drop-downs with the
    /// callbacks getLabel, getVisible, getEnabled, onAction (and the drop-down's getItemCount, getItemLabel,
    /// getSelectedItemIndex), called by reflection with the signatures of the customUI schema. The controls are asked again
    /// after every action, selection, window change and Invalidate. The context is the active window (the explorer or
    /// the inspector) for the ribbon, the explorer's Selection for the item context menus, a contact card for the sender's.
    /// </summary>
    internal sealed class HostWindow : Form
    {
        private readonly OutlookApplication outlook;
        private readonly IRibbonExtensibility ribbon;
        private readonly XElement customUI;
        private readonly XNamespace ns;
        private readonly RibbonUI ribbonUI = new RibbonUI();
        private readonly Label tabLabel = new Label { AutoSize = true, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold), Margin = new Padding(6) };
        private readonly FlowLayoutPanel ribbonPanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) };
        private readonly TreeView folderTree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly ListView itemList = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
        private readonly GroupBox inspectorBox = new GroupBox { Dock = DockStyle.Bottom, Height = 220, Visible = false };
        private readonly TextBox inspectorText = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly ToolStripStatusLabel status = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
        private bool filling;

        public HostWindow(OutlookApplication outlook, IRibbonExtensibility ribbon, string mailbox)
        {
            this.outlook = outlook;
            this.ribbon = ribbon;
            Text = "Outlook (stand-in) - " + mailbox;
            ClientSize = new Size(1200, 760);
            // Only the explorer's ribbon XML is asked for, and only once, and DrawRibbon draws it
            // for inspectors too, with the inspector as context. Outlook calls GetCustomUI for
            // each ribbon ID, such as Microsoft.Outlook.Mail.Read when a mail inspector first
            // opens, and shows that XML in the inspector.
            string xml = ribbon != null ? ribbon.GetCustomUI("Microsoft.Outlook.Explorer") : null;
            customUI = XDocument.Parse(xml ?? "<customUI/>").Root;
            ns = customUI.Name.Namespace;

            Panel items = new Panel { Dock = DockStyle.Fill };
            items.Controls.Add(itemList);
            items.Controls.Add(inspectorBox);
            folderTree.Dock = DockStyle.Left;
            folderTree.Width = 220;
            Button closeInspector = new Button { Text = "Close item", Dock = DockStyle.Bottom };
            closeInspector.Click += (sender, e) => CloseInspector();
            inspectorBox.Controls.Add(inspectorText);
            inspectorBox.Controls.Add(closeInspector);
            itemList.Columns.Add("Type", 90);
            itemList.Columns.Add("Subject / name", 420);
            itemList.Columns.Add("Date", 140);
            itemList.Columns.Add("CRMID", 280);

            itemList.ContextMenuStrip = new ContextMenuStrip();
            itemList.ContextMenuStrip.Opening += (sender, e) => e.Cancel = !FillContextMenu(itemList.ContextMenuStrip.Items);
            itemList.SelectedIndexChanged += (sender, e) => SelectItems();
            itemList.DoubleClick += (sender, e) => OpenItem();
            folderTree.AfterSelect += (sender, e) => ShowFolder();

            StatusStrip statusStrip = new StatusStrip();
            ToolStripButton refresh = new ToolStripButton("Refresh");
            refresh.Click += (sender, e) => Redraw();
            ToolStripButton exit = new ToolStripButton("Exit");
            exit.Click += (sender, e) => Close();
            statusStrip.Items.Add(status);
            statusStrip.Items.Add(refresh);
            statusStrip.Items.Add(exit);

            Controls.Add(items);
            Controls.Add(folderTree);
            Controls.Add(ribbonPanel);
            Controls.Add(tabLabel);
            Controls.Add(statusStrip);
            tabLabel.Dock = DockStyle.Top;

            foreach (OutlookFolder store in outlook.Session.Folders)
            {
                folderTree.Nodes.Add(FolderNode(store));
            }

            folderTree.ExpandAll();
            ribbonUI.Invalidated += (sender, e) => RunOnWindowThread(Redraw);
            XAttribute onLoad = customUI.Attribute("onLoad");
            if (onLoad != null)
            {
                Call(onLoad.Value, new[] { typeof(IRibbonUI) }, ribbonUI);
            }

            folderTree.SelectedNode = FindNode(folderTree.Nodes, outlook.ActiveExplorer().CurrentFolder as OutlookFolder);
            Redraw();
        }

        /// <summary>Draws the ribbon, the open item and the items of the folder again, as they now are.</summary>
        private void Redraw()
        {
            DrawRibbon();
            ShowItems();
        }

        /// <summary>Draws the ribbon again and the open item, as the active window now is.</summary>
        private void DrawRibbon()
        {
            object context = outlook.ActiveWindow();
            OutlookInspector inspector = context as OutlookInspector;
            inspectorBox.Visible = inspector != null;
            if (inspector != null)
            {
                OutlookItem item = (OutlookItem)inspector.CurrentItem;
                inspectorBox.Text = "Open item (the active inspector): " + Title(item);
                inspectorText.Text = string.Join(Environment.NewLine, Describe(item));
            }

            ribbonPanel.SuspendLayout();
            foreach (Control control in ribbonPanel.Controls.Cast<Control>().ToList())
            {
                control.Dispose();
            }

            // The groups of all tabs go into one panel, and the label keeps only the last tab's
            // name; no getVisible is asked for the tab itself. Office shows each tab apart and
            // lets the user switch between them.
            foreach (XElement tab in customUI.Descendants(ns + "tab"))
            {
                tabLabel.Text = Label(tab, new RibbonControl((string)tab.Attribute("id"), context)) + (inspector != null ? "  (inspector)" : "  (explorer)");
                foreach (XElement group in tab.Elements(ns + "group"))
                {
                    RibbonControl groupControl = new RibbonControl((string)group.Attribute("id"), context);
                    if (Flag(group, "visible", groupControl))
                    {
                        ribbonPanel.Controls.Add(GroupView(group, groupControl, context));
                    }
                }
            }

            ribbonPanel.ResumeLayout();
        }

        private GroupBox GroupView(XElement group, RibbonControl groupControl, object context)
        {
            FlowLayoutPanel flow = new FlowLayoutPanel { Location = new Point(4, 18), WrapContents = false };
            GroupBox box = new GroupBox { Text = Label(group, groupControl) };
            box.Controls.Add(flow);
            foreach (XElement element in group.Elements())
            {
                RibbonControl control = new RibbonControl((string)element.Attribute("id"), context);
                if (!Flag(element, "visible", control))
                {
                    continue;
                }

                // Every element other than a dropDown becomes a plain button whose click calls
                // onAction(IRibbonControl). Office draws each control kind its own way: a
                // separator is a line, and a toggleButton's onAction takes (IRibbonControl, bool),
                // which the lookup by exact signature here does not find.
                if (element.Name.LocalName == "dropDown")
                {
                    flow.Controls.Add(new Label { Text = Label(element, control), AutoSize = true, Margin = new Padding(3, 8, 0, 0) });
                    flow.Controls.Add(DropDown(element, control));
                }
                else
                {
                    Button button = new Button { Text = Label(element, control), AutoSize = true, Enabled = Flag(element, "enabled", control) };
                    button.Click += (sender, e) => Act(element, control);
                    flow.Controls.Add(button);
                }
            }

            flow.Size = flow.GetPreferredSize(Size.Empty);
            box.Size = new Size(Math.Max(flow.Width, TextRenderer.MeasureText(box.Text, box.Font).Width + 12) + 8, flow.Height + 24);
            return box;
        }

        private ComboBox DropDown(XElement element, RibbonControl control)
        {
            ComboBox comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140, Enabled = Flag(element, "enabled", control) };
            int count = (int)(Call(element, "getItemCount", new[] { typeof(IRibbonControl) }, control) ?? 0);
            for (int i = 0; i < count; i++)
            {
                comboBox.Items.Add(Call(element, "getItemLabel", new[] { typeof(IRibbonControl), typeof(int) }, control, i) ?? string.Empty);
            }

            int selected = (int)(Call(element, "getSelectedItemIndex", new[] { typeof(IRibbonControl) }, control) ?? -1);
            comboBox.SelectedIndex = selected < count ? selected : -1;
            comboBox.SelectionChangeCommitted += (sender, e) =>
            {
                Call(element, "onAction", new[] { typeof(IRibbonControl), typeof(string), typeof(int) }, control, string.Empty, comboBox.SelectedIndex);
                Redraw();
            };
            return comboBox;
        }

        /// <summary>The context menu of the selected items (by Outlook's menu for them), and the sender's contact card menu of a mail.</summary>
        private bool FillContextMenu(ToolStripItemCollection menu)
        {
            menu.Clear();
            Microsoft.Office.Interop.Outlook.Selection selection = outlook.ActiveExplorer().Selection;
            if (selection.Count == 0)
            {
                return false;
            }

            object first = selection[1];
            OutlookMailItem mail = first as OutlookMailItem;
            string idMso = selection.Count > 1 ? "ContextMenuMultipleItems"
                : mail != null ? (mail.TaskDueDate < OutlookItem.NoDate ? "ContextMenuFlaggedMailItem" : "ContextMenuMailItem")
                : first is OutlookContactItem ? "ContextMenuContactItem"
                : first is OutlookTaskItem ? "ContextMenuTaskItem"
                : first is OutlookAppointmentItem ? "ContextMenuCalendarItem"
                : null;
            ToolStripMenuItem open = new ToolStripMenuItem("Open");
            open.Click += (sender, e) => OpenItem();
            menu.Add(open);
            menu.Add(new ToolStripSeparator());
            AddMenuItems(menu, idMso, selection);
            if (mail != null && selection.Count == 1 && !string.IsNullOrEmpty(mail.SenderEmailAddress))
            {
                ToolStripMenuItem card = new ToolStripMenuItem("Contact card: " + mail.SenderName + " <" + mail.SenderEmailAddress + ">");
                AddMenuItems(card.DropDownItems, "ContextMenuContactCardRecipient", new ContactCard(mail.SenderEmailAddress));
                AddMenuItems(card.DropDownItems, "ContextMenuContactCardOverflowDropdown", new ContactCard(mail.SenderEmailAddress));
                menu.Add(card);
            }

            return true;
        }

        private void AddMenuItems(ToolStripItemCollection menu, string idMso, object context)
        {
            foreach (XElement contextMenu in customUI.Descendants(ns + "contextMenu").Where(m => (string)m.Attribute("idMso") == idMso))
            {
                foreach (XElement element in contextMenu.Elements())
                {
                    RibbonControl control = new RibbonControl((string)element.Attribute("id"), context);
                    if (Flag(element, "visible", control))
                    {
                        ToolStripMenuItem item = new ToolStripMenuItem(Label(element, control)) { Enabled = Flag(element, "enabled", control) };
                        item.Click += (sender, e) => Act(element, control);
                        menu.Add(item);
                    }
                }
            }
        }

        private void Act(XElement element, RibbonControl control)
        {
            Call(element, "onAction", new[] { typeof(IRibbonControl) }, control);
            // Redrawing after each action asks every callback again. Office keeps callback results
            // until the add-in calls Invalidate or InvalidateControl, so a label that changes here
            // after a click can stay as it was in Office.
            Redraw();
        }

        private string Label(XElement element, RibbonControl control)
        {
            return (string)Call(element, "getLabel", new[] { typeof(IRibbonControl) }, control)
                ?? (string)element.Attribute("label") ?? control.Id;
        }

        /// <summary>visible/enabled: the getVisible/getEnabled callback, else the attribute, else true.</summary>
        private bool Flag(XElement element, string name, RibbonControl control)
        {
            string callback = "get" + char.ToUpperInvariant(name[0]) + name.Substring(1);
            if (element.Attribute(callback) != null)
            {
                return true.Equals(Call(element, callback, new[] { typeof(IRibbonControl) }, control));
            }

            return element.Attribute(name) == null || (bool)element.Attribute(name);
        }

        private object Call(XElement element, string attribute, Type[] signature, params object[] args)
        {
            XAttribute callback = element.Attribute(attribute);
            return callback == null ? null : Call(callback.Value, signature, args);
        }

        /// <summary>Calls a callback of the add-in's ribbon object; a failure is shown in the status bar, as Office shows add-in errors.</summary>
        private object Call(string name, Type[] signature, params object[] args)
        {
            // Here a missing callback, or one that throws, is always written to the console and
            // the status bar. Office shows such add-in errors only when its option to show add-in
            // user interface errors is on, and otherwise ignores them.
            MethodInfo method = ribbon.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance, null, signature, null);
            if (method == null)
            {
                Report("the add-in has no callback " + name + "(" + string.Join(", ", signature.Select(t => t.Name)) + ")");
                return null;
            }

            try
            {
                return method.Invoke(ribbon, args);
            }
            catch (TargetInvocationException e)
            {
                Report(name + " failed: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                return null;
            }
        }

        private void Report(string text)
        {
            Console.Error.WriteLine(text);
            status.Text = text;
        }

        private void ShowFolder()
        {
            OutlookFolder folder = folderTree.SelectedNode != null ? folderTree.SelectedNode.Tag as OutlookFolder : null;
            if (folder != null)
            {
                outlook.ActiveExplorer().CurrentFolder = folder;
                outlook.ActivateExplorer();
                Redraw();
            }
        }

        private void ShowItems()
        {
            OutlookFolder folder = outlook.ActiveExplorer().CurrentFolder as OutlookFolder;
            HashSet<object> selected = new HashSet<object>(outlook.ActiveExplorer().Selection.Cast<object>());
            filling = true;
            itemList.BeginUpdate();
            itemList.Items.Clear();
            foreach (OutlookItem item in folder != null ? folder.Contents : new List<OutlookItem>())
            {
                Microsoft.Office.Interop.Outlook.UserProperty crmId = item.UserProperties.Find("CRMID", true);
                ListViewItem row = new ListViewItem(new[] { Mailbox.TypeOf(item).ToString().Substring(2).Replace("Item", string.Empty), Title(item), Date(item), crmId != null ? (string)crmId.Value : string.Empty });
                row.Tag = item;
                itemList.Items.Add(row).Selected = selected.Contains(item);
            }

            itemList.EndUpdate();
            filling = false;
        }

        private void SelectItems()
        {
            if (filling)
            {
                return;
            }

            outlook.SetSelection(itemList.SelectedItems.Cast<ListViewItem>().Select(row => row.Tag).ToArray());
            outlook.ActivateExplorer();
            DrawRibbon();
        }

        private void OpenItem()
        {
            if (itemList.SelectedItems.Count > 0)
            {
                outlook.OpenInspector(itemList.SelectedItems[0].Tag);
                DrawRibbon();
            }
        }

        private void CloseInspector()
        {
            OutlookInspector inspector = outlook.ActiveWindow() as OutlookInspector;
            if (inspector != null)
            {
                inspector.Close();
            }

            Redraw();
        }

        private static string Title(OutlookItem item)
        {
            OutlookContactItem contact = item as OutlookContactItem;
            OutlookMailItem mail = item as OutlookMailItem;
            return contact != null ? contact.FullName + " <" + contact.Email1Address + ">"
                : mail != null ? mail.Subject + "  (" + mail.SenderName + ")"
                : item.Subject;
        }

        private static string Date(OutlookItem item)
        {
            OutlookMailItem mail = item as OutlookMailItem;
            OutlookAppointmentItem appointment = item as OutlookAppointmentItem;
            OutlookTaskItem task = item as OutlookTaskItem;
            DateTime date = mail != null ? (mail.Sent ? mail.SentOn : mail.ReceivedTime)
                : appointment != null ? appointment.Start
                : task != null ? task.DueDate
                : OutlookItem.NoDate;
            return date < OutlookItem.NoDate ? date.ToString("g") : string.Empty;
        }

        private static IEnumerable<string> Describe(OutlookItem item)
        {
            yield return "EntryID: " + item.EntryID;
            foreach (KeyValuePair<string, object> field in Mailbox.Fields(item))
            {
                yield return field.Key + ": " + field.Value;
            }

            foreach (OutlookUserProperty property in (OutlookUserProperties)item.UserProperties)
            {
                yield return "[" + property.Name + "]: " + property.Value;
            }
        }

        private static TreeNode FolderNode(OutlookFolder folder)
        {
            TreeNode node = new TreeNode(folder.Name) { Tag = folder };
            foreach (OutlookFolder child in folder.SubFolders)
            {
                node.Nodes.Add(FolderNode(child));
            }

            return node;
        }

        private static TreeNode FindNode(TreeNodeCollection nodes, OutlookFolder folder)
        {
            foreach (TreeNode node in nodes)
            {
                TreeNode found = node.Tag == folder ? node : FindNode(node.Nodes, folder);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        private void RunOnWindowThread(Action action)
        {
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(action);
            }
            else if (!InvokeRequired)
            {
                action();
            }
        }
    }
}
