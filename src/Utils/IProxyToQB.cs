/*
* Description
* Proxy to QBApp; for the functions defined here, JS (QBShell) will forward the call to QBApp.
*/

namespace FenriVex.Browser.Utils
{
    /// <summary>
    /// Interface class to get the DCE host Config
    /// </summary>
    public interface IProxyToQB
    {
        //Read config from DCE host config
        string GetValueFromDCE(string sectionKey, string paramKey);

        // Read config from INI file 
        int GetValueFromINI(string sectionKey, string paramKey, out string resultValue);

        /// <summary>
        /// Used to fill the placeholders in the browser engine config.
        /// </summary>
        string GetUserAgentStringRuntime();
        string GetProductVersion();

        /// <summary>
        /// Runs the given QB command to open the no-realm-access window.
        /// </summary>
        bool LaunchNoRealmAccessWindow(string qbCommand);
    }
}
