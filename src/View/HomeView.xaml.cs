/*
 * Code-behind for the home screen. Its button handlers open web pages and a mail program through
 * the shell. Two handlers deal with the program's licence through SecureLicenseManager: one
 * deactivates it after the user confirms, and the other shows the registration form.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Diagnostics;
using DeployLX.Licensing.v4;


namespace Elrivik.View
{
    /// <summary>
    /// Interaction logic for HomeView.xaml
    /// </summary>
    public partial class HomeView : UserControl
    {
       private readonly LicenseHelper _license;

        public HomeView()
        {
            InitializeComponent();
        }


            /// <summary>
            /// Process.Start with a web address or a mailto address hands it to the shell, which
            /// opens the default browser or mail program.
            /// </summary>
            private void Button_Click(object sender, RoutedEventArgs e)
            {
                // Navigate to a URL.
                Process.Start("http://lessons.example");
            }

            private void Button_Click_1(object sender, RoutedEventArgs e)
            {
                Process.Start("mailto:support@lessons.example");
            }

            private void Button_Click_2(object sender, RoutedEventArgs e)
            {
                Process.Start("http://www.lessons.example/index.php?option=com_content&view=category&layout=blog&id=40&Itemid=95");
            }

            private void Button_Click_3(object sender, RoutedEventArgs e)
            {
                Process.Start("http://www.lessons.example/index.php?option=com_content&view=category&layout=blog&id=40&Itemid=95");
            }

            private void Button_Click_4(object sender, RoutedEventArgs e)
            {
                // ConfirmDeleteWindow serves here as a general yes/no dialog. Its message text is
                // replaced with the base message plus a note about moving the program before the
                // dialog is shown.
                View.ConfirmDeleteWindow d = new View.ConfirmDeleteWindow("Program Deactivation!!", "Do you realy want to deactivate program?");
                d.txtPoruka.Text = d.Poruka + "\n\"After deactivation, You Can use this program on another computer\"\n";
                if (d.ShowDialog() == true)
                {
                    // The licence is validated first because Deactivate takes the current license
                    // object. Only a true result from Deactivate shows the message and shuts the
                    // application down; otherwise the handler returns with the program still
                    // running.
                    var license = SecureLicenseManager.Validate(this, null, null);
                    if (SecureLicenseManager.Deactivate(license, this, null, null))
                    {
                        MessageBox.Show("The software has been deactivated. You may install it on another machine.");
                        Application.Current.Shutdown();
                    }
                }
            }

            private void Button_Click_5(object sender, RoutedEventArgs e)
            {
                var license = SecureLicenseManager.Validate(this, null, null);  //just to see RegistrationFormAttribute is valid for this RegistrationLX instant, the license does not matter!
                license.ShowRegistrationForm(this, null, null);
            }


        }
}
