/*
 * An empty view model with only a parameterless constructor and no state.
 */
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Threading;

namespace Alvavel.ConverterTool.ViewModels
{
    public class AboutViewModel
    {
        public AboutViewModel()
        {
        }
    }
}
