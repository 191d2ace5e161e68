using ROAHelper.Model;
using System;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;

namespace FenriVex.Browser.AuthUtils
{
    /// <summary>
    /// Type of Auth Provider.
    /// This will be sent by QBHost.
    /// </summary>
    public enum AuthType
    {   
        /// <summary>
        /// These values are sent by the host, so renaming or reordering them can break the mapping
        /// from host values to auth types.
        /// </summary>
        OII, // For OII Based login
        QBDT_OII, // For QBStartsecond
        PAYMENTS_OII, // for IPP
        NONE // No Auth
    }
    /// <summary>
    /// IAuthHandler.
    /// Different way of authentication that Browser
    /// Platform Support
    /// </summary>
    public interface IAuthHandler
    {
        /// <summary>
        /// Authenticate method. Used to fetch the user's credential
        /// This method make a JS call back to CEF again to send the
        /// OAuth credential( if user account's is authetnicated)
        /// </summary>
        /// <returns>bool</returns>
        Boolean Authenticate(Action<IAuthHandler> callback);
        /// <summary>
        /// The handler needs the host grid set before it can place its UI.
        /// </summary>
        void SetHostingGrid(Grid mainGrid);
        string GetHydratedURL(string plugInUrl);
        AuthProvider GetAuthProvider();
        System.Windows.Controls.WebBrowser GetEmbededBrowser();
        
    }
}
