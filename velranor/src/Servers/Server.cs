/*
 * Accepts plug-in TCP connections in a loop and serves each one on its own background thread. Each
 * thread reads newline-delimited JSON messages and routes every one by its Command value to the
 * handler manager. Start blocks the calling thread until accepting throws a socket or disposal
 * error. For each connection, the main view is shown and then the connected callback runs, both
 * before any message is read. When the stream ends or fails with an IOException, the client is
 * closed and the controllers of its port are torn down.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using velranor.Controller;
using velranor.Manager;

namespace velranor.Servers
{
    /// <summary>
    /// The local server the EDA plug-ins connect to. Each message names its command in "Command"
    /// and goes to the handler registered for it; when a plug-in goes away, every controller's
    /// DestroyCtr runs for its port.
    /// </summary>
    public class Server : Singleton<Server>
    {
        private TcpListener listener;

        /// <summary>
        /// Listens on ip:port; connected is told of each plug-in that connects, after the main view.
        /// </summary>
        public void Start(string ip, int port, Action<Client> connected)
        {
            // IPAddress.Parse throws on a malformed ip string, before anything listens.
            listener = new TcpListener(IPAddress.Parse(ip), port);
            listener.Start();
            APPDebug.Log("Server listening on " + ip + ":" + port);
            while (true)
            {
                TcpClient tcp;
                try
                {
                    // Blocks until a plug-in connects. A SocketException or
                    // ObjectDisposedException, such as when the listener is stopped, ends Start by
                    // returning; any other exception propagates to the caller.
                    tcp = listener.AcceptTcpClient();
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
                {
                    return;
                }
                var client = new Client(tcp);
                APPDebug.Log("Plug-in connected on port " + client.Port);
                // One thread per connection keeps a slow plug-in from holding up the accept loop,
                // and IsBackground lets the process exit without waiting for these threads.
                new Thread(() => Serve(client, connected)) { IsBackground = true }.Start();
            }
        }

        private void Serve(Client client, Action<Client> connected)
        {
            Global.GetCtr<DSNCtr>().ShowMainView(client);
            connected?.Invoke(client);
            try
            {
                using (StreamReader reader = client.Reader())
                {
                    string line;
                    // ReadLine returns null once the plug-in closes its side, which ends the loop
                    // normally.
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Trim().Length == 0)
                        {
                            continue;
                        }
                        APPDebug.Log("From plug-in " + client.Port + ": " + line);
                        string command;
                        try
                        {
                            // A line that is not JSON, or whose root is not an object, throws here
                            // and is logged and skipped. A message without Command gives a null
                            // command that is still passed on.
                            command = (string)JObject.Parse(line)["Command"];
                        }
                        catch (Exception ex)
                        {
                            APPDebug.Log("Not a message: " + ex.Message);
                            continue;
                        }
                        // The whole raw line goes to the handler, so each handler parses its own
                        // fields.
                        IHandlerMgr.getInstance().SendClientHandler(command, line, client);
                    }
                }
            }
            catch (IOException ex)
            {
                APPDebug.Log("Plug-in " + client.Port + ": " + ex.Message);
            }
            // Reached after a normal end of stream or after a logged IOException.
            client.Close();
            APPDebug.Log("Plug-in on port " + client.Port + " gone");
            Global.DestroyCtr(client.Port);
        }
    }
}
