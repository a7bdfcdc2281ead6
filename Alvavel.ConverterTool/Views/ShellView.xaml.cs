/*
 * Code-behind for the main window. Closing it shuts down the whole application, so any other open
 * windows close as well.
 */
using System;
using System.Windows;

namespace Alvavel.ConverterTool.Views
{
    /// <summary>
    /// Логика взаимодействия для ShellView.xaml
    /// </summary>
    public partial class ShellView : Window
    {
        public ShellView()
        {
            InitializeComponent();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            Application.Current.Shutdown();
        }
    }
}
