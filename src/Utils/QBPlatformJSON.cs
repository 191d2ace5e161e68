/*
 * Description
 * This Class is C# class which contain the Config json string
 * which is used internally to initialize the Browser default config
*/
namespace FenriVex.Browser.Utils
{
    /// <summary>
    /// Built-in defaults. Single quotes are accepted by Json.NET's JObject.Parse. Several engine
    /// flags are strings such as 'false' rather than booleans.
    /// </summary>
    public class QBPlatformJSON
    {
       /// <summary>
       /// Top-level keys must match the section key constants in QBHostConfigAdapter, or the
       /// default section lookup returns null.
       /// </summary>
       public static string qbPlatformJSON
        {
            get; 
        } = "{'QBBrowserPlatform': {'IsQBBrowserPlatformEnabled': 1 },'QBBrowserConfig': {'PaymentsAuthURL': '','LogLevel': 1},'BrowserCoreConfig': {'BrowserEngine': 'CEF','IsSpinnerVisible': true,'IsOfflineExperienceRequired': true,'IsNativeExceptionHandlingRequired': true,'LogLevel': 1},'BrowserEngineConfig': {'UserAgentString': '###USERAGENT###','ProductVersion':'###PRODUCTVERSION###','LogLevel': 1, 'SchemaRegistrationDLLs' : 'ManagedCommon', 'ShowDevTools' : 'false','LegacyJavascriptBindingEnabled': 'true' , 'WcfEnabled' :'false' }}";

       public static string qbBrowserHandlerOptions
        {
            get;
        } = "{'KeyBoardHandlerRequired' : true}";
    }
}
