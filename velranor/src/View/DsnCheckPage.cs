/*
 * Shows and drives the design check for whichever design Global.CurClient holds. OpenView fills
 * the checklist from the check configuration and rebuilds the error tree from the roots and
 * results the controller already holds. Running, cancelling, auto-fixing and jumping are handed to
 * DsnCheckItemCtr, which answers through view commands. Every listener except FileStatus_Change
 * first checks that the port in args[0] matches the design in front, so reports about another
 * design are dropped. The tree has two levels: a root per error kind tagged with its
 * DsnErrorRootItem, and a child per error place tagged with its DsnCheck_Result, and the button
 * handlers rely on those tags.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using velranor.Controller;
using velranor.Model;

namespace velranor.View
{
    /// <summary>
    /// The one-key design check of the design in front: the items to check, the errors found
    /// (each kind a root, each place a node under it), auto-fix, jump and cancel.
    /// </summary>
    public partial class DsnCheckPage : BaseDialog
    {
        public DsnCheckPage()
        {
            InitializeComponent();
        }

        private DsnCheckItemCtr Ctrl => Global.GetCtr<DsnCheckItemCtr>();

        /// <summary>
        /// args[0] must be a boxed int, because the unboxing cast throws InvalidCastException for
        /// any other type. With no design open, every report is ignored.
        /// </summary>
        private bool InFront(object port)
        {
            return Global.CurClient != null && (int)port == Global.CurClient.Port;
        }

        public override void OpenView()
        {
            list_items.Items.Clear();
            foreach (DsnCheckBoxItem item in Global.DsnCheckItemCfg.checkConfigList)
            {
                // The Chinese name is shown when Lang is "ch" in any letter case, otherwise the
                // English one. An item starts checked only when isChecked is exactly 1.
                list_items.Items.Add(Global.AppCfg.Lang.ToLower() == "ch" ? item.ch : item.en, item.isChecked == 1);
            }
            // Rebuilding from the controller restores earlier results, so reopening the page does
            // not need a new check.
            ShowResults();
        }

        private void ShowResults()
        {
            // Clearing first keeps a rebuild from doubling nodes.
            tree_errors.Nodes.Clear();
            label_file.Text = Global.CurClient == null ? "没有打开的设计" : Global.CurClient.FileName;
            if (Global.CurClient == null)
            {
                return;
            }
            // Roots are added before children, so the tree keeps the controller's root order.
            // AddNode would still create a missing root from the configuration.
            foreach (DsnErrorRootItem root in Ctrl.ErrorRootList)
            {
                AddRoot(root);
            }
            foreach (DsnCheck_Result result in Ctrl.ErrorChildList())
            {
                AddNode(result);
            }
        }

        private TreeNode AddRoot(DsnErrorRootItem root)
        {
            // Roots are matched by id, so a repeated root report adds no second node. The cast
            // holds because only AddRoot adds top-level nodes, and each one gets a
            // DsnErrorRootItem tag.
            TreeNode node = tree_errors.Nodes.Cast<TreeNode>().FirstOrDefault(n => ((DsnErrorRootItem)n.Tag).id == root.id);
            if (node == null)
            {
                node = tree_errors.Nodes.Add(Global.AppCfg.Lang.ToLower() == "ch" ? root.ch : root.en);
                node.Tag = root;
            }
            return node;
        }

        private void AddNode(DsnCheck_Result result)
        {
            // A result whose kind has no root yet gets one built from the configuration's root
            // item for that id.
            TreeNode root = tree_errors.Nodes.Cast<TreeNode>().FirstOrDefault(n => ((DsnErrorRootItem)n.Tag).id == result.id)
                ?? AddRoot(Global.DsnCheckItemCfg.GetErrorRootItem(result.id));
            // Example: Comment "Unconnected pin", PageName "P1", PagePos "A3" and RequiredValue
            // "GND" give "Unconnected pin  P1 (A3)  GND".
            root.Nodes.Add(result.Comment + "  " + result.PageName + " (" + result.PagePos + ")  " + result.RequiredValue).Tag = result;
            root.Expand();
        }

        public override void RegisterListen()
        {
            Listen(ViewCmd.OneKeyCheckItem_GridView_Root_Add, args => { if (InFront(args[0])) AddRoot((DsnErrorRootItem)args[1]); });
            Listen(ViewCmd.OneKeyCheckItem_GridView_Node_Add, args => { if (InFront(args[0])) AddNode((DsnCheck_Result)args[1]); });
            // args[1] is the error total, so 3 shows as "检查完成，共 3 处错误".
            Listen(ViewCmd.OneKeyCheckItem_Complete, args => { if (InFront(args[0])) label_state.Text = "检查完成，共 " + args[1] + " 处错误"; });
            // Not filtered by port: a change of the design in front clears the status and rebuilds
            // the tree for the new design.
            Listen(ViewCmd.FileStatus_Change, args => { label_state.Text = string.Empty; ShowResults(); });
            // After auto-fix the whole tree is rebuilt from the controller rather than patched.
            Listen(ViewCmd.AutoDealwith_GridView_Node_Update, args => { if (InFront(args[0])) { ShowResults(); label_state.Text = "已自动处理"; } });
        }

        private void list_items_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the state changes, so e.NewValue is passed rather than the
            // list's current state. The key is the displayed text, which is language-specific.
            Global.DsnCheckItemCfg.SetChecked(list_items.Items[e.Index].ToString(), e.NewValue);
        }

        private void btn_check_Click(object sender, EventArgs e)
        {
            if (Global.CurClient == null)
            {
                label_state.Text = "没有打开的设计";
                return;
            }
            // The old tree goes first, because the root and node listeners fill it again as
            // reports arrive.
            tree_errors.Nodes.Clear();
            label_file.Text = Global.CurClient.FileName;
            label_state.Text = "检查中…";
            Ctrl.OneKeyCheckItemList();
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            if (Global.CurClient != null)
            {
                Ctrl.OnCancelOnKeyCheck();
                label_state.Text = "已取消";
            }
        }

        private void btn_auto_Click(object sender, EventArgs e)
        {
            // A selected error place is mapped to its parent kind, so auto-fix always acts on a
            // whole kind. With nothing selected, nothing happens.
            TreeNode node = tree_errors.SelectedNode;
            if (node?.Tag is DsnCheck_Result)
            {
                node = node.Parent;
            }
            if (node?.Tag is DsnErrorRootItem root)
            {
                Ctrl.AutoDealwith(root.id);
            }
        }

        private void btn_jump_Click(object sender, EventArgs e)
        {
            // Only child nodes carry a DsnCheck_Result, so a selected root does nothing.
            if (tree_errors.SelectedNode?.Tag is DsnCheck_Result result)
            {
                Ctrl.JumpToDsn(result.Sch, result.PagePos, result.PageName, result.Comment, result.ViewBox);
            }
        }
    }
}
