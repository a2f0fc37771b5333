namespace Elrivik.View
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for ErrorWindow.xaml: shows an error's title and message, like InfoWindow.
    /// </summary>
    public partial class ErrorWindow : Window
    {
        /// <summary>
        /// Constructor with the title and the message to show.
        /// </summary>
        public ErrorWindow(string naslov, string poruka)
        {
            InitializeComponent();
            Title = naslov;
            lblNaslov.Content = naslov;
            txtPoruka.Text = poruka;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
