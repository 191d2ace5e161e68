/*
 * Implements IProxyToQB as the browser's route to the host application. It reads configuration
 * values from ConfigEngine or from an ini file in the host data folder, builds a product version
 * string and a user-agent string, and runs host commands, mostly through the FEATURESBRIDGE
 * imports. The two lookup methods and the command launcher catch exceptions and return empty or
 * false results instead of throwing.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using ManagedConfigEngine;

namespace FenriVex.Browser.Utils
{
    public class ProxyToQB : IProxyToQB
    {
        [DllImport("FeaturesBridge.DLL")]
        public static extern IntPtr GetQBMainWindow();


        public string GetValueFromDCE(string sectionKey, string paramKey) 
        {
            string resultValue = "";  //Initializing the string
            try
            {
                // Any exception raised while reading the config engine is swallowed, and the
                // caller receives an empty string.
                resultValue = ConfigEngine.Instance.GetValue(sectionKey, paramKey);
            }
            catch (Exception)
            {
                resultValue = "";
            }
            return resultValue;
        }

        public int GetValueFromINI(string sectionKey, string paramKey, out string resultValue)
        {
            int ret_val = 0;
            resultValue = ""; //Initializing the string
            // Buffer capacity in characters passed to GetPrivateProfileString, which truncates
            // longer values to fit.
            const int ret_size = 16000;
            StringBuilder ret_buf = new StringBuilder(ret_size);

            string strIniFilePath = FEATURESBRIDGE.GetQBDataFolder(); //Folder only
            strIniFilePath += "qbw.ini"; //Appending FileName
            try
            {
                ret_val = FEATURESBRIDGE.GetPrivateProfileString(sectionKey, paramKey, "", ret_buf,
                     ret_size, strIniFilePath);
                // The API returns the count of characters copied, and zero means the key was
                // absent or empty. In that case resultValue stays empty, and the count is still
                // returned.
                if (ret_val > 0)
                    resultValue = ret_buf.ToString();
            }
            catch (Exception)
            {
                resultValue = "";
            }
            return ret_val;
        }

        public string GetProductVersion()
        {
            // Example: major version 30, release "R5" and SKU "pro" give "30.0/R5/PRO".
            return FEATURESBRIDGE.GetQBMajorVersion().ToString() + ".0/"
                      + FEATURESBRIDGE.GetReleaseString() + "/" + FEATURESBRIDGE.GetActiveSku().ToUpper();
        }

        public string GetUserAgentStringRuntime()
        {
            IntPtr pBuffer;
            // A 255-byte unmanaged buffer whose size is also passed by reference in bufSize.
            pBuffer = Marshal.AllocHGlobal(255);
            uint bufSize = 255;
            FEATURESBRIDGE.ObtainUserAgentString(11, pBuffer, ref bufSize);
            string userAgentStringRt = Marshal.PtrToStringAnsi(pBuffer);
            Marshal.FreeHGlobal(pBuffer);

            String sysSign = "mozilla";
            // Segments that contain both windows and mozilla are kept with a trailing semicolon,
            // segments that contain wow are kept as they are, and all others are dropped. For
            // example, "Mozilla/5.0 (Windows NT 10.0", " WOW64" and " Trident/7.0)" leave
            // "Mozilla/5.0 (Windows NT 10.0; WOW64".
            string[] allProds = userAgentStringRt.Split(';');
            StringBuilder userAgentString = new StringBuilder("", 256);
            foreach (string prod in allProds)
            {
                if (prod.ToLower().Contains("windows") && prod.ToLower().Contains(sysSign))
                {
                    userAgentString.Append(prod);
                    userAgentString.Append(";");
                    continue;
                }

                if (prod.ToLower().Contains("wow"))
                    userAgentString.Append(prod);
            }

            // The product name and version follow the kept segments directly, then a closing
            // parenthesis and the WebKit, Chrome, Safari and Chromium tokens; the ###CEFVERSION###
            // text is appended literally.
            userAgentString.Append("/FenriVex/");
            userAgentString.Append(GetProductVersion());

            userAgentString.Append(") AppleWebKit/").Append("537.36").Append(" (KHTML, like Gecko) Chrome/");
            userAgentString.Append("###CEFVERSION###");
            userAgentString.Append(" Safari/").Append("537.36");
            userAgentString.Append(" Chromium/").Append("###CEFVERSION###");

            return userAgentString.ToString();
        }

        public bool LaunchNoRealmAccessWindow(string qbCommand)
        {
            bool isSucceed = false;
            try
            {
                // Success means the native call returned exactly 1. Any other return value, or an
                // exception, gives false.
                isSucceed = FEATURESBRIDGE.StartWorksExecuteQBCommand(qbCommand) == 1;
            }
            catch (Exception e)
            {
            }
            return isSucceed;

        }


    }
}
