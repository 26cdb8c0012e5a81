/*
 * Gives schematic tools for the design in Global.CurClient. Buttons send requests through DSNCtr,
 * and the answers come back as view commands that the listeners turn into page names in list_pages
 * or lines in list_log. Most actions go through Front, which logs a message and yields null when
 * no design is open, so the button then does nothing. The value of num_type is shared by the port,
 * off-page and rename actions. The symbol button needs no open design: it reads a chosen JSON file
 * into a SchProject and opens the symbol editor only when the file carries footprint data.
 */
using DranoTro.Model;
using System;
using System.Linq;
using System.Windows.Forms;
using velranor.Controller;
using velranor.Model;

namespace velranor.View
{
    /// <summary>
    /// The schematic tools for the design in front: placing a module or a library part, snapping,
    /// port and off-page types, tidying and renaming references; and what the plug-in reports
    /// (pages, packages, the selected module, market module data).
    /// </summary>
    public partial class DsnToolsPage : BaseDialog
    {
        public DsnToolsPage()
        {
            InitializeComponent();
        }

        private DSNCtr Ctrl => Global.GetCtr<DSNCtr>();

        /// <summary>
        /// Only the file label is refreshed. This runs again on ShowMainView and FileStatus_Change,
        /// so the label follows the design in front.
        /// </summary>
        public override void OpenView()
        {
            label_file.Text = Global.CurClient == null ? "没有打开的设计" : Global.CurClient.FileName;
        }

        private void Log(string text)
        {
            list_log.Items.Add(text);
            // Setting TopIndex to the last index keeps the newest line in view. With one line the
            // index is 0.
            list_log.TopIndex = list_log.Items.Count - 1;
        }

        public override void RegisterListen()
        {
            Listen(ViewCmd.GetActiveProPages_EndResult, args =>
            {
                list_pages.Items.Clear();
                foreach (GetActiveProPagesItem item in ((GetActiveProPages_EndResult)args[0]).Open)
                {
                    // Each page is listed under its project's file name, so project
                    // "proj\board.opj" with page "PAGE1" gives "board.opj / PAGE1".
                    list_pages.Items.AddRange(item.Pages.Select(p => System.IO.Path.GetFileName(item.ProjectPath) + " / " + p).ToArray());
                }
            });
            Listen(ViewCmd.SelectModule_EndResult, args =>
            {
                var module = (SelectModule_EndResult)args[0];
                // Each part is shown as reference then package, followed by the module's pin
                // total.
                Log("模块: " + string.Join(", ", module.Part.Select(p => p.Ref + " " + p.Package)) + "  引脚数 " + module.sumPins);
            });
            Listen(ViewCmd.GetDsnAllPackageInfo_EndResult, args => LogPackages("设计封装", (DsnPackageInfo)args[0]));
            Listen(ViewCmd.GetOlbAllPackageInfo_EndResult, args => LogPackages("库封装", (DsnPackageInfo)args[0]));
            Listen(ViewCmd.GetOlbObjectPackageInfo_EndResult, args => LogPackages("库对象封装", (DsnPackageInfo)args[0]));
            Listen(ViewCmd.GetMarketModuleData_EndResult, args => Log("市场模块: " + ((GetMarketModuleDataReturn)args[0]).pcbDatPath));
            Listen(ViewCmd.SwitchStickOrNotStick, args => Log(Result("吸附切换", (SetPlaceReturnResult)args[0])));
            Listen(ViewCmd.SetPlacePortOrOffpageResult, args => Log(Result("类型设置", (SetPlaceReturnResult)args[0])));
            Listen(ViewCmd.ShowMainView, args => OpenView());
            Listen(ViewCmd.FileStatus_Change, args => OpenView());
        }

        private void LogPackages(string kind, DsnPackageInfo info)
        {
            // An item without a PackageName key still adds an empty entry, so the entries keep the
            // item count.
            Log(kind + ": " + string.Join(", ", info.item.Select(i => i.TryGetValue("PackageName", out string name) ? name : string.Empty)));
        }

        private static string Result(string what, SetPlaceReturnResult result)
        {
            // An empty ErrInfo counts as success. ErrInfo "no page" gives "吸附切换: no page".
            // ErrInfo's Length is read directly, so it is expected to be non-null.
            return what + (result.ErrInfo.Length == 0 ? " 成功" : ": " + result.ErrInfo);
        }

        /// <summary>
        /// The design in front, or null (told on the page) when there is none.
        /// </summary>
        private FileStatus Front()
        {
            if (Global.CurClient == null)
            {
                Log("没有打开的设计");
            }
            // CurClient is returned as it is; only the log line depends on it being null.
            return Global.CurClient;
        }

        private void btn_stick_Click(object sender, EventArgs e)
        {
            // The type pattern fails for null, so no request is made without a design.
            if (Front() is FileStatus front) Ctrl.SwitchStickOrNotStick(front);
        }

        private void btn_port_Click(object sender, EventArgs e)
        {
            // NumericUpDown keeps its default of no decimal places, so the cast drops nothing. The
            // designer caps the value at 9.
            if (Front() is FileStatus front) Ctrl.SetPlacePortType(front, (int)num_type.Value);
        }

        private void btn_offpage_Click(object sender, EventArgs e)
        {
            if (Front() is FileStatus front) Ctrl.SetPlaceOffpageType(front, (int)num_type.Value);
        }

        private void btn_adjust_Click(object sender, EventArgs e)
        {
            if (Front() is FileStatus front) Ctrl.AdjustRefAndValue(front);
        }

        private void btn_rename_Click(object sender, EventArgs e)
        {
            if (Front() is FileStatus front) Ctrl.RenameRef(front, (int)num_type.Value);
        }

        private void btn_module_Click(object sender, EventArgs e)
        {
            // The design is checked before the file dialog, so no dialog opens without one.
            if (!(Front() is FileStatus front))
            {
                return;
            }
            string module = PickFile();
            if (module != null)
            {
                // The design is identified by its FileName rather than the FileStatus object. A
                // null from PickFile is treated as no choice.
                Ctrl.PlaceDSNModule(front.FileName, new PlaceDSNModuleData { dsnDatPath = module });
            }
        }

        private void btn_part_Click(object sender, EventArgs e)
        {
            if (Front() is FileStatus front)
            {
                // Fields are trimmed, and empty ones are sent as empty strings.
                Ctrl.PlaceDsnLibPartModule(front.FileName, new PlaceLibPartData { prefix = text_prefix.Text.Trim(), value = text_value.Text.Trim(), packageName = text_package.Text.Trim() });
            }
        }

        /// <summary>
        /// A symbol with its footprint, read by DranoTro, in the symbol editor.
        /// </summary>
        private void btn_symbol_Click(object sender, EventArgs e)
        {
            string file = PickFile();
            if (file == null)
            {
                return;
            }
            // Uses the custom JsonPartDataConverter. Invalid JSON makes Newtonsoft throw, and
            // nothing here catches it.
            SchProject symbol = Newtonsoft.Json.JsonConvert.DeserializeObject<SchProject>(System.IO.File.ReadAllText(file), new JsonPartDataConverter());
            if (symbol.PcbData == null)
            {
                Log("没有封装: " + file);
                return;
            }
            // Show(this) opens the editor without blocking, owned by this page.
            new SymEditer(symbol).Show(this);
        }
    }
}
