using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
/*
* Description
* This Class is used as a adapter for interfacing with DCE Host config
* and to get the readable json config for the Browser Platform
* usage :
* QBHostConfigAdapter hostConfig = new QBHostConfigAdapter();
* json = hostConfig.GetQBBrowserConfig();
* json = hostConfig.GetBrowserCoreConfig();
* json = hostConfig.GetBrowserEngineConfig();

*/

namespace FenriVex.Browser.Utils
{
    /// <summary>
    /// Builds each browser config section by merging host config values over the built-in defaults;
    /// every getter falls back to the defaults alone when the host read or parse throws.
    /// </summary>
    public class QBHostConfigAdapter
    {
        /* Key constants which are used  to interface with DCE host config */
        bool _res;
        int _value;
        //Kill switch key
        const string _isQBBrowserPlatformEnabledKey = "IsQBBrowserPlatformEnabled";
        const string _sectionKey = "QBBrowserPlatform";

        //Key constants which are used to read the Browser Config sections
        const string _qbBrowserkey = "QBBrowserConfig";
        const string _browserCorekey = "BrowserCoreConfig";
        const string _browserEnginekey = "BrowserEngineConfig";

        /* Contains Default config items */
        private string _defaultJSON = "";

        /* DCE host Config Access from Proxy to QB module*/
        private ProxyToQB proxyToQB = new ProxyToQB();

        public bool IsQBBrowserPlatformEnabled { get; set; } = true;
        public QBHostConfigAdapter()
        {
            /* Built in default config */
            _defaultJSON = GetDefaultJSON();
            // The platform is disabled only when the host value parses as an integer equal to
            // zero; a missing, empty or non-numeric value leaves the platform enabled.
            _res = int.TryParse(ReadHostConfig(_sectionKey,_isQBBrowserPlatformEnabledKey), out _value);
            if (_value==0 && _res == true)
                IsQBBrowserPlatformEnabled = false;
        }

        /// <summary>
        /// Method to return the built-in default JSON config.
        /// </summary>
        /// <returns>JSON configuration string</returns>
        public string GetDefaultJSON()
        {

            return QBPlatformJSON.qbPlatformJSON;

        }

        /// <summary>
        /// Method to get default section config
        /// by looking into default json
        /// </summary>
        /// <param name="key"></param>
        /// <returns>JObject(section config)</returns>
        private JObject GetDefaultSectionConfig(string key)
        {
            // Parses the whole default JSON on every call, so each caller gets a fresh object and
            // merging into it never alters the built-in defaults. Returns null when the key is
            // missing or is not an object.
            return JObject.Parse(_defaultJSON)[key] as JObject;
        }
        /// <summary>
        /// This method replaced the keys passed in dictionary in the orignalstring and 
        /// returns a new string cloned from the orignal
        /// </summary>
        /// <param name="orignalString"></param>
        /// <param name="stringsToBeReplaced"></param>
        /// <returns></returns>
        private string dynamicStringReplace(string orignalString , Dictionary<string,string> stringsToBeReplaced)
        {
            string replacedString = orignalString;
            // Replacements run in dictionary order over the already replaced text, so a value that
            // contains a later key would itself be replaced.
            foreach(KeyValuePair<string,string> item in stringsToBeReplaced)
            {
                replacedString = replacedString.Replace(item.Key,item.Value);
            }
            return replacedString;
        }

        /// <summary>
        /// Method to get QBBrowser config from DCE by merging
        /// with default JSON.
        ///<QBBrowserConfig>
        /// {
        ///    'PaymentsAuthURL': '',
        ///    'LogLevel': 1
        /// }
        ///</QBBrowserConfig>
        /// </summary>
        /// <returns>JSON configuration string</returns>
        public string GetQBBrowserConfig()
        {
            JObject sectionconfigdefault = null;
            JObject sectionconfigFromHost = null;
            string mergedsectionconfig = "";
            try
            {
                // Get Default Section Config.
                sectionconfigdefault = GetDefaultSectionConfig(_qbBrowserkey);
                // Read DCE Host Config
                sectionconfigFromHost = JObject.Parse(ReadHostConfig(_sectionKey, _qbBrowserkey));

                // Host values override defaults key by key; arrays are replaced whole, and host
                // nulls are ignored so they cannot blank out a default.
                if (sectionconfigFromHost != null)
                {
                    /* Perform Merge if only Valid Section config 
                     is available from Host*/
                    sectionconfigdefault.Merge(sectionconfigFromHost, new JsonMergeSettings
                    {
                        MergeArrayHandling = MergeArrayHandling.Replace,
                        MergeNullValueHandling = MergeNullValueHandling.Ignore
                    });
                }
                // Create the final JSON
                mergedsectionconfig = JsonConvert.SerializeObject(sectionconfigdefault);

            }
            catch (Exception)
            {
                /* With Hostconfig exception return defaultconfig
                 without throwing exception to caller*/
                return JsonConvert.SerializeObject(sectionconfigdefault);
            }
            return mergedsectionconfig;
        }


        /// <summary>
        /// proxy call for ReadHostConfig in DCE Host config Util
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private string ReadHostConfig(string section, string key)
        {
            /* Proxy call to access DCE Host Config util*/
            return proxyToQB.GetValueFromDCE(section, key);
        }

        /// <summary>
        /// Method to get BrowserCore config from DCE by merging
        /// with default JSON.
        ///<BrowserCoreConfig>
        /// {
        ///    'BrowserEngine': 'CEF',
        ///    'IsSpinnerVisible': true,
        ///    "IsOfflineExperienceRequired":true,
        ///    'LogLevel': 1
        /// }
        ///</BrowserCoreConfig>
        /// </summary>
        /// <returns>JSON configuration string</returns>
        public string GetBrowserCoreConfig()
        {
            // Unlike the QBBrowserConfig getter, the default section is loaded before the try, so
            // the catch always has defaults to serialize.
            JObject sectionconfigdefault = null;
            JObject sectionconfigFromHost = null;

            // Get Default Section Config.
            sectionconfigdefault = GetDefaultSectionConfig(_browserCorekey);
            string mergedsectionconfig = "";
            try
            {
                // Read DCE Host Config
                string value = ReadHostConfig(_sectionKey, _browserCorekey);

                // Reloads the defaults a second time, which gives the merge a fresh object.
                sectionconfigdefault = GetDefaultSectionConfig(_browserCorekey);
                sectionconfigFromHost = JObject.Parse(value);
                if (sectionconfigFromHost != null)
                {
                    /* Perform Merge if only Valid Section config 
                     is available from Host*/
                    sectionconfigdefault.Merge(sectionconfigFromHost, new JsonMergeSettings
                    {
                        MergeArrayHandling = MergeArrayHandling.Replace,
                        
                        MergeNullValueHandling = MergeNullValueHandling.Ignore
                    });
                }
                // Create the final JSON
                mergedsectionconfig = JsonConvert.SerializeObject(sectionconfigdefault);

            }
            catch (Exception )
            {
                /* With Hostconfig exception return defaultconfig
                 without throwing exception to caller*/
                
                return JsonConvert.SerializeObject(sectionconfigdefault);
            }
            return mergedsectionconfig;
        }


        /// <summary>
        /// Method to get BrowserEngine config from DCE by merging
        /// with default JSON.
        ///<BrowserEngineConfig>
        /// {
        ///    'UserAgentString': '###USERAGENT###',
        ///    'ProductVersion': '###PRODUCTVERSION###',
        ///    'LogLevel': 1
        /// }
        ///</BrowserEngineConfig>
        /// </summary>
        /// <returns>JSON configuration string</returns>
        public string GetBrowserEngineConfig()
        {   string modifiedString = "";
            string mergedsectionconfig = "";
            string userAgentString = "";
            string productVersion = "";
            //Replace the user agent string

            Dictionary<string,string> parametersToBeReplaced = new Dictionary<string, string>();
            // Both values are fetched before the try, so an exception from the proxy here reaches
            // the caller instead of falling back to defaults.
            userAgentString = proxyToQB.GetUserAgentStringRuntime();
            productVersion = proxyToQB.GetProductVersion();
            parametersToBeReplaced.Add("###USERAGENT###",userAgentString);
            parametersToBeReplaced.Add("###PRODUCTVERSION###", productVersion);

            JObject sectionconfigdefault = null;
            JObject sectionconfigFromHost = null;

            // Get Default Section Config.
            sectionconfigdefault = GetDefaultSectionConfig(_browserEnginekey);
            try
            {
                // Read DCE Host Config
                string value = ReadHostConfig(_sectionKey, _browserEnginekey);

                sectionconfigFromHost = JObject.Parse(value);
                if (sectionconfigFromHost != null)
                {
                    /* Perform Merge if only Valid Section config 
                     is available from Host*/
                    sectionconfigdefault.Merge(sectionconfigFromHost, new JsonMergeSettings
                    {
                        MergeArrayHandling = MergeArrayHandling.Replace,
                        MergeNullValueHandling = MergeNullValueHandling.Ignore
                    });
                }
                // Create the final JSON
                mergedsectionconfig = JsonConvert.SerializeObject(sectionconfigdefault);
                // Placeholders are replaced only after merging and serializing, so host-supplied
                // values containing the placeholders are filled in as well. For example
                // '###USERAGENT###' becomes the runtime user agent string. Values are inserted
                // raw, without JSON escaping.
                modifiedString = dynamicStringReplace(mergedsectionconfig, parametersToBeReplaced);

            }
            catch (Exception )
            {
                /* With Hostconfig exception return defaultconfig
                 without throwing exception to caller*/
                mergedsectionconfig = JsonConvert.SerializeObject(sectionconfigdefault);
                // The fallback path also fills the placeholders, so the caller never receives the
                // raw markers.
                modifiedString = dynamicStringReplace(mergedsectionconfig, parametersToBeReplaced);
                return modifiedString;
            }
            return modifiedString;
        }
    }
}
