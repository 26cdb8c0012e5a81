using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace velranor.Tests
{
    [Collection("Program")]
    public class DispatchTests
    {
        [Fact]
        public void PluginMessage_ReachesItsHandler_AndDisconnectDestroysItsState()
        {
            using (var tcp = Connect(ProgramFixture.ServerPort))
            {
                var writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
                writer.WriteLine("{\"Command\":\"FileStatus\",\"Data\":{\"Status\":\"Open\",\"FileName\":\"C:\\\\d\\\\amp.dsn\",\"Guid\":\"g1\"}}");
                int port = ((System.Net.IPEndPoint)tcp.Client.LocalEndPoint).Port;
                Assert.True(SpinWait.SpinUntil(() => Global.CurClient != null && Global.CurClient.Port == port, 5000));
                Assert.Equal("g1", Global.CurClient.Guid);
            }

            Assert.True(SpinWait.SpinUntil(() => Global.CurClient == null || Global.CurClient.Guid != "g1", 5000));
        }

        private static TcpClient Connect(int port)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    return new TcpClient("127.0.0.1", port);
                }
                catch (SocketException) when (i < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
