/*
 * Declares native entry points and holds no state of its own: GetPrivateProfileString from
 * kernel32, ObtainUserAgentString from urlmon, and FeaturesBridge.DLL functions that return the
 * data folder, major version, release string and active SKU, and that execute a command. ProxyToQB
 * reaches the host through these declarations and also through ConfigEngine.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace FenriVex.Browser.Utils 
{
    class FEATURESBRIDGE
    {
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern string GetQBDataFolder();

        [DllImport("FeaturesBridge.DLL")]
        public static extern int GetQBMajorVersion();

        [DllImport("FeaturesBridge.DLL")]
        public static extern string GetReleaseString();

        [DllImport("FeaturesBridge.DLL")]
        public static extern String GetActiveSku();

        [DllImport("urlmon", CharSet=CharSet.Ansi)] 
        public static extern bool ObtainUserAgentString(uint dwOption, IntPtr pcszUAOut, ref uint cbSize);

    	[DllImport("FeaturesBridge.DLL")]
		public static extern int StartWorksExecuteQBCommand(string cmd);
    }
}
