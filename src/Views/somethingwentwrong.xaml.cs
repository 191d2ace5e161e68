/*
 * Code-behind for a user control that only loads its XAML-defined content, with nothing beyond
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace FenriVex.Browser.Views
{
    /// <summary>
    /// Interaction logic for SomethingWentWrong.xaml
    /// </summary>
    public partial class SomethingWentWrong : System.Windows.Controls.UserControl
    {
        public SomethingWentWrong()
        {
            InitializeComponent();
        }

    }
}
