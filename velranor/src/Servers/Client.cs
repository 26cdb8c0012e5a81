using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace velranor.Servers
{
    /// <summary>
    /// One EDA plug-in's connection. Its port (the plug-in's own TCP port) is its identity; the
    /// wire form is UTF-8 JSON, one message per line.
    /// </summary>
    public class Client
    {
        public int Port;

        private TcpClient tcp;
        private StreamWriter writer;
        private readonly object sendLock = new object();

        public Client()
        {
        }

        internal Client(TcpClient tcp)
        {
            this.tcp = tcp;
            Port = ((System.Net.IPEndPoint)tcp.Client.RemoteEndPoint).Port;
            writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
        }

        internal StreamReader Reader()
        {
            return new StreamReader(tcp.GetStream(), new UTF8Encoding(false));
        }

        /// <summary>
        /// Sends one message; a connection that has gone drops it.
        /// </summary>
        public void Send(object message)
        {
            if (writer == null)
            {
                return;
            }
            string line = JsonConvert.SerializeObject(message, Formatting.None);
            try
            {
                lock (sendLock)
                {
                    writer.WriteLine(line);
                }
                APPDebug.Log("To plug-in " + Port + ": " + line);
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
                APPDebug.Log("Plug-in " + Port + " gone: " + ex.Message);
            }
        }

        internal void Close()
        {
            tcp.Close();
        }
    }
}
