/*
 * Code-behind for the main window. At load it checks the license through LicenseHelper, copies the
 * results into the application settings and saves them, or shuts the application down if the check
 * fails. It then makes sure the per-user data folder exists and opens the user settings dialog
 * when no user.xml is there yet. Navigation buttons mostly send string messages through the MVVM
 * Light default messenger, and the window listens for messages that open the settings and about
 * dialogs.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Reflection;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

using System.IO;

using System.Xml.Serialization;

using Microsoft.Win32;
using Ionic.Zip;
using GalaSoft.MvvmLight;
using System.Windows.Markup;
using System.Windows.Documents.Serialization;
using System.Windows.Media.TextFormatting;
using Elrivik.ViewModel;
using Elrivik.Model;
using Elrivik.View;

using System.Security.Principal;

namespace Elrivik {
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow : Window {
    public MainWindow() {
      InitializeComponent();
      // Closing runs the locator's Cleanup, which calls Cleanup on each view model and drops its
      // static reference.
      this.Closing += (s, e) => ViewModelLocator.Cleanup();

      // Every string message reaches OpenWindow, which acts only on "Call UserSettings" and
      // "Call AboutWindow".
      GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<string>(this, OpenWindow);

      // Sets the language to English on every start; the Save call in Window_Loaded then persists
      // it along with the license values.
      Elrivik
 .Properties
 .Settings.Default.ProgramLanguage = "English";
    }

    private void Window_Loaded(object sender, RoutedEventArgs e) {

      LicenseHelper licenseHelper = new LicenseHelper();

      // The result of Check(false) decides whether startup goes on; the license details are read
      // from the helper only when it is true.
      bool licenseKeyFileExists = licenseHelper.Check(false);

      if (licenseKeyFileExists) {

        Elrivik
   .Properties
   .Settings.Default.ProgramVersion = licenseHelper.GetLicenseInfo();
        Elrivik
   .Properties
   .Settings.Default.IsActivated = licenseHelper.IsActivated;
        Elrivik
   .Properties
   .Settings.Default.HasActivation = licenseHelper.HasActivation;
        Elrivik
   .Properties
   .Settings.Default.Save();
      }
      else {
        // When the check fails, the application is asked to shut down, and nothing else starts.
        Application.Current.Shutdown();
        // Shutdown does not end this method, so the return keeps the folder setup and the user
        // dialog from running.
        return;
      }
      // Send License Info
      GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>("LicInfo");   
      string appdatafolderlocal = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
      // The same folder UserViewModel uses for user.xml; it is created here so that a later save
      // can create the file inside it.
      appdatafolderlocal = System.IO.Path.Combine(appdatafolderlocal, @"Lanvarel\Dsb");
      bool exists = System.IO.Directory.Exists(appdatafolderlocal);

      if (!exists) {
        System.IO.Directory.CreateDirectory(appdatafolderlocal);
      }
      string userFile = System.IO.Path.Combine(appdatafolderlocal, "user.xml");

      // An existing user.xml means a profile was saved before, so loading ends without the dialog.
      if ( System.IO.File.Exists(userFile) ) {
        return;
      }
      UserWindow userWindow = new UserWindow {
        Owner = this
      };
      // On first run the settings dialog opens modally, owned by this window, before the user goes
      // on.
      userWindow.ShowDialog();
    }

    /// <summary>
    /// Handles "Call UserSettings" and "Call AboutWindow" from the messenger and ignores any other
    /// text.
    /// </summary>
    private void OpenWindow(string message) {
      switch (message) {

        case "Call UserSettings":
          UserWindow userWindow = new UserWindow {
            Owner = this
          };
          userWindow.ShowDialog();
          break;
        case "Call AboutWindow":
          MainViewModel main = ViewModelLocator.MainStatic;
          string about = main.Licence + "\nLicence owner: " + main.LicenceOwner +
            "\nActivated: " + main.IsActivated + "\nHas activation: " + main.HasActivation;
          // The about text comes from the main view model's license fields, with the booleans
          // printed as True or False.
          new InfoWindow(main.Welcome, about) { Owner = this, Title = "About" }.ShowDialog();
          break;
        default:
          break;
      }
    }

    private void btnHome_Click(object sender, RoutedEventArgs e) {
      GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>("GoHome");
    }

    private void btnMyLectures_Click(object sender, RoutedEventArgs e) {
      GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>("GoToMyLectures");
    }

    private void btnOnlineLectures_Click(object sender, RoutedEventArgs e) {
      // Unlike the other navigation buttons, this one sets the visual state named "Onine" on
      // mainGridControl directly; false skips transition animations.
      VisualStateManager.GoToState(mainGridControl, "Onine", false);
    }

    private void btnMyNewLecture_Click(object sender, RoutedEventArgs e) {
      GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>("GoToAddEdit");
    }

    private void btnEditLecture_Click(object sender, RoutedEventArgs e) {
      GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>("GoToAddEdit_edit");
    }

    private void btnPlayLecture_Click(object sender, RoutedEventArgs e) {
      GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>("GoToPlayer");
    }

    private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e) {
      try {
        // Both this command and btnHelp_Click open the same .chm next to the executable through
        // the shell, and any failure shows the full exception text.
        string dir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        string chmFile = System.IO.Path.Combine(dir, "HELP-dsb.chm");
        Process.Start(chmFile);
      }
      catch(Exception exc) {
        MessageBox.Show(exc.ToString());
      }

    }

    private void btnHelp_Click(object sender, RoutedEventArgs e) {
      try {
        string dir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        string chmFile = System.IO.Path.Combine(dir, "HELP-dsb.chm");
        Process.Start(chmFile);
      }
      catch (Exception exc) {
        MessageBox.Show(exc.ToString());
      }
    }

    private void btnDSBTools_Click(object sender, RoutedEventArgs e) {
      try {
        string dir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        string toolsFile = System.IO.Path.Combine(dir, "pointofix.exe");
        Process.Start(toolsFile);
      }
      catch (Exception) {
        // Here a failed launch shows a fixed message in an ErrorWindow instead of the exception
        // details.
        new ErrorWindow("Error !", "Sorry, Can't load Pointofix Tool!") { Owner = this }.ShowDialog();
      }
    }
  }
}
