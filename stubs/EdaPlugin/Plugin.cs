using DranoTro.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace EdaPlugin
{
    /// <summary>
    /// The plug-in of one EDA tool window with one design open: UTF-8 JSON, one message per line,
    /// each naming its Command. Changes the app asks for are made to the design and saved.
    /// </summary>
    public class Plugin
    {
        public readonly string DesignPath;
        public SchProject Design { get; private set; }
        public int LocalPort { get; private set; }

        /// <summary>
        /// Every message the app sent, in order.
        /// </summary>
        public readonly List<JObject> Received = new List<JObject>();

        public bool Stick { get; private set; }
        public int PortType { get; private set; }
        public int OffpageType { get; private set; }
        /// <summary>
        /// The references shown in the BOM view mode, and the one a jump selected.
        /// </summary>
        public List<string> Highlighted { get; private set; } = new List<string>();
        public string Selected { get; private set; }

        private TcpClient tcp;
        private StreamWriter writer;
        private readonly object sendLock = new object();

        /// <summary>
        /// The check running, item by item, until it ends or is cancelled.
        /// </summary>
        private CancellationTokenSource checkRun;

        /// <summary>
        /// How long the tool takes over one check item.
        /// </summary>
        public static int CheckItemMs = 200;

        public Plugin(string designPath)
        {
            DesignPath = Path.GetFullPath(designPath);
            Design = Load(DesignPath);
        }

        public static SchProject Load(string path)
        {
            return JsonConvert.DeserializeObject<SchProject>(File.ReadAllText(path), new JsonPartDataConverter());
        }

        private void Save()
        {
            File.WriteAllText(DesignPath, JsonConvert.SerializeObject(Design, Formatting.Indented));
        }

        /// <summary>
        /// The placed parts, with their pages.
        /// </summary>
        public List<KeyValuePair<SchPageData, SchPartData>> Parts()
        {
            return Design.Pages.SelectMany(p => p.Parts.OfType<SchPartData>().Select(part => new KeyValuePair<SchPageData, SchPartData>(p, part))).ToList();
        }

        /// <summary>
        /// The design's identity: the MD5 of its file name.
        /// </summary>
        public string Guid
        {
            get
            {
                using (MD5 md5 = MD5.Create())
                {
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(Path.GetFileName(DesignPath)))).Replace("-", string.Empty).ToLowerInvariant();
                }
            }
        }

        public void Connect(string host, int port)
        {
            tcp = new TcpClient(host, port);
            LocalPort = ((IPEndPoint)tcp.Client.LocalEndPoint).Port;
            writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
            new Thread(Read) { IsBackground = true }.Start();
            Request("front");
            Request("pages");
        }

        public void Close()
        {
            Request("close");
            tcp.Close();
        }

        public void Send(string command, object data, int status = 0, string msg = "")
        {
            string line = JsonConvert.SerializeObject(new { Command = command, Data = data, Status = status, Msg = msg });
            lock (sendLock)
            {
                writer.WriteLine(line);
            }
            Console.WriteLine("> " + line);
        }

        private void Read()
        {
            try
            {
                var reader = new StreamReader(tcp.GetStream(), new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    Console.WriteLine("< " + line);
                    JObject message = JObject.Parse(line);
                    lock (Received)
                    {
                        Received.Add(message);
                    }
                    Answer((string)message["Command"], message["Data"] as JObject ?? new JObject());
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
            }
            Console.WriteLine("Disconnected");
        }

        /// <summary>
        /// The last message of that command the app sent, waiting for it up to the timeout.
        /// </summary>
        public JObject WaitFor(string command, int timeoutMs = 10000)
        {
            JObject found = null;
            SpinWait.SpinUntil(() =>
            {
                lock (Received)
                {
                    found = Received.LastOrDefault(m => (string)m["Command"] == command);
                }
                return found != null;
            }, timeoutMs);
            return found;
        }

        /// <summary>
        /// The plug-in's own requests, by name.
        /// </summary>
        public void Request(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 2);
            switch (words[0])
            {
                case "front":
                case "close":
                    if (words[0] == "close")
                    {
                        checkRun?.Cancel();
                    }
                    Send("FileStatus", new { Status = words[0] == "close" ? "Close" : "Open", FileName = DesignPath, Guid, Pid = System.Diagnostics.Process.GetCurrentProcess().Id.ToString(), PinCount = Parts().Sum(p => PinCount(p.Value)).ToString() });
                    break;
                case "pages":
                    Send("GetActiveProPages_EndResult", new { Open = new[] { new { ProjectPath = DesignPath, Pages = Design.Pages.Select(p => p.PageName).ToList() } } });
                    break;
                case "select":
                    Send("SelectModule_EndResult", Selection(Parts().Select(p => p.Value).ToList(), DesignPath));
                    break;
                case "packages":
                case "olbpackages":
                case "olbobject":
                    Send(words[0] == "packages" ? "GetDsnAllPackageInfo_EndResult" : words[0] == "olbpackages" ? "GetOlbAllPackageInfo_EndResult" : "GetOlbObjectPackageInfo_EndResult", Packages());
                    break;
                case "marketmodule":
                    {
                        // The design's board beside it, and which placings its data allows.
                        string board = Path.ChangeExtension(DesignPath, ".brd");
                        string text = File.Exists(board) ? File.ReadAllText(board) : null;
                        Send("GetMarketModuleData_EndResult", new { pcbBmpPath = string.Empty, pcbDatPath = text == null ? string.Empty : board, layoutEn = text == null ? string.Empty : string.Join(",", new[] { "g2ds", "g2ss" }.Where(text.Contains)) },
                            text == null ? 1 : 0, text == null ? "设计没有PCB模块" : string.Empty);
                        break;
                    }
                case "selfid":
                    Send("GetSelfId", new { });
                    break;
                case "addtobom":
                case "removefrombom":
                    {
                        string[] refs = words.Length > 1 ? words[1].Split(' ') : new string[0];
                        Send(words[0] == "addtobom" ? "AddToBomResult" : "RemoveFromBomResult", Parts().Where(p => refs.Contains(p.Value.Propertys.Reference)).Select(p => BomItem(p.Value)).ToList());
                        break;
                    }
                case "marketres":
                    Send("GetMarketResPath", new { ResId = words.Length > 1 ? words[1] : string.Empty, DatPath = string.Empty });
                    break;
                default:
                    Console.WriteLine("unknown request " + line);
                    break;
            }
        }

        private object Packages()
        {
            var packages = Design.Libs.Select(l => new Dictionary<string, string> { { "PackageName", l.PackageName ?? string.Empty }, { "PCB_Footprint", l.PCB_Footprint ?? string.Empty } })
                .Concat(Parts().Select(p => new Dictionary<string, string> { { "PackageName", p.Value.Propertys.PackageName ?? string.Empty }, { "PCB_Footprint", p.Value.Propertys.PCB_Footprint ?? string.Empty } }))
                .GroupBy(d => d["PackageName"]).Select(g => g.First()).ToList();
            return new { selectFlag = 0, index = packages.Count > 0 ? 0 : -1, item = packages, pdfList = new string[0] };
        }

        private object Selection(List<SchPartData> parts, string datPath)
        {
            return new
            {
                dsnBmpPath = string.Empty,
                dsnDatPath = datPath,
                Part = parts.Select(p => new { Id = p.Propertys.ID, Ref = p.Propertys.Reference, Package = p.Propertys.PackageName }).ToList(),
                Wire = new string[0],
                Keys = parts.Select(p => p.Propertys.Reference).ToList(),
                sumPins = parts.Sum(p => PinCount(p)).ToString(),
                selfPins = string.Empty,
                copyPrice = string.Empty
            };
        }

        private void Answer(string command, JObject data)
        {
            switch (command)
            {
                case "DsnCheck":
                    {
                        List<string> items = data.Properties().Where(p => p.Name != "ProjectPath").Select(p => p.Name).ToList();
                        checkRun?.Cancel();
                        var run = checkRun = new CancellationTokenSource();
                        new Thread(() => CheckItems(items, run.Token)) { IsBackground = true }.Start();
                        break;
                    }
                case "AutoDealwithDsn":
                    foreach (JProperty item in data.Properties().Where(p => p.Name != "ProjectPath" && (string)p.Value == "1"))
                    {
                        if (item.Name != CheckDuplicateRef)
                        {
                            Send("AutoDealwithDsn_EndResult", new { ClientPort = 0, id = item.Name }, 1, "此项不能自动处理");
                            continue;
                        }
                        Renumber(Parts().Where(p => Parts().Count(q => q.Value.Propertys.Reference == p.Value.Propertys.Reference) > 1).ToList());
                        Save();
                        Send("AutoDealwithDsn_EndResult", new { ClientPort = 0, id = item.Name });
                    }
                    break;
                case "JumpToDsn":
                    Selected = (string)data["Id"];
                    Send("JumpToDsn_EndResult", data);
                    break;
                case "DsnCancel":
                    if (checkRun != null && !checkRun.IsCancellationRequested)
                    {
                        checkRun.Cancel();
                        Send("DsnCancel_EndResult", new { ClientPort = 0, id = (string)data["id"] });
                    }
                    break;
                case "GenerateBOM":
                    partNumberKey = (string)data["PartNumberKey"] ?? string.Empty;
                    partNameKey = (string)data["PartNameKey"] ?? string.Empty;
                    Send("GenerateBOM_EndResult", Bom());
                    Send("GetPartPropertyList_EndResult", new
                    {
                        PartNameProperty = Parts().SelectMany(p => p.Value.UserPropertys.Keys).Distinct().ToList(),
                        PartNumberProperty = Parts().SelectMany(p => p.Value.UserPropertys.Keys).Distinct().ToList()
                    });
                    break;
                case "EnterBomViewMode":
                    var references = data["Stick"]?.ToObject<List<string>>() ?? new List<string>();
                    Highlighted = Parts().Select(p => p.Value.Propertys.Reference).Where(references.Contains).ToList();
                    break;
                case "ExitBomViewMode":
                    Highlighted = new List<string>();
                    break;
                case "PlaceDSNModule":
                    {
                        string path = (string)data["dsnDatPath"];
                        List<SchPartData> parts;
                        try
                        {
                            SchProject module = Load(path) ?? throw new InvalidDataException(path);
                            parts = module.Pages.SelectMany(p => p.Parts.OfType<SchPartData>()).ToList();
                            // The module's symbols come with its parts.
                            Design.Libs.AddRange(module.Libs.Where(l => !Design.Libs.Any(d => d.PackageName == l.PackageName)));
                        }
                        catch (Exception ex)
                        {
                            Send("SelectModule_EndResult", Selection(new List<SchPartData>(), path), 1, "不是设计文件: " + ex.Message);
                            break;
                        }
                        List<SchPartData> placed = Place(parts);
                        Send("SelectModule_EndResult", Selection(placed, path));
                        break;
                    }
                case "PlaceDsnLibPartModule":
                    {
                        var part = new SchPartData { PartType = "Part", StartPoint = new float[] { 0, 0 } };
                        part.Propertys.Reference = (string)data["prefix"] + "?";
                        part.Propertys.Value = (string)data["value"];
                        part.Propertys.PackageName = (string)data["packageName"];
                        part.Propertys.Part_Number = (string)data["PartNumber"];
                        part.UserPropertys["Part Number"] = (string)data["PartNumber"];
                        part.UserPropertys["Part Name"] = (string)data["PartName"];
                        Send("SelectModule_EndResult", Selection(Place(new List<SchPartData> { part }), (string)data["dsnDatPath"]));
                        break;
                    }
                case "SwitchStickOrNotStick":
                    Stick = !Stick;
                    Send("SwitchStickOrNotStick_EndResult", new { ErrInfo = string.Empty });
                    break;
                case "SetPlacePortType":
                case "SetPlaceOffpageType":
                    {
                        int type = (int)data["Type"];
                        bool valid = type == 0 || type == 1;
                        if (valid && command == "SetPlacePortType")
                        {
                            PortType = type;
                        }
                        else if (valid)
                        {
                            OffpageType = type;
                        }
                        Send(command + "_EndResult", new { ErrInfo = valid ? string.Empty : "类型只能是 0 或 1" });
                        break;
                    }
                case "AdjustRefAndValue":
                    foreach (var p in Parts())
                    {
                        p.Value.Propertys.ReferenceVisable = true;
                        p.Value.Propertys.ValueVisable = true;
                    }
                    Save();
                    Send("AdjustRefAndValue_EndResult", new { });
                    break;
                case "RenameRef":
                    {
                        var parts = Parts();
                        Renumber((int)data["Type"] == 1
                            ? parts.OrderBy(p => Design.Pages.IndexOf(p.Key)).ThenBy(p => X(p.Value)).ThenBy(p => Y(p.Value)).ToList()
                            : parts.OrderBy(p => Design.Pages.IndexOf(p.Key)).ThenBy(p => Y(p.Value)).ThenBy(p => X(p.Value)).ToList());
                        Save();
                        Send("RenameRef_EndResult", new { });
                        break;
                    }
            }
        }

        /// <summary>
        /// Checks the items one after another, sending each item's results, until the check ends
        /// or is cancelled.
        /// </summary>
        private void CheckItems(List<string> items, CancellationToken cancelled)
        {
            foreach (string id in items)
            {
                if (cancelled.WaitHandle.WaitOne(CheckItemMs))
                {
                    return;
                }
                foreach (object result in Check(id))
                {
                    Send("DsnCheck_Result", result);
                }
            }
            Send("DsnCheck_EndResult", new { });
        }

        /// <summary>
        /// The pins of the part's symbol in the design's libraries.
        /// </summary>
        private int PinCount(SchPartData part)
        {
            return Design.Libs.Where(l => l.PackageName == part.Propertys.PackageName).SelectMany(l => l.Datas).Count(d => d is SchLibPinGraph);
        }

        private static float X(SchPartData part)
        {
            return part.StartPoint == null ? 0 : part.StartPoint[0];
        }

        private static float Y(SchPartData part)
        {
            return part.StartPoint == null ? 0 : part.StartPoint[1];
        }

        private static string Prefix(string reference)
        {
            return Regex.Match(reference ?? string.Empty, @"^[A-Za-z_]*").Value;
        }

        /// <summary>
        /// Gives the parts, in order, the lowest free numbers of their prefixes.
        /// </summary>
        private void Renumber(List<KeyValuePair<SchPageData, SchPartData>> parts)
        {
            List<string> prefixes = parts.Select(p => Prefix(p.Value.Propertys.Reference)).ToList();
            foreach (var part in parts)
            {
                part.Value.Propertys.Reference = "?";
            }
            for (int i = 0; i < parts.Count; i++)
            {
                parts[i].Value.Propertys.Reference = FreeReference(prefixes[i]);
            }
        }

        private string FreeReference(string prefix)
        {
            var used = new HashSet<string>(Parts().Select(p => p.Value.Propertys.Reference));
            int n = 1;
            while (used.Contains(prefix + n))
            {
                n++;
            }
            return prefix + n;
        }

        /// <summary>
        /// Adds parts to the first page, each under a free reference of its prefix.
        /// </summary>
        private List<SchPartData> Place(List<SchPartData> parts)
        {
            if (Design.Pages.Count == 0)
            {
                Design.Pages.Add(new SchPageData { PageName = "PAGE1" });
            }
            foreach (SchPartData part in parts)
            {
                part.Propertys.Reference = FreeReference(Prefix(part.Propertys.Reference));
                Design.Pages[0].Parts.Add(part);
            }
            Save();
            return parts;
        }

        /// <summary>
        /// The check items by their ids in the app's Config\DsnCheckItemList.txt.
        /// </summary>
        public const string CheckDuplicateRef = "1";
        public const string CheckEmptyValue = "2";
        public const string CheckNoFootprint = "3";

        /// <summary>
        /// The design check of one item: a result for each place where the design breaks it.
        /// </summary>
        private IEnumerable<object> Check(string id)
        {
            foreach (var p in Parts())
            {
                SchPartLibData props = p.Value.Propertys;
                string actual = null;
                string required = null;
                switch (id)
                {
                    case CheckDuplicateRef:
                        if (Parts().Count(q => q.Value.Propertys.Reference == props.Reference) > 1)
                        {
                            actual = props.Reference;
                            required = "唯一位号";
                        }
                        break;
                    case CheckEmptyValue:
                        if (string.IsNullOrEmpty(props.Value))
                        {
                            actual = string.Empty;
                            required = "器件值";
                        }
                        break;
                    case CheckNoFootprint:
                        if (string.IsNullOrEmpty(props.PCB_Footprint))
                        {
                            actual = string.Empty;
                            required = "PCB封装";
                        }
                        break;
                }
                if (required != null)
                {
                    yield return new
                    {
                        ClientPort = 0,
                        id,
                        RequiredValue = required,
                        ActualValue = actual,
                        Comment = props.Reference,
                        PagePos = X(p.Value) + "," + Y(p.Value),
                        PageName = p.Key.PageName,
                        ViewBox = (X(p.Value) - 50) + " " + (Y(p.Value) - 50) + " 100 100",
                        Sch = Design.ProjectName
                    };
                }
            }
        }

        /// <summary>
        /// The part fields the app last named for part numbers and names.
        /// </summary>
        private string partNumberKey = "Part Number";
        private string partNameKey = "Part Name";

        /// <summary>
        /// The parts as BOM rows: those with a part number (Stick), those whose part number field is
        /// empty (NotStick), and those without the field (NotPartNumber).
        /// </summary>
        private object Bom()
        {
            var stick = new List<object>();
            var notStick = new List<object>();
            var notPartNumber = new List<object>();
            foreach (var p in Parts())
            {
                p.Value.UserPropertys.TryGetValue(partNumberKey, out string number);
                (number == null ? notPartNumber : number.Length == 0 ? notStick : stick).Add(BomItem(p.Value));
            }
            return new { Stick = stick, NotStick = notStick, NotPartNumber = notPartNumber };
        }

        private object BomItem(SchPartData part)
        {
            part.UserPropertys.TryGetValue(partNumberKey, out string number);
            part.UserPropertys.TryGetValue(partNameKey, out string name);
            return new
            {
                PartNumber = number ?? string.Empty,
                Value = part.Propertys.Value ?? string.Empty,
                PartRef = part.Propertys.Reference ?? string.Empty,
                PartName = name ?? string.Empty,
                PCBFootprint = part.Propertys.PCB_Footprint ?? string.Empty,
                PinNumber = PinCount(part).ToString()
            };
        }
    }
}
