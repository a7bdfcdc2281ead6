using System.Windows;

namespace Alvavel.ConverterTool.Views
{
    /// <summary>
    /// Логика взаимодействия для AddWordDetailsView.xaml
    /// </summary>
    public partial class AddWordDetailsView : Window
    {
        /// <summary>
        /// Window view for the dictionary editor; Caliburn.Micro binds the controls to the view
        /// model by their x:Name.
        /// </summary>
        public AddWordDetailsView()
        {
            InitializeComponent();
        }
    }
}
