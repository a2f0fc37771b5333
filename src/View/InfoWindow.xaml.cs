namespace Elrivik.View
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for InfoWindow.xaml
    /// </summary>
    public partial class InfoWindow : Window
    {
        private string _poruka;

        /// <summary>
        /// Get/Sets Poruka info message.
        /// </summary>
        public string Poruka
        {
            get { return _poruka; }
            set { _poruka = value; }
        }

        private string _naslov;

        /// <summary>
        /// Get/Sets the title of message for Info label.
        /// </summary>
        public string Naslov
        {
            get { return _naslov; }
            set { _naslov = value; }
        }

        /// <summary>
        /// Initialize component.
        /// </summary>
        public InfoWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor with message and info message for show.
        /// </summary>
        public InfoWindow(string naslov,string poruka)
        {
            // The named controls exist only after InitializeComponent, so the texts are assigned
            // after it.
            InitializeComponent();
            _poruka = poruka;
            _naslov = naslov;
            // The texts are copied once. Setting Naslov or Poruka later does not change what the
            // window shows.
            lblNaslov.Content = Naslov;
            txtPoruka.Text = Poruka;
        }

        /// <summary>
        /// Ok button click event.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and returns this value
            // to the caller.
            this.DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
