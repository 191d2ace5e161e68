/*
 * Stand-in for the host's ManagedCommon library: the help address lookup and the host command
 * call. The host program itself is not here, so a command is written to standard output.
 */
using System;

namespace ManagedCommon.MMS
{
    /// <summary>
    /// Marker for windows the host keeps out of its window management.
    /// </summary>
    public interface IExcludeWindowFromMMS
    {
    }
}

namespace ManagedCommon.Utils
{
    public class QBURLBundleProxy
    {
        public static void GetHelpUrl(string hapId, ref string helpUrl, string context)
        {
            helpUrl = "https://help.example.com/article/" + Uri.EscapeDataString(hapId ?? "");
        }
    }

    public class ProxyToQb
    {
        public void ExecQBCommand(string command)
        {
            Console.WriteLine(command);
        }
    }
}
