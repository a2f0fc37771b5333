/*
 * Keeps the catalogue of libraries in a Registar read from an XML file, and lets the view add,
 * rename and delete libraries and add, rename, remove, open and play lectures through relay
 * commands. Editing is two-step: an Add, New or Edit command fills Library or MyLecture and a
 * temporary name buffer, Save copies the buffer in, adds a new item to the catalogue and rewrites
 * the file, and Cancel drops the item under edit. The current selections decide which commands are
 * enabled and what FilteredLectures returns. MvvmLight Messenger strings ask the view to focus
 * name boxes or to switch to the editor or the player.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml.Serialization;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;

using Elrivik.Model;
using Elrivik.View;

namespace Elrivik.ViewModel
{
    /// <summary>
    /// View model for My Lectures: the teacher's libraries of lectures, kept in registar.xml beside
    /// user.xml under local application data and saved after each change.
    /// </summary>
    public class MyLecturesViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor; both loading and SaveRegistar use this same file.
        /// </summary>
        private string _registarPath;
        private Registar _registar;
        private Library _selectedLibrary;
        private MyLecture _selectedLecture;
        /// <summary>
        /// Starts as an empty string rather than null, and FilteredLectures also maps a null filter
        /// to empty before calling Contains.
        /// </summary>
        private string _filterText = "";

        /// <summary>
        /// TempName and TempLectureName buffer the edit panels, so a name changes only on Save.
        /// </summary>
        private string _tempName;
        private string _tempLectureName;
        private Library _library;
        private MyLecture _myLecture;
        /// <summary>
        /// Tells SaveLibraryExecute whether Library is new and must be added to Registar, or is the
        /// selected library being renamed in place.
        /// </summary>
        private bool _isAddingLibrary;
        private bool _isAddingLecture;

        /// <summary>
        /// Each command is built lazily on the first read of its property and then cached, so the
        /// view always binds to the same instance.
        /// </summary>
        ICommand _newLibraryCommand;
        ICommand _editLibraryCommand;
        ICommand _deleteLibraryCommand;
        ICommand _saveLibraryCommand;
        ICommand _cancelLibraryCommand;
        ICommand _addLectureCommand;
        ICommand _editLectureCommand;
        ICommand _removeLectureCommand;
        ICommand _saveLectureCommand;
        ICommand _cancelLectureCommand;
        ICommand _openLectureCommand;
        ICommand _playLectureCommand;

        #endregion // Fields

        #region Constructor

        /// <summary>
        /// The default catalogue path is a fixed relative path under the per-user local application
        /// data folder.
        /// </summary>
        public MyLecturesViewModel()
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Lanvarel\Dsb\registar.xml"))
        {
        }

        /// <summary>
        /// A missing catalogue file starts an empty catalogue.
        /// </summary>
        public MyLecturesViewModel(string registarPath)
        {
            _registarPath = registarPath;
            if (File.Exists(_registarPath))
            {
                // Nothing catches errors here, so an unreadable or malformed file makes the
                // constructor throw.
                XmlSerializer deserializer = new XmlSerializer(typeof(Registar));
                using (TextReader reader = new StreamReader(_registarPath))
                {
                    _registar = (Registar)deserializer.Deserialize(reader);
                }
            }
            else
            {
                _registar = new Registar();
            }
        }

        #endregion // Constructor

        #region Properties

        public Registar Registar
        {
            get { return _registar; }
            set { _registar = value; RaisePropertyChanged("Registar"); }
        }

        public Library SelectedLibrary
        {
            get { return _selectedLibrary; }
            set
            {
                _selectedLibrary = value;
                RaisePropertyChanged("SelectedLibrary");
                // FilteredLectures depends on the selected library, so changing the selection must
                // announce it for the lecture list to rebuild.
                RaisePropertyChanged("FilteredLectures");
            }
        }

        public MyLecture SelectedLecture
        {
            get { return _selectedLecture; }
            set { _selectedLecture = value; RaisePropertyChanged("SelectedLecture"); }
        }

        public string FilterText
        {
            get { return _filterText; }
            set
            {
                _filterText = value;
                RaisePropertyChanged("FilterText");
                // The lecture list is filtered by this text, so each keystroke bound here
                // announces FilteredLectures again.
                RaisePropertyChanged("FilteredLectures");
            }
        }

        /// <summary>
        /// The selected library's lectures that match FilterText.
        /// </summary>
        public List<MyLecture> FilteredLectures
        {
            // Builds a new list on every read, and the list does not track later changes. After a
            // lecture is added or removed, the view model raises FilteredLectures itself. With no
            // library selected it returns an empty list rather than null.
            get
            {
                if (SelectedLibrary == null)
                    return new List<MyLecture>();
                return SelectedLibrary.MyLectures.Where(l => l.Contains(FilterText ?? "")).ToList();
            }
        }

        public string TempName
        {
            get { return _tempName; }
            set { _tempName = value; RaisePropertyChanged("TempName"); }
        }

        public string TempLectureName
        {
            get { return _tempLectureName; }
            set { _tempLectureName = value; RaisePropertyChanged("TempLectureName"); }
        }

        /// <summary>
        /// The library under edit: a new one until it is saved, or the selected one.
        /// </summary>
        public Library Library
        {
            get { return _library; }
            set { _library = value; RaisePropertyChanged("Library"); }
        }

        /// <summary>
        /// The lecture under edit: one read from a file until it is saved, or the selected one.
        /// </summary>
        public MyLecture MyLecture
        {
            get { return _myLecture; }
            set { _myLecture = value; RaisePropertyChanged("MyLecture"); }
        }

        public bool IsAddingLibrary
        {
            get { return _isAddingLibrary; }
            set { _isAddingLibrary = value; RaisePropertyChanged("IsAddingLibrary"); }
        }

        public bool IsAddingLecture
        {
            get { return _isAddingLecture; }
            set { _isAddingLecture = value; RaisePropertyChanged("IsAddingLecture"); }
        }

        #endregion // Properties

        #region Commands

        /// <summary>
        /// RelayCommand from MvvmLight's CommandWpf namespace re-evaluates its can-execute
        /// predicate when WPF requeries commands. Buttons therefore follow SelectedLibrary,
        /// SelectedLecture and the name buffers without explicit notification.
        /// </summary>
        public ICommand NewLibraryCommand
        {
            get
            {
                if (_newLibraryCommand == null)
                    _newLibraryCommand = new RelayCommand(NewLibraryExecute);
                return _newLibraryCommand;
            }
        }

        public ICommand EditLibraryCommand
        {
            get
            {
                // Edit, Delete and AddLecture all need a selected library and share
                // IsLibrarySelected.
                if (_editLibraryCommand == null)
                    _editLibraryCommand = new RelayCommand(EditLibraryExecute, IsLibrarySelected);
                return _editLibraryCommand;
            }
        }

        public ICommand DeleteLibraryCommand
        {
            get
            {
                if (_deleteLibraryCommand == null)
                    _deleteLibraryCommand = new RelayCommand(DeleteLibraryExecute, IsLibrarySelected);
                return _deleteLibraryCommand;
            }
        }

        public ICommand SaveLibraryCommand
        {
            get
            {
                if (_saveLibraryCommand == null)
                    _saveLibraryCommand = new RelayCommand(SaveLibraryExecute, SaveLibraryCanExecute);
                return _saveLibraryCommand;
            }
        }

        public ICommand CancelLibraryCommand
        {
            get
            {
                if (_cancelLibraryCommand == null)
                    _cancelLibraryCommand = new RelayCommand(CancelLibraryExecute);
                return _cancelLibraryCommand;
            }
        }

        public ICommand AddLectureCommand
        {
            get
            {
                if (_addLectureCommand == null)
                    _addLectureCommand = new RelayCommand(AddLectureExecute, IsLibrarySelected);
                return _addLectureCommand;
            }
        }

        public ICommand EditLectureCommand
        {
            get
            {
                // Edit, Remove, Open and Play all act on SelectedLecture and share
                // IsLectureSelected.
                if (_editLectureCommand == null)
                    _editLectureCommand = new RelayCommand(EditLectureExecute, IsLectureSelected);
                return _editLectureCommand;
            }
        }

        public ICommand RemoveLectureCommand
        {
            get
            {
                if (_removeLectureCommand == null)
                    _removeLectureCommand = new RelayCommand(RemoveLectureExecute, IsLectureSelected);
                return _removeLectureCommand;
            }
        }

        public ICommand SaveLectureCommand
        {
            get
            {
                if (_saveLectureCommand == null)
                    _saveLectureCommand = new RelayCommand(SaveLectureExecute, SaveLectureCanExecute);
                return _saveLectureCommand;
            }
        }

        public ICommand CancelLectureCommand
        {
            get
            {
                if (_cancelLectureCommand == null)
                    _cancelLectureCommand = new RelayCommand(CancelLectureExecute);
                return _cancelLectureCommand;
            }
        }

        public ICommand OpenLectureCommand
        {
            get
            {
                if (_openLectureCommand == null)
                    _openLectureCommand = new RelayCommand(OpenLectureExecute, IsLectureSelected);
                return _openLectureCommand;
            }
        }

        public ICommand PlayLectureCommand
        {
            get
            {
                if (_playLectureCommand == null)
                    _playLectureCommand = new RelayCommand(PlayLectureExecute, IsLectureSelected);
                return _playLectureCommand;
            }
        }

        #endregion // Commands

        #region Command Methods

        private bool IsLibrarySelected()
        {
            return SelectedLibrary != null;
        }

        private bool IsLectureSelected()
        {
            return SelectedLecture != null;
        }

        #region Library

        /// <summary>
        /// A new library starts with an empty buffer and joins the catalogue only when it is saved.
        /// </summary>
        private void NewLibraryExecute()
        {
            Library = new Library();
            // With TempName null, SaveLibraryCanExecute stays false until a name is typed.
            TempName = null;
            IsAddingLibrary = true;
            // Sent to every string recipient. PlayLectureViewModel also receives it but acts only
            // on "PlayLecture" or on paths ending in .dsb or .dsbx.
            Messenger.Default.Send<string>("FocusLibraryName");
        }

        private void EditLibraryExecute()
        {
            // Library is the selected instance itself, so Save renames it in place, and TempName
            // holds the typed text until then.
            Library = SelectedLibrary;
            TempName = Library.LibraryName;
            IsAddingLibrary = false;
            Messenger.Default.Send<string>("FocusLibraryName");
        }

        private bool SaveLibraryCanExecute()
        {
            // TempName "" or null gives false, and "Maths" gives true when a library is under
            // edit.
            return Library != null && !String.IsNullOrEmpty(TempName);
        }

        private void SaveLibraryExecute()
        {
            // The name is set first so a new library enters the catalogue already named. Selecting
            // it raises FilteredLectures, and SaveRegistar runs last so the file includes it.
            Library.LibraryName = TempName;
            if (IsAddingLibrary)
            {
                Registar.Libraries.Add(Library);
                IsAddingLibrary = false;
                SelectedLibrary = Library;
            }
            SaveRegistar();
        }

        /// <summary>
        /// The library under edit is dropped, so a cancelled new library never joins the catalogue.
        /// </summary>
        private void CancelLibraryExecute()
        {
            IsAddingLibrary = false;
            // For an edited library this drops only the reference; its name is untouched because
            // TempName was never copied into it.
            Library = null;
        }

        private void DeleteLibraryExecute()
        {
            ConfirmDeleteWindow confirmDeleteWindow1 = new ConfirmDeleteWindow("Library - Warning !!", "Do you realy want to delete?");
            // Replaces the window's text with its own message followed, on a new line, by the
            // library name in quotes.
            confirmDeleteWindow1.txtPoruka.Text = confirmDeleteWindow1.Poruka + "\n" + "\"" + SelectedLibrary.LibraryName + "\"";
            if (confirmDeleteWindow1.ShowDialog() == true)
            {
                Registar.Libraries.Remove(SelectedLibrary);
                // Selects the last remaining library, or null when none are left, which disables
                // every command guarded by IsLibrarySelected.
                SelectedLibrary = Registar.Libraries.LastOrDefault();
                SaveRegistar();
            }
        }

        #endregion // Library

        #region Lecture

        /// <summary>
        /// The chosen file is read into a lecture that joins the selected library when it is saved.
        /// </summary>
        private void AddLectureExecute()
        {
            var dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "Lecture files (*.dsb)|*.dsb|Lecture package files (*.dsbx)|*.dsbx";
            // The saved default folder is used only when it is set; otherwise the dialog picks its
            // own start folder.
            if (Elrivik.Properties.Settings.Default.DefaultLecturesFolder != string.Empty)
                dlg.InitialDirectory = Elrivik.Properties.Settings.Default.DefaultLecturesFolder;

            if (dlg.ShowDialog() == true)
            {
                MyLecture = ReadMyLecture(dlg.FileName);
                // If the file cannot be read, MyLecture and TempLectureName are null.
                // IsAddingLecture is still true, but SaveLectureCanExecute stays false because
                // MyLecture is null.
                TempLectureName = MyLecture == null ? null : MyLecture.LectureName;
                IsAddingLecture = true;
            }
            else
            {
                // A cancelled dialog also drops any lecture that was already under edit.
                CancelLectureExecute();
                TempLectureName = null;
            }
            // Sent whether or not a file was chosen.
            Messenger.Default.Send<string>("FocusLectureName");
        }

        /// <summary>
        /// MyLecture(Lecture) takes only Id and CreatedDate; the rest is copied here, with the
        /// fields Contains reads kept non-null.
        /// </summary>
        private MyLecture ReadMyLecture(string path)
        {
            Lecture lecture = new LectureRepository().LoadLectureFromFileforMyLecture(path);
            if (lecture == null)
                return null;

            MyLecture myLecture = new MyLecture(lecture);
            myLecture.LectureName = lecture.LectureName ?? "";
            myLecture.Description = lecture.Description ?? "";
            // An empty Author stands in when the file has none, so the author is never null.
            myLecture.Author = lecture.Author ?? new Author();
            myLecture.Grade = lecture.Grade;
            myLecture.Subject = lecture.Subject;
            myLecture.SchoolType = lecture.SchoolType;
            myLecture.Course = lecture.Course;
            myLecture.LectureImagePath = lecture.LectureImagePath;
            myLecture.CanBeModified = lecture.CanBeModified;
            myLecture.IsPublic = lecture.IsPublic;
            myLecture.Language = lecture.Language;
            myLecture.LecturePath = path;
            // The comparison is ordinal and case-sensitive, so lesson.DSBX gives false.
            myLecture.IsPackage = Path.GetExtension(path) == ".dsbx";
            // Integer division truncates: 1536 bytes gives "1 KB", and a 500-byte file gives "0
            // KB".
            myLecture.FileSize = (new FileInfo(path).Length / 1024) + " KB";
            return myLecture;
        }

        private void EditLectureExecute()
        {
            // Same as library editing: the selected lecture is edited in place, and the name
            // changes only on Save.
            MyLecture = SelectedLecture;
            TempLectureName = MyLecture.LectureName;
            IsAddingLecture = false;
            Messenger.Default.Send<string>("FocusLectureName");
        }

        private bool SaveLectureCanExecute()
        {
            // SelectedLibrary is required because a new lecture is added to it on Save.
            return MyLecture != null && SelectedLibrary != null && !String.IsNullOrEmpty(TempLectureName);
        }

        /// <summary>
        /// The lecture is added before SaveRegistar so the file includes it. FilteredLectures is
        /// raised next because the list does not track the collection. Only then is a new lecture
        /// selected, so it is already in the rebuilt list.
        /// </summary>
        private void SaveLectureExecute()
        {
            MyLecture.LectureName = TempLectureName;
            if (IsAddingLecture)
                SelectedLibrary.MyLectures.Add(MyLecture);
            SaveRegistar();
            RaisePropertyChanged("FilteredLectures");
            if (IsAddingLecture)
            {
                IsAddingLecture = false;
                SelectedLecture = MyLecture;
            }
        }

        private void CancelLectureExecute()
        {
            IsAddingLecture = false;
            // An edited lecture keeps its name because TempLectureName is never copied into it.
            MyLecture = null;
        }

        private void RemoveLectureExecute()
        {
            ConfirmDeleteWindow confirmDeleteWindow1 = new ConfirmDeleteWindow("Lecture - Warning !!", "Do you realy want to remove?");
            // Shows the lecture name, in quotes, under the window's own message, as
            // DeleteLibraryExecute does.
            confirmDeleteWindow1.txtPoruka.Text = confirmDeleteWindow1.Poruka + "\n" + "\"" + SelectedLecture.LectureName + "\"";
            if (confirmDeleteWindow1.ShowDialog() == true)
            {
                SelectedLibrary.MyLectures.Remove(SelectedLecture);
                // The removed lecture can no longer be the selection, and clearing it disables the
                // lecture commands.
                SelectedLecture = null;
                SaveRegistar();
                RaisePropertyChanged("FilteredLectures");
            }
        }

        private void OpenLectureExecute()
        {
            // The view switches to the editor first. The path is then sent with
            // AddEditLectureViewModel as target type, so only recipients of that type receive it.
            Messenger.Default.Send<string>("GoToEditorFromMyLectures");
            Messenger.Default.Send<string, AddEditLectureViewModel>(SelectedLecture.LecturePath);
        }

        private void PlayLectureExecute()
        {
            // PlayLectureViewModel receives only this path, since the target type is given, and
            // opens it as a new LectureViewModel when it ends in .dsb or .dsbx. The view then
            // switches to the player.
            Messenger.Default.Send<string, PlayLectureViewModel>(SelectedLecture.LecturePath);
            Messenger.Default.Send<string>("GoToPlayerFromMyLectures");
        }

        #endregion // Lecture

        #region Save

        /// <summary>
        /// The file is overwritten on every change. Its folder must already exist, and MainWindow
        /// creates it at start-up.
        /// </summary>
        private void SaveRegistar()
        {
            // The whole catalogue is written each time, not just the change, so the file mirrors
            // Registar after every save. Write errors are not caught and reach the command that
            // called this.
            XmlSerializer serializer = new XmlSerializer(typeof(Registar));
            using (StreamWriter writer = new StreamWriter(_registarPath))
            {
                serializer.Serialize(writer, Registar);
            }
        }

        #endregion // Save

        #endregion // Command Methods
    }
}
