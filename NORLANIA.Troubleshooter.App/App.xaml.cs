/*
 * Loads the app's XAML and gives each window it opens a new AppShell as its root page.
 */
using Microsoft.Maui.Controls;

namespace NORLANIA.Troubleshooter
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }

        protected override Window CreateWindow(IActivationState activationState) => new Window(new AppShell());
    }
}
