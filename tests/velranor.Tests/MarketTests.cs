/*
 * Publishes design resources to the market as one user and checks what other users and a simulated
 * plug-in get back. Publish uploads a module file with the market's token, registers it with a
 * price, and waits for the uploaded-list reload that the publish raises. AskFromPlugin has the
 * plug-in request a resource's file and returns the reply it receives. Whether the plug-in gets a
 * file depends on the user signed in. The uploader and users granted the resource on the cloud get
 * its path; the other users in these tests get an empty one.
 */
using EDA_Frame.Oss;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using velranor.Controller;
using velranor.Model;
using Xunit;

namespace velranor.Tests
{
    [Collection("Program")]
    public class MarketTests
    {
        private MarketCtl Market => Global.GetCtr<MarketCtl>();

        /// <summary>
        /// Runs send and reads the first argument of the given view command as a resource list.
        /// </summary>
        private List<ResourceFileInfo> Listed(ViewCmd cmd, System.Action send)
        {
            return (List<ResourceFileInfo>)ProgramFixture.WaitViewCmd(cmd, send)[0];
        }

        private Newtonsoft.Json.Linq.JObject AskFromPlugin(EdaPlugin.Plugin plugin, long resid)
        {
            // Messages already received are counted first, so only replies to this request are
            // searched.
            int before = plugin.Received.Count;
            plugin.Request("marketres " + resid);
            // Waits up to ten seconds for a reply, then returns the last one in case more than one
            // arrived.
            Assert.True(SpinWait.SpinUntil(() => plugin.Received.Skip(before).Any(m => (string)m["Command"] == "GetMarketResPath_EndResult"), 10000));
            return plugin.Received.Skip(before).Last(m => (string)m["Command"] == "GetMarketResPath_EndResult");
        }

        /// <summary>
        /// A resource published by the user signed in, its file uploaded with the market's token
        /// (listed with the key it was packed with, unless another is given); the publish reloads
        /// the uploaded list.
        /// </summary>
        private long Publish(string name, string text, string listedKey = null)
        {
            // The module text is written to a temp .dat file named after the resource.
            string module = ProgramFixture.TempFile(name + ".dat");
            File.WriteAllText(module, text);
            var token = (HttpFileCheckAndGetTokenResult)ProgramFixture.WaitViewCmd(ViewCmd.GetTempToken14001_Result, () => Market.GetTempToken14001())[0];
            OssUploadFileInfo file = View.BaseDialog.UploadWithToken(token, module, "k3y");
            // A sell price of 10 with a minimum of 5 passes the price check that the too-cheap
            // resource in the first test fails.
            var resource = new UploadMarketResourceInfo { resname = name, sellprice = 10, minsellprice = 5, isdsn = 1, filelist = { new UploadMarketFile { filename = "module.dat", fileurl = file.pcburl, filekey = listedKey ?? file.filekey, filetype = 2 } } };
            long resid = 0;
            // The two waits nest. The inner one takes the new resid from the upload result, and
            // the outer one holds until the uploaded list has been reloaded.
            ProgramFixture.WaitViewCmd(ViewCmd.GetUploadResource14005_Result,
                () => resid = ((HttpUploadResourceResult)ProgramFixture.WaitViewCmd(ViewCmd.UploadResource14002_Result, () => Market.UploadResource14002(resource))[0]).resid);
            return resid;
        }

        [Fact]
        public void Resource_PublishedWithItsPrice_TheUploaderGetsItsFile_OthersAreRefusedUnlessGranted()
        {
            ProgramFixture.Cloud.AddUser("13800000061", "zoe123", "zoe");
            ProgramFixture.Cloud.AddUser("13800000062", "abe123", "abe");
            ProgramFixture.SignIn("13800000061", "zoe123", "zoe");
            Assert.NotEmpty(((serverParam)ProgramFixture.WaitViewCmd(ViewCmd.GetServerParam10002_Result, () => Market.GetServerParam10002("maxuploadsize"))[0]).Info);

            // A sell price of 10 below the minimum of 20 is refused with message 14002001.
            var tooCheap = new UploadMarketResourceInfo { resname = "电源模块", sellprice = 10, minsellprice = 20, isdsn = 1 };
            Assert.Contains(Global.MsgLang["14002001"], ProgramFixture.WaitMessage(() => Market.UploadResource14002(tooCheap)));
            // Just published, its file is the plug-in's.
            long resid = Publish("电源模块", "power module data");
            var plugin = ProgramFixture.OpenDesign(ProgramFixture.WriteDesign("market", new[] { "R1", "10k", "0603" }));
            // The reply has Status 0 and a DatPath whose file holds the module text published
            // above.
            var reply = AskFromPlugin(plugin, resid);
            Assert.Equal(0, (int)reply["Status"]);
            Assert.Equal("power module data", File.ReadAllText((string)reply["Data"]["DatPath"]));
            // A file that does not unpack with the key it is listed with is no file.
            Assert.Equal("", (string)AskFromPlugin(plugin, Publish("坏模块", "broken", "wrongkey"))["Data"]["DatPath"]);

            ProgramFixture.SignIn("13800000062", "abe123", "abe");
            // For the second user the listed resource carries userauthority 1, and the bought list
            // is empty.
            Assert.Equal(1, Listed(ViewCmd.GetMarketResouce14004_Result, () => Market.GetMarketResouce14004()).Single(r => r.resid == resid).userauthority);
            Assert.Empty(Listed(ViewCmd.GetBuyedResource14003_Result, () => Market.GetBuyedResource14003()));
            var price = (HttpPriceOrder)ProgramFixture.WaitViewCmd(ViewCmd.GetPriceFromID14007_Result, () => Market.GetPriceFromID14007(resid))[0];
            // Paying from the balance is refused: the command's second argument is the cloud's
            // no-balance code.
            Assert.Equal(CloudService.CloudServer.CodeNoBalance, ProgramFixture.WaitViewCmd(ViewCmd.BalanceToPay14008_Result, () => Market.BalanceToPay14008(resid, 1, price.ordernumber))[1]);
            Assert.Equal("", (string)AskFromPlugin(plugin, resid)["Data"]["DatPath"]);
            int before = plugin.Received.Count;
            // Fetching the file without a grant still answers the plug-in, with Status 3.
            Market.GetResourceFileFromID14006(resid);
            Assert.True(SpinWait.SpinUntil(() => plugin.Received.Skip(before).Any(m => (string)m["Command"] == "GetMarketResPath_EndResult" && (int)m["Status"] == 3), 10000));

            // Once granted on the cloud, the resource is the only bought one, with userauthority
            // 2, and the plug-in's request now gets Status 0.
            ProgramFixture.Cloud.Grant("13800000062", resid);
            Assert.Equal(2, Listed(ViewCmd.GetBuyedResource14003_Result, () => Market.GetBuyedResource14003()).Single().userauthority);
            Assert.Equal(0, (int)AskFromPlugin(plugin, resid)["Status"]);
            Assert.NotEmpty(((jumpWebPage)ProgramFixture.WaitViewCmd(ViewCmd.GetJumpWebPage14009_Result, () => Market.GetJumpWebPage14009("home"))[0]).url);
            plugin.Close();
        }

        [Fact]
        public void Market_SearchedPageByPage_KnownAfterSignIn_AFetchAnswersThePluginWithItsResource()
        {
            ProgramFixture.Cloud.AddUser("13800000063", "ada123", "ada");
            ProgramFixture.Cloud.AddUser("13800000064", "ben123", "ben");
            ProgramFixture.SignIn("13800000063", "ada123", "ada");
            // Two resources share the keyword searched below and one does not.
            long first = Publish("滤波模块一", "filter one");
            long second = Publish("滤波模块二", "filter two");
            long motor = Publish("电机驱动", "motor");

            // One resource a page: the keyword holds on every page.
            Assert.Equal(new[] { first, second }, Listed(ViewCmd.GetMarketResouce14004_Result, () => Market.GetMarketResouce14004(1, 1, "滤波")).Select(r => r.resid).OrderBy(r => r));
            // The uploaded list filtered the same way returns the same two, never the motor
            // resource.
            Assert.Equal(new[] { first, second }, Listed(ViewCmd.GetUploadResource14005_Result, () => Market.GetUploadResource14005(1, 1, "滤波")).Select(r => r.resid).OrderBy(r => r));

            // Signed in again, the plug-in gets what the user uploaded without the page listing it.
            Listed(ViewCmd.GetUploadResource14005_Result, () => ProgramFixture.SignIn("13800000063", "ada123", "ada"));
            var plugin = ProgramFixture.OpenDesign(ProgramFixture.WriteDesign("filters", new[] { "R1", "10k", "0603" }));
            Assert.Equal("filter one", File.ReadAllText((string)AskFromPlugin(plugin, first)["Data"]["DatPath"]));

            // Asked for one resource it does not have, the plug-in is answered by the fetch of another.
            ProgramFixture.SignIn("13800000064", "ben123", "ben");
            // For the second user the first resource has no grant, so the plug-in gets an empty
            // path.
            Assert.Equal("", (string)AskFromPlugin(plugin, first)["Data"]["DatPath"]);
            ProgramFixture.Cloud.Grant("13800000064", second);
            int before = plugin.Received.Count;
            // Only the second resource is granted before this fetch. The plug-in's reply names it
            // by ResId and carries its text.
            Market.GetResourceFileFromID14006(second);
            Assert.True(SpinWait.SpinUntil(() => plugin.Received.Skip(before).Any(m => (string)m["Command"] == "GetMarketResPath_EndResult"), 10000));
            var fetched = plugin.Received.Skip(before).Last(m => (string)m["Command"] == "GetMarketResPath_EndResult");
            Assert.Equal(second.ToString(), (string)fetched["Data"]["ResId"]);
            Assert.Equal("filter two", File.ReadAllText((string)fetched["Data"]["DatPath"]));
            // With all three granted, the bought list still returns only the two that match the
            // keyword.
            ProgramFixture.Cloud.Grant("13800000064", first);
            ProgramFixture.Cloud.Grant("13800000064", motor);
            Assert.Equal(new[] { first, second }, Listed(ViewCmd.GetBuyedResource14003_Result, () => Market.GetBuyedResource14003(1, 1, "滤波")).Select(r => r.resid).OrderBy(r => r));
            plugin.Close();
        }
    }
}
