/*
 * Shows a control whose request button asks the host, through ProxyToQB, to run the command in
 * noRealmAccessWinCmd. The launch result is ignored, and failures are swallowed inside ProxyToQB.
 */
using FenriVex.Browser.Utils;
using System.Windows;        
using System.Windows.Controls;        


namespace FenriVex.Browser.Views
{
    /// <summary>    
    /// Interaction logic for QBNoRealmAccessCtrl.xaml    
    /// </summary>    
    public partial class QBNoRealmAccessCtrl: System.Windows.Controls.UserControl
    {
        public QBNoRealmAccessCtrl() { InitializeComponent(); }
        private void Request_Click(object sender, RoutedEventArgs e) { 
            const string noRealmAccessWinCmd = "qbw:PaymentsSignIn";
            // ProxyToQB from FenriVex.Browser.Utils, distinct from ManagedCommon.Utils.ProxyToQb.
            ProxyToQB proxyToQB = new ProxyToQB();
            proxyToQB.LaunchNoRealmAccessWindow(noRealmAccessWinCmd);
        }
    }
}
