/*
 * Shell page that loads its navigation layout from the paired XAML.
 */
using Microsoft.Maui.Controls;

namespace NORLANIA.Troubleshooter
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
        }
    }
}
