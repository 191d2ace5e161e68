/*
 * Description
 * This Class is C# class which contain the Constants
 * and avalability of creating/Extending the class

*/
namespace FenriVex.Browser.Utils
{
    /// <summary>
    /// Data structure for launch page paramaters
    /// </summary>
    public class QBBrowserParam
    {
        /// <summary>
        /// Key names for launch parameters. Casing differs between keys, and the fields are static
        /// but not readonly, so they can be reassigned at runtime.
        /// </summary>
        public static string URL = "URL";
        public static string WINDOWTYPE = "WINDOWTYPE";
        public static string AUTHTYPE = "AUTH";
        public static string HEIGHT = "HEIGHT";
        public static string WIDTH = "WIDTH";
        public static string WINDOWTITLE = "WindowTitle";
        public static string ISWINDOWRESIZABLE = "IsWindowResizable";
        public static string HAPID = "HapId";
        
    }
}
