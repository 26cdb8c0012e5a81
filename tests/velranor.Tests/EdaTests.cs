/*
 * Drives the program's design check and schematic tools through simulated EDA plug-ins, each
 * opened on a design file written for the test. Results are read back from view commands, from the
 * messages a plug-in receives and from the design file on disk. Global.CurClient tracks which
 * plug-in is in front, and check results are kept per plug-in port. So several tests bring a
 * plug-in to front and spin until CurClient's port matches before they read anything. Each test
 * ends by closing the plug-ins it opened, so the next test in the shared collection starts without
 * them.
 */
using System.Linq;
using System.Threading;
using velranor.Controller;
using velranor.Model;
using Xunit;

namespace velranor.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, which these tests need because they
    /// share Global state such as the front client and the check configuration.
    /// </summary>
    [Collection("Program")]
    public class EdaTests
    {
        /// <summary>
        /// The expression body runs on every access, so each use gets whatever controller Global
        /// holds at that moment rather than a cached one.
        /// </summary>
        private DsnCheckItemCtr Check => Global.GetCtr<DsnCheckItemCtr>();

        [Fact]
        public void DesignCheck_FindsEachDesignsFaultsByPort_AutoFixesDuplicates_AndGoesWithTheDesign()
        {
            // The design holds two parts both referenced R1 and a C1 with an empty value and
            // package. The check over it reports four faults under the root ids 1, 2 and 3.
            var faulty = ProgramFixture.OpenDesign(ProgramFixture.WriteDesign("faulty", new[] { "R1", "10k", "0603" }, new[] { "R1", "1k", "0603" }, new[] { "C1", "", "" }));
            // As the assertions read it, done[0] is the port of the plug-in checked and done[1]
            // its fault count.
            object[] done = ProgramFixture.WaitViewCmd(ViewCmd.OneKeyCheckItem_Complete, () => Check.OneKeyCheckItemList());
            Assert.Equal(faulty.LocalPort, done[0]);
            Assert.Equal(4, done[1]);
            Assert.Equal(new[] { "1", "2", "3" }, Check.ErrorRootList.Select(r => r.id).OrderBy(id => id));

            // The second design is now in front, so this check covers it alone and reports zero
            // faults for its own port.
            var clean = ProgramFixture.OpenDesign(ProgramFixture.WriteDesign("clean", new[] { "U1", "LM358", "SOIC8" }));
            done = ProgramFixture.WaitViewCmd(ViewCmd.OneKeyCheckItem_Complete, () => Check.OneKeyCheckItemList());
            Assert.Equal(new object[] { clean.LocalPort, 0 }, done);

            // Faults are kept per port: once the faulty plug-in is in front again, its four
            // results come back without running a new check.
            faulty.Request("front");
            Assert.True(SpinWait.SpinUntil(() => Global.CurClient.Port == faulty.LocalPort, 5000));
            Assert.Equal(4, Check.ErrorChildList().Count);
            // Auto-fixing root 1 raises the node-update command with the id at index 1, and the
            // fix is written into the design file. One of the two R1 parts becomes R2, so loading
            // the file gives C1, R1, R2.
            object[] fixedOne = ProgramFixture.WaitViewCmd(ViewCmd.AutoDealwith_GridView_Node_Update, () => Check.AutoDealwith("1"));
            Assert.Equal("1", fixedOne[1]);
            Assert.Equal(new[] { "C1", "R1", "R2" }, EdaPlugin.Plugin.Load(faulty.DesignPath).Pages[0].Parts.Select(p => ((DranoTro.Model.SchPartData)p).Propertys.Reference).OrderBy(r => r));

            // Closed in the tool while its plug-in stays: its results go with it.
            Assert.NotEmpty(Check.ErrorChildList());
            // The close request reports the design as closed while the plug-in stays connected,
            // and the clean design then comes to front.
            faulty.Request("close");
            Assert.True(SpinWait.SpinUntil(() => Global.CurClient.Port == clean.LocalPort, 5000));
            faulty.Request("front");
            Assert.True(SpinWait.SpinUntil(() => Global.CurClient.Port == faulty.LocalPort, 5000));
            Assert.Empty(Check.ErrorChildList());

            // With every check item switched off the check finds nothing. The finally block
            // switches them all on again even if the assertion fails, because later tests share
            // this configuration.
            Global.DsnCheckItemCfg.checkConfigList.ForEach(i => i.isChecked = 0);
            try
            {
                Assert.Equal(0, ProgramFixture.WaitViewCmd(ViewCmd.OneKeyCheckItem_Complete, () => Check.OneKeyCheckItemList())[1]);
            }
            finally
            {
                Global.DsnCheckItemCfg.checkConfigList.ForEach(i => i.isChecked = 1);
            }

            // Closing the plug-in itself also hands the front to the clean design. The spin
            // condition checks for a null CurClient while that happens.
            faulty.Close();
            Assert.True(SpinWait.SpinUntil(() => Global.CurClient != null && Global.CurClient.Port == clean.LocalPort, 5000));
            clean.Close();
        }

        [Fact]
        public void JumpAndCancel_ReachThePlugin()
        {
            // First below needs at least one result to jump to, and R7 is the only part in the
            // design.
            var plugin = ProgramFixture.OpenDesign(ProgramFixture.WriteDesign("jump", new[] { "R7", "", "0402" }));
            ProgramFixture.WaitViewCmd(ViewCmd.OneKeyCheckItem_Complete, () => Check.OneKeyCheckItemList());
            DsnCheck_Result error = Check.ErrorChildList().First();

            // The jump passes the result's schematic, page position, page name, comment and view
            // box to the plug-in, which then selects R7.
            Check.JumpToDsn(error.Sch, error.PagePos, error.PageName, error.Comment, error.ViewBox);
            Assert.True(SpinWait.SpinUntil(() => plugin.Selected == "R7", 5000));

            // Cancelled as it starts: no result and no end come after.
            bool completed = false;
            // A bare control stands in as the listening view. It is removed after the wait, so the
            // listener does not outlive the test.
            var view = new System.Windows.Forms.Control();
            Global.AddViewListen(ViewCmd.OneKeyCheckItem_Complete, view, args => completed = true);
            // The cancel follows the start with no wait in between, so it arrives before any
            // completion could have been awaited.
            Check.OneKeyCheckItemList();
            Check.OnCancelOnKeyCheck();
            // The cancel reaches the plug-in with the design path as its id, and the controller's
            // state is back at None at once.
            Assert.Equal(plugin.DesignPath, (string)plugin.WaitFor("DsnCancel")["Data"]["id"]);
            Assert.Equal(CheckItemState.None, Check.IsCheckState);
            // Sleeping for four of the simulated plug-in's check intervals leaves time for any
            // late completion to arrive before the test asserts that none did.
            Thread.Sleep(4 * EdaPlugin.Plugin.CheckItemMs);
            Global.RemoveViewListen(view);
            Assert.False(completed);
            Assert.Empty(Check.ErrorChildList());
            plugin.Close();
        }

        [Fact]
        public void SchematicTools_EachGetTheirReply()
        {
            // R9 and R3 start out of sequence, which the renumbering below turns into R1 and R2.
            var plugin = ProgramFixture.OpenDesign(ProgramFixture.WriteDesign("tools", new[] { "R9", "10k", "0603" }, new[] { "R3", "1k", "0603" }));
            var dsn = Global.GetCtr<DSNCtr>();
            // Captured once, so every tool call below addresses this same front design.
            FileStatus front = Global.CurClient;

            // Each tool replies through its own view command, and an empty ErrInfo there marks
            // success.
            Assert.Equal("", ((SetPlaceReturnResult)ProgramFixture.WaitViewCmd(ViewCmd.SwitchStickOrNotStick, () => dsn.SwitchStickOrNotStick(front))[0]).ErrInfo);
            Assert.True(plugin.Stick);
            Assert.Equal("", ((SetPlaceReturnResult)ProgramFixture.WaitViewCmd(ViewCmd.SetPlacePortOrOffpageResult, () => dsn.SetPlacePortType(front, 1))[0]).ErrInfo);
            // Offpage type 5 is refused with an error text, and the port type set by the call
            // before it stays at 1.
            Assert.NotEqual("", ((SetPlaceReturnResult)ProgramFixture.WaitViewCmd(ViewCmd.SetPlacePortOrOffpageResult, () => dsn.SetPlaceOffpageType(front, 5))[0]).ErrInfo);
            Assert.Equal(1, plugin.PortType);

            // RenameRef is not awaited on a view command, so the test polls the plug-in's parts
            // until they read R1 and R2.
            dsn.RenameRef(front, 0);
            Assert.True(SpinWait.SpinUntil(() => plugin.Parts().Select(p => p.Value.Propertys.Reference).OrderBy(r => r).SequenceEqual(new[] { "R1", "R2" }), 5000));

            // A library part placed with prefix C gets C1, since the design has no C part yet.
            var placed = (SelectModule_EndResult)ProgramFixture.WaitViewCmd(ViewCmd.SelectModule_EndResult,
                () => dsn.PlaceDsnLibPartModule(front.FileName, new DranoTro.Model.PlaceLibPartData { prefix = "C", value = "100n", packageName = "0402" }))[0];
            Assert.Equal("C1", placed.Part.Single().Ref);

            // The module's own R1 collides with the design's R1 and R2, so it is placed as R3,
            // while U1 keeps its reference.
            string module = ProgramFixture.WriteDesign("module", new[] { "U1", "LM358", "SOIC8" }, new[] { "R1", "10k", "0603" });
            placed = (SelectModule_EndResult)ProgramFixture.WaitViewCmd(ViewCmd.SelectModule_EndResult, () => dsn.PlaceDSNModule(front.FileName, new PlaceDSNModuleData { dsnDatPath = module }))[0];
            Assert.Equal(new[] { "R3", "U1" }, placed.Part.Select(p => p.Ref).OrderBy(r => r));
            plugin.Close();
        }

        [Fact]
        public void CheckPage_ShowsTheResultsOfTheDesignInFront()
        {
            using (var page = new View.DsnCheckPage())
            {
                page.Show();
                // Single throws unless the page has exactly one top-level TreeView.
                var tree = page.Controls.OfType<System.Windows.Forms.TreeView>().Single();
                var faulty = ProgramFixture.OpenDesign(ProgramFixture.WriteDesign("checked", new[] { "R1", "10k", "0603" }, new[] { "R1", "1k", "0603" }));
                // The check is started by the page's own button, and the tree is polled only after
                // the completion command arrives.
                ProgramFixture.WaitViewCmd(ViewCmd.OneKeyCheckItem_Complete, () => ProgramFixture.Click(page, "一键检查"));
                Assert.True(ProgramFixture.Until(() => tree.Nodes.Count > 0));
                // Opening another design puts it in front. The page shows only the front design's
                // results, so the tree must empty.
                var other = ProgramFixture.OpenDesign(ProgramFixture.WriteDesign("unchecked", new[] { "C1", "1u", "0603" }));
                // Nor does its state line tell of the design checked.
                Assert.True(ProgramFixture.Until(() => tree.Nodes.Count == 0 && page.Controls.OfType<System.Windows.Forms.Label>().Last().Text == string.Empty));
                // Back in front, the faulty design's kept results fill the tree again without a
                // new check.
                faulty.Request("front");
                Assert.True(ProgramFixture.Until(() => tree.Nodes.Count > 0));
                other.Close();
                faulty.Close();
            }
        }

        [Fact]
        public void ToolsPage_NamesTheDesignInFront_AsThePluginReportsIt()
        {
            using (var page = new View.DsnToolsPage())
            {
                page.Show();
                var first = ProgramFixture.OpenDesign(ProgramFixture.WriteDesign("first", new[] { "R1", "10k", "0603" }));
                var second = ProgramFixture.OpenDesign(ProgramFixture.WriteDesign("second", new[] { "C1", "1u", "0603" }));
                Assert.True(Shows(page, second.DesignPath));

                // The page names the design as the plug-in reports it, so the front request is
                // followed by a pages report before the first path is expected.
                first.Request("front");
                first.Request("pages");
                Assert.True(Shows(page, first.DesignPath));
                first.Close();
                second.Close();
            }
        }

        /// <summary>
        /// Polls until a direct child of the form has exactly the given text; nested controls are
        /// not searched. Until's result tells whether that happened in time.
        /// </summary>
        private static bool Shows(System.Windows.Forms.Form page, string text)
        {
            return ProgramFixture.Until(() => page.Controls.Cast<System.Windows.Forms.Control>().Any(c => c.Text == text));
        }

        [Fact]
        public void PluginConnecting_ShowsMainView_PagesAndPackages_AndItsUserId()
        {
            string path = ProgramFixture.WriteDesign("connect", new[] { "R1", "10k", "0603" });
            EdaPlugin.Plugin first = null;
            // Opening the design and closing it again both happen inside the wait, so first is
            // assigned by the time shown[0], the connected client, is compared.
            object[] shown = ProgramFixture.WaitViewCmd(ViewCmd.ShowMainView, () => (first = ProgramFixture.OpenDesign(path)).Close());
            Assert.Equal(first.LocalPort, ((Servers.Client)shown[0]).Port);

            EdaPlugin.Plugin plugin = null;
            // Connecting again reports the active project pages: one open project whose only page
            // is PAGE1.
            var pages = (GetActiveProPages_EndResult)ProgramFixture.WaitViewCmd(ViewCmd.GetActiveProPages_EndResult, () => plugin = ProgramFixture.OpenDesign(path))[0];
            Assert.Equal("PAGE1", pages.Open.Single().Pages.Single());
            // The package list holds one entry, the 0603 package of the design's only part.
            var packages = (DsnPackageInfo)ProgramFixture.WaitViewCmd(ViewCmd.GetDsnAllPackageInfo_EndResult, () => plugin.Request("packages"))[0];
            Assert.Equal("0603", packages.item.Single()["PackageName"]);

            // The self-id reply is asked for after a sign-in. It carries Status 0 and the
            // signed-in user's id as text.
            ProgramFixture.SignIn("13800000011", "gus123", "gus");
            plugin.Request("selfid");
            var reply = plugin.WaitFor("GetSelfId_EndResult");
            Assert.Equal(0, (int)reply["Status"]);
            Assert.Equal(Global.UserData.userid.ToString(), (string)reply["Data"]["UserId"]);
            plugin.Close();
        }
    }
}
