using System.Windows;

namespace Alvavel.ConverterTool
{
    /// <summary>
    /// The application: its resources hold the Bootstrapper, which opens the shell window.
    /// </summary>
    public partial class App : Application
    {
    }
}
