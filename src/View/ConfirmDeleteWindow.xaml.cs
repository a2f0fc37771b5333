/*
 * Modal yes/no dialog that shows a title and a message and reports the user's choice through
 * DialogResult.
 */
using System.Windows;
using System.Windows.Controls;

namespace Elrivik.View
{
    public partial class ConfirmDeleteWindow : Window
    {
        private string _poruka;
        private string _naslov;
        
        public string Poruka
        {
            get
            {
                return _poruka;
            }

            set
            {
                _poruka = value;
                
            }
        }

        public string Naslov
        {
            get
            {
                return _naslov;
            }

            set
            {
                _naslov = value;
            }
        }

        public ConfirmDeleteWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent has to run first because it creates lblNaslov and txtPoruka; the
        /// text is copied into them once, so later changes to Naslov or Poruka do not update the
        /// display.
        /// </summary>
        public ConfirmDeleteWindow(string naslov,string poruka)
        {
            InitializeComponent();
            _poruka = poruka;
            _naslov = naslov;
            lblNaslov.Content = Naslov;
            txtPoruka.Text = Poruka;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and makes
            // ShowDialog return this value.
            this.DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
