using System.IO;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

namespace Elrivik.ViewModel
{
    /// <summary>
    /// The lecture player: opens a .dsb or .dsbx file, chosen in a dialog on "PlayLecture" or sent
    /// as a path, as a LectureViewModel that LectureView shows.
    /// </summary>
    public class PlayLectureViewModel : ViewModelBase
    {
        #region Fields
        private LectureViewModel _lectureViewModel;
        #endregion

        #region Properties
        public LectureViewModel LectureViewModel
        {
            get { return _lectureViewModel; }
            set { _lectureViewModel = value; RaisePropertyChanged("LectureViewModel"); }
        }
        #endregion

        #region Constructor
        public PlayLectureViewModel()
        {
            Messenger.Default.Register<string>(this, MessageReceived);
        }
        #endregion

        #region Messages
        private void MessageReceived(string message)
        {
            if (message == "PlayLecture")
            {
                OpenLecture();
            }
            else if (Path.GetExtension(message) == ".dsbx" || Path.GetExtension(message) == ".dsb")
            {
                LectureViewModel = new LectureViewModel(message);
            }
        }

        /// <summary>
        /// A cancelled dialog keeps the lecture that is already open.
        /// </summary>
        private void OpenLecture()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "Lecture files (*.dsb)|*.dsb|Lecture package files (*.dsbx)|*.dsbx";
            if (Elrivik.Properties.Settings.Default.DefaultLecturesFolder != string.Empty)
                dlg.InitialDirectory = Elrivik.Properties.Settings.Default.DefaultLecturesFolder;

            if (dlg.ShowDialog() == true)
            {
                LectureViewModel = new LectureViewModel(dlg.FileName);
            }
        }
        #endregion
    }
}
