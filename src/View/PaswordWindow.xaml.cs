/*
 * Modal prompt for a password. OK copies the password box text into Password and closes with
 * DialogResult true; Cancel closes with false and leaves Password unchanged, so callers read it
 * only after ShowDialog returns true.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Elrivik.View
{
    /// <summary>
    /// Interaction logic for PaswordWindow.xaml
    /// </summary>
    public partial class PaswordWindow : Window
    {
        private String _password;

        public String Password
        {
            get { return _password; }
            set { _password = value; }
        }
        public PaswordWindow()
        {
            InitializeComponent();
        }

        private void Button_CancelClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Button_OkClick(object sender, RoutedEventArgs e)
        {
            _password = txtPassword.Password;
            this.DialogResult = true;
        }
    }

}
