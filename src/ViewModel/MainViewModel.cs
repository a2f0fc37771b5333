/*
 * Main window view model. It exposes licence state read from the application settings and two
 * commands that send string messages through the MVVM Light Messenger asking for the About window
 * and the user settings. It also listens on the same Messenger for string messages and reloads the
 * licence values from settings when it receives "LicInfo".
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;

namespace Elrivik.ViewModel
{
    public class MainViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        #region Fields

        private ICommand _userSettingsCommand;
        private ICommand _aboutCommand;

        DeployLX.Licensing.v4.SecureLicense lic;
        #endregion // Fields

        #region Constructor
        public MainViewModel()
        {
            // In design mode the constructor returns before registering with the Messenger or
            // reading settings. The designer therefore sees the field defaults: false flags and a
            // null Licence.
            if (IsInDesignMode)
            {
                // Code runs in Blend.
                return;
            }
            // Registering with this object as recipient subscribes MessageProc to every string
            // sent on the default Messenger. That includes the messages this class sends itself in
            // AboutExecute and UserSettingsExecute.
            Messenger.Default.Register<string>(this, MessageProc);

            _licenceinfo = Elrivik.Properties.Settings.Default.ProgramVersion;
            _isActivated = Elrivik.Properties.Settings.Default.IsActivated;
            _hasActivation = Elrivik.Properties.Settings.Default.HasActivation;


        }
        #endregion


        #region IsActivated       
        private bool _isActivated = false;
        public bool IsActivated
        {
            get { return _isActivated; }
            set
            {
                _isActivated = value;
                RaisePropertyChanged("IsActivated");
            }
        }
        #endregion // IsActivated


        #region HasActivation       
        private bool _hasActivation = false;
        public bool HasActivation
        {
            get { return _hasActivation; }
            set
            {
                _hasActivation = value;
                RaisePropertyChanged("HasActivation");
            }
        }
        #endregion // HasActivation


        #region Licence       
        string _licenceinfo = null;
        public string Licence
        {
            get { return _licenceinfo; }
            set
            {
                _licenceinfo = value;
                RaisePropertyChanged("Licence");
            }
        }
        #endregion // Licence

        #region LicenceOwner
        string _licenceOwner = null;
        public string LicenceOwner
        {
            get { return _licenceOwner; }
            set
            {
                _licenceOwner = value;
            }
        }
        #endregion // LicenceOwner


        #region UserSettingsCommand
        public ICommand UserSettingsCommand
        {
            get
            {
                if (_userSettingsCommand == null)
                {
                    // Both commands are built once and cached. Without a can-execute delegate they
                    // are always enabled.
                    _userSettingsCommand = new RelayCommand(() => this.UserSettingsExecute());
                }
                return _userSettingsCommand;
            }
        }
        #endregion // UserSettingsCommand

        #region AboutCommand
        public ICommand AboutCommand
        {
            get
            {
                if (_aboutCommand == null)
                {
                    _aboutCommand = new RelayCommand(() => this.AboutExecute());
                }
                return _aboutCommand;
            }
        }
        #endregion // AboutCommand

        public string Welcome
        {
            get { return "Welcome to Digital School Bag Light"; }
        }

        #region Private Helpers

        void AboutExecute()
        {
            // Only string listeners on the default Messenger see this request. MessageProc here
            // receives it too and ignores it, since it is not "LicInfo".
            Messenger.Default.Send<string>("Call AboutWindow");

        }
        void UserSettingsExecute()
        {
            Messenger.Default.Send<string>("Call UserSettings");
        }

        void MessageProc(string message )
        {
            // Only the exact, case-sensitive text "LicInfo" reloads the three values from
            // settings; every other string is ignored.
            if (message == "LicInfo")
            {
               _licenceinfo = Elrivik.Properties.Settings.Default.ProgramVersion;
               _isActivated = Elrivik.Properties.Settings.Default.IsActivated;
               _hasActivation = Elrivik.Properties.Settings.Default.HasActivation;
            }
        }

        
        #endregion

    }
}
