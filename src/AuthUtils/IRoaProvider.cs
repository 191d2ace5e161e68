/*
 * Declares a provider contract that supplies a WPF control and embedded browser, and loads a
 * widget into that control with options and a callback.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using ROAHelper.Model;
namespace FenriVex.Browser.AuthUtils
{
    /// <summary>
    /// Credentials arrive as an untyped object, so a handler must cast them; the handler returns an
    /// int.
    /// </summary>
    public delegate int DelegateLoginSuccessful( object sender, Object creds);
    public interface IRoaProvider
    {
        UserControl GetControl();
        Boolean LoadWidgetWithCallback(UserControl roaControl, IUSOptions iusOptions, DelegateLoginSuccessful saveOAuth);
        string GetHydratedURL(string pluginUrl);
        System.Windows.Controls.WebBrowser GetEmbededBrowser();
    }
}
