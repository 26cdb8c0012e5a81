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

        private List<ResourceFileInfo> Listed(ViewCmd cmd, System.Action send)
        {
            return (List<ResourceFileInfo>)ProgramFixture.WaitViewCmd(cmd, send)[0];
        }

        private Newtonsoft.Json.Linq.JObject AskFromPlugin(EdaPlugin.Plugin plugin, long resid)
        {
            int before = plugin.Received.Count;
            plugin.Request("marketres " + resid);
            Assert.True(SpinWait.SpinUntil(() => plugin.Received.Skip(before).Any(m => (string)m["Command"] == "GetMarketResPath_EndResult"), 10000));
            return plugin.Received.Skip(before).Last(m => (string)m["Command"] == "GetMarketResPath_EndResult");
        }

        [Fact]
        public void Resource_PublishedWithItsPrice_TheUploaderGetsItsFile_OthersAreRefusedUnlessGranted()
        {
            ProgramFixture.Cloud.AddUser("13800000061", "zoe123", "zoe");
            ProgramFixture.Cloud.AddUser("13800000062", "abe123", "abe");
            ProgramFixture.SignIn("13800000061", "zoe123", "zoe");
            Assert.Equal("20MB", ((serverParam)ProgramFixture.WaitViewCmd(ViewCmd.GetServerParam10002_Result, () => Market.GetServerParam10002("maxuploadsize"))[0]).Info);

            string module = Path.Combine(Path.GetTempPath(), "velranor-tests", "power.dat");
            File.WriteAllText(module, "power module data");
            var token = (HttpFileCheckAndGetTokenResult)ProgramFixture.WaitViewCmd(ViewCmd.GetTempToken14001_Result, () => Market.GetTempToken14001())[0];
            OssUploadFileInfo file = new AliyunOSSHelper().UploadResWithTokten(token.secretToken.endpoint, token.secretToken.accessKeyId, token.secretToken.accessKeySecret, token.secretToken.securityToken,
                module, token.fileUploadParam.ossFilename + "power.dat", token.fileUploadParam.bucketName, token.fileUploadParam.demoPic, "k3y", string.Empty);
            var resource = new UploadMarketResourceInfo { resname = "电源模块", sellprice = 10, minsellprice = 20, isdsn = 1, filelist = { new UploadMarketFile { filename = "power.dat", fileurl = file.pcburl, filekey = file.filekey, filetype = 2 } } };
            Market.UploadResource14002(resource);
            resource.minsellprice = 5;
            long resid = ((HttpUploadResourceResult)ProgramFixture.WaitViewCmd(ViewCmd.UploadResource14002_Result, () => Market.UploadResource14002(resource))[0]).resid;
            Assert.Equal(2, Listed(ViewCmd.GetUploadResource14005_Result, () => Market.GetUploadResource14005()).Single().userauthority);

            var plugin = ProgramFixture.OpenDesign(ProgramFixture.WriteDesign("market", new[] { "R1", "10k", "0603" }));
            var reply = AskFromPlugin(plugin, resid);
            Assert.Equal(0, (int)reply["Status"]);
            Assert.Equal("power module data", File.ReadAllText((string)reply["Data"]["DatPath"]));

            ProgramFixture.SignIn("13800000062", "abe123", "abe");
            Assert.Equal(1, Listed(ViewCmd.GetMarketResouce14004_Result, () => Market.GetMarketResouce14004()).Single(r => r.resid == resid).userauthority);
            Assert.Empty(Listed(ViewCmd.GetBuyedResource14003_Result, () => Market.GetBuyedResource14003()));
            var price = (HttpPriceOrder)ProgramFixture.WaitViewCmd(ViewCmd.GetPriceFromID14007_Result, () => Market.GetPriceFromID14007(resid))[0];
            Assert.Equal(0, price.balance);
            Assert.Equal(CloudService.CloudServer.CodeNoBalance, ProgramFixture.WaitViewCmd(ViewCmd.BalanceToPay14008_Result, () => Market.BalanceToPay14008(resid, 1, price.ordernumber))[1]);
            Assert.Equal("", (string)AskFromPlugin(plugin, resid)["Data"]["DatPath"]);
            int before = plugin.Received.Count;
            Market.GetResourceFileFromID14006(resid);
            Assert.True(SpinWait.SpinUntil(() => plugin.Received.Skip(before).Any(m => (string)m["Command"] == "GetMarketResPath_EndResult" && (int)m["Status"] == 3), 10000));

            ProgramFixture.Cloud.Grant("13800000062", resid);
            Assert.Equal(2, Listed(ViewCmd.GetBuyedResource14003_Result, () => Market.GetBuyedResource14003()).Single().userauthority);
            Assert.Equal(0, (int)AskFromPlugin(plugin, resid)["Status"]);
            Assert.Contains("shop", ((jumpWebPage)ProgramFixture.WaitViewCmd(ViewCmd.GetJumpWebPage14009_Result, () => Market.GetJumpWebPage14009("home"))[0]).url);
            plugin.Close();
        }
    }
}
