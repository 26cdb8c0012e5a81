using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

public static class APPDebug
{
    private static readonly object logLock = new object();

    /// <summary>
    /// Writes a time-stamped line to the console.
    /// </summary>
    public static void Log(string text)
    {
        lock (logLock)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + text);
        }
    }
}

/// <summary>
/// Ids of this machine for the request headers, read without WMI so that they answer under Mono.
/// </summary>
public static class MachineInfo
{
    public static string cpuId()
    {
        return Environment.ProcessorCount + "-" + (Environment.Is64BitOperatingSystem ? "64" : "32") + "-" + Environment.MachineName;
    }

    public static string biosId()
    {
        const string machineIdFile = "/etc/machine-id";
        if (File.Exists(machineIdFile))
        {
            return File.ReadAllText(machineIdFile).Trim();
        }
        NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        return nic != null ? nic.GetPhysicalAddress().ToString() : Environment.MachineName;
    }
}
