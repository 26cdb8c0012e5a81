// Stand-in for the EDA tool's plug-in, which cannot be had here: a console program that connects
// to the program on 127.0.0.1 (port 9601 unless given), announces the design file given on its
// command line as open, and answers the app's commands from that design. Lines typed on its
// input send the plug-in's own requests: front, close, pages, select, packages, olbpackages,
// olbobject, selfid, marketres <id>, marketmodule, addtobom <ref…>, removefrombom <ref…>,
// quit.
using System;

namespace EdaPlugin
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: EdaPlugin <design file> [port]");
                return;
            }
            var plugin = new Plugin(args[0]);
            plugin.Connect("127.0.0.1", args.Length > 1 ? int.Parse(args[1]) : 9601);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                plugin.Request(line.Trim());
            }
            plugin.Close();
        }
    }
}
