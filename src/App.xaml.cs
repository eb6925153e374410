using System.Windows;

namespace SPA
{
    /// <summary>
    /// Interaction logic for App.xaml; SPAEnt.Main creates and runs it.
    /// </summary>
    public partial class App : Application
    {
    }
}
