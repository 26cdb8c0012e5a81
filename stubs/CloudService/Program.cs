// Stand-in for the product's cloud services, which cannot be had here: a console program that
// serves, on 127.0.0.1 and the port given on its command line, what the program's clients speak.
// State lives in memory for the run. Codes it sends by SMS are written to this console; a WeChat
// scan is a call to /debug/wxscan. Billing answers unpaid.
using System;
using System.Threading;

namespace CloudService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 9700;
            var server = new CloudServer(port);
            server.Start();
            Console.WriteLine("Cloud stand-in listening on " + server.BaseAddress);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
