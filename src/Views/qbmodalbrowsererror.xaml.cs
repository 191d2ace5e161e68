/*
 * Code-behind for an error window that only loads its XAML-defined content and has no logic of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenriVex.Browser.Views
{
    /// <summary>
    /// Interaction logic for QBModalBrowserError.xaml
    /// </summary>
    public partial class QBModalBrowserError : System.Windows.Window
    {
        public QBModalBrowserError()
        {
            InitializeComponent();
        }
    }
}
