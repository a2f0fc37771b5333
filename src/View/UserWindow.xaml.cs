using System.Windows;
using Elrivik.ViewModel;

namespace Elrivik.View
{
    /// <summary>
    /// Interaction logic for UserWindow.xaml
    /// </summary>
    public partial class UserWindow : Window
    {
        public UserWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Save writes user.xml, then the window closes.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            ((UserViewModel)DataContext).SaveCommand.Execute(null);
            Close();
        }

        /// <summary>
        /// Cancel reloads the saved profile, then the window closes.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ((UserViewModel)DataContext).CancelCommand.Execute(null);
            Close();
        }
    }
}
