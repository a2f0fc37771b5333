/*
 * Drives the lecture editor screen. It holds the lecture being edited and three nested edit
 * workflows: didactic lecture items, schedule details, and the files attached to a detail. It also
 * holds the commands that write the lecture as XML (.dsb), unpack an opened package, or pack it
 * into a password-protected zip (.dsbx). Each child workflow copies values into Temp* properties
 * on Add or Edit, and its Save command writes them back, appending the item only in add mode.
 * Navigation arrives as messenger strings, and opening a file runs LectureRepository on a
 * BackgroundWorker and finishes in its completed handler. The dirty flag lives on the lecture
 * object, so replacing Lecture replaces it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Specialized;
using Elrivik.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;
using Elrivik.View;
using ICSharpCode.SharpZipLib.Zip;

namespace Elrivik.ViewModel
{
    /// <summary>
    /// Every setter calls MVVM Light's RaisePropertyChanged with the property name as a string
    /// literal, so renaming a property without changing its literal stops bound controls from
    /// refreshing.
    /// </summary>
    public class AddEditLectureViewModel : ViewModelBase
    {
        #region Constructor and initializer

        /// <summary>
        /// Starts at 1, the same value NewLectureItemExecute resets it to, so a new lecture item
        /// defaults to page 1.
        /// </summary>
        private int _tempPage = 1;
        /// <summary>
        /// The Temp* fields are a scratch copy of the item under edit. Add and Edit commands fill
        /// them and the form binds to them. Only the matching Save command copies them onto the
        /// model object, so Cancel only has to clear the IsAdding* flag to discard them.
        /// </summary>
        private string _tempName;
        private string _tempDescription;
        private int _tempDetailMinute;
        private string _tempDetailName;
        private string _tempDetailComment;
        private bool _tempTTFileIsInternetLink;
        /// <summary>
        /// Copied to TTFile.OrderNo as is by SaveFileExecute; no numeric parsing or range check is
        /// made anywhere in this class.
        /// </summary>
        private string _tempTTFileOrderNo;
        private string _tempTTFileDescription;
        private string _tempTTFileCopyrightNotes;
        private string _tempTTFileFilePath;
        private string _tempTTFileComment;
        /// <summary>
        /// Defaults to on; CreateNewLecture overwrites it with the value from the user settings
        /// file when that file loads.
        /// </summary>
        private bool _spellChecking = true;
       
        /// <summary>
        /// Built once by FillBookBindings; the Lecture setter matches a loaded lecture's binding to
        /// one of these instances by DisplayName, and CreateNewLecture uses element 0.
        /// </summary>
        private ObservableCollection<BookBinding> _bookBindings;
        /// <summary>
        /// Holds the repository produced by the most recent background load;
        /// worker_RunWorkerCompleted takes the loaded lecture from it.
        /// </summary>
        private LectureRepository _rep;

        public int TempPage
        {
            get { return _tempPage; }
            set { _tempPage = value; RaisePropertyChanged("TempPage"); }
        }
        public string TempName
        {
            get { return _tempName; }
            set { _tempName = value; RaisePropertyChanged("TempName"); }
        }

        public string TempDescription
        {
            get { return _tempDescription; }
            set { _tempDescription = value; RaisePropertyChanged("TempDescription"); }
        }

        public int TempDetailMinute
        {
            get { return _tempDetailMinute; }
            set { _tempDetailMinute = value; RaisePropertyChanged("TempDetailMinute"); }
        }

        public string TempDetailName
        {
            get { return _tempDetailName; }
            set { _tempDetailName = value; RaisePropertyChanged("TempDetailName"); }
        }

        public string TempDetailComment
        {
            get { return _tempDetailComment; }
            set { _tempDetailComment = value; RaisePropertyChanged("TempDetailComment"); }
        }

        public bool TempTTFileIsInternetLink
        {
            get { return _tempTTFileIsInternetLink; }
            set { _tempTTFileIsInternetLink = value; RaisePropertyChanged("TempTTFileIsInternetLink"); }
        }

        public string TempTTFileOrderNo
        {
            get { return _tempTTFileOrderNo; }
            set { _tempTTFileOrderNo = value; RaisePropertyChanged("TempTTFileOrderNo"); }
        }

        public string TempTTFileDescription
        {
            get { return _tempTTFileDescription; }
            set { _tempTTFileDescription = value; RaisePropertyChanged("TempTTFileDescription"); }
        }

        public string TempTTFileCopyrightNotes
        {
            get { return _tempTTFileCopyrightNotes; }
            set { _tempTTFileCopyrightNotes = value; RaisePropertyChanged("TempTTFileCopyrightNotes"); }
        }

        public string TempTTFileFilePath
        {
            get { return _tempTTFileFilePath; }
            set { _tempTTFileFilePath = value; RaisePropertyChanged("TempTTFileFilePath"); }
        }

        public string TempTTFileComment
        {
            get { return _tempTTFileComment; }
            set { _tempTTFileComment = value; RaisePropertyChanged("TempTTFileComment"); }
        }

        public ObservableCollection<BookBinding> BookBindings
        {
            get { return _bookBindings; }
            set { _bookBindings = value; RaisePropertyChanged("BookBindings"); }
        }

        /// <summary>
        /// Set true just before RunWorkerAsync and false first thing in worker_RunWorkerCompleted,
        /// so an indicator bound to it spans the whole background load.
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }

        private ObservableCollection<SerializableFont> _availableFonts;

        public ObservableCollection<SerializableFont> AvailableFonts
        {
            get { return _availableFonts; }
            set
            {
                // Skips the notification when the same collection instance is assigned again.
                if (_availableFonts == value) return;
                _availableFonts = value;
                RaisePropertyChanged("AvailableFonts");
            }
        }
        /// <summary>
        /// Filled in the constructor with a FontHeight instance, which is assigned here as an
        /// ObservableCollection&lt;string&gt;.
        /// </summary>
        private ObservableCollection<String> _visineFonta;

        public ObservableCollection<String> VisineFonta
        {
            get { return _visineFonta; }
            set { _visineFonta = value; RaisePropertyChanged("VisineFonta"); }
        }



        private LectureItem _selectedPage;

        public LectureItem SelectedPage
        {
            get { return _selectedPage; }
            set { _selectedPage = value; RaisePropertyChanged("SelectedPage"); }
        }
        public bool SpellChecking
        {
            get { return _spellChecking; }
            set { _spellChecking = value; RaisePropertyChanged("SpellChecking"); }
        }

        /// <summary>
        /// Registers for string messages, so navigation requests reach MessageReceived. It then
        /// starts with an empty Lecture, builds the font list and binding choices, and does these
        /// steps before any lecture arrives through the Lecture setter, which matches against both
        /// lists.
        /// </summary>
        public AddEditLectureViewModel()
        {
            Messenger.Default.Register<string>(this, MessageReceived);
            // Set through the field, not the Lecture property, because the setter reads
            // _availableFonts and _bookBindings, which are not built yet. IsDirty and Details
            // dereference this field, so it must be non-null from construction on.
            _lecture = new Lecture();

            _availableFonts = new ObservableCollection<SerializableFont>();
            // FontIndex records each family's position in the enumeration order of
            // Fonts.SystemFontFamilies; the third family enumerated gets index 2.
            int i = 0;
            SerializableFont font;
            foreach (FontFamily f in Fonts.SystemFontFamilies)
            {
                font = new SerializableFont();
                // Stores the family name as a string, which is the value the Lecture setter
                // compares when matching a loaded TitleFont.
                font.FontFamily = f.ToString();
                font.FontIndex = i;
                _availableFonts.Add(font);
                i++;
            }

            _visineFonta = new FontHeight();

            FillBookBindings();
        }
        /// <summary>
        /// Builds the fixed binding choices. The first entry has false and three empty strings, and
        /// CreateNewLecture gives it to every new lecture. Each other entry has true and three WPF
        /// pack URIs into the assembly's Images/Binding resources, differing by colour, a letter
        /// and a 0 to 2 suffix. Display names must stay unique because the Lecture setter looks up
        /// bindings by DisplayName.
        /// </summary>
        private void FillBookBindings()
        {
            _bookBindings = new ObservableCollection<BookBinding>();
            _bookBindings.Add(new BookBinding("Classic Binding", false, "", "", ""));
            _bookBindings.Add(new BookBinding("Orange - Comb Binding", true, "/Elrivik;component/Images/Binding/orange-c-0.png", "/Elrivik;component/Images/Binding/orange-c-1.png", "/Elrivik;component/Images/Binding/orange-c-2.png"));
            _bookBindings.Add(new BookBinding("Orange - Wire Binding", true, "/Elrivik;component/Images/Binding/orange-a-0.png", "/Elrivik;component/Images/Binding/orange-a-1.png", "/Elrivik;component/Images/Binding/orange-a-2.png"));
            _bookBindings.Add(new BookBinding("Orange - Twin Wire Binding", true, "/Elrivik;component/Images/Binding/orange-b-0.png", "/Elrivik;component/Images/Binding/orange-b-1.png", "/Elrivik;component/Images/Binding/orange-b-2.png"));
            _bookBindings.Add(new BookBinding("Yellow - Comb Binding", true, "/Elrivik;component/Images/Binding/yellow-c-0.png", "/Elrivik;component/Images/Binding/yellow-c-1.png", "/Elrivik;component/Images/Binding/yellow-c-2.png"));
            _bookBindings.Add(new BookBinding("Red - Comb Binding", true, "/Elrivik;component/Images/Binding/red-c-0.png", "/Elrivik;component/Images/Binding/red-c-1.png", "/Elrivik;component/Images/Binding/red-c-2.png"));
            _bookBindings.Add(new BookBinding("Red - Wire Binding", true,"/Elrivik;component/Images/Binding/red-a-0.png",  "/Elrivik;component/Images/Binding/red-a-1.png", "/Elrivik;component/Images/Binding/red-a-2.png" ));
            _bookBindings.Add(new BookBinding("Red - Twin Wire Binding", true, "/Elrivik;component/Images/Binding/red-b-0.png", "/Elrivik;component/Images/Binding/red-b-1.png", "/Elrivik;component/Images/Binding/red-b-2.png" ));
            _bookBindings.Add(new BookBinding("Green - Comb Binding", true, "/Elrivik;component/Images/Binding/green-c-0.png", "/Elrivik;component/Images/Binding/green-c-1.png", "/Elrivik;component/Images/Binding/green-c-2.png"));
            _bookBindings.Add(new BookBinding("Blue - Comb Binding", true, "/Elrivik;component/Images/Binding/blue-c-0.png", "/Elrivik;component/Images/Binding/blue-c-1.png", "/Elrivik;component/Images/Binding/blue-c-2.png"));
            _bookBindings.Add(new BookBinding("Black - Comb Binding", true, "/Elrivik;component/Images/Binding/black-c-0.png", "/Elrivik;component/Images/Binding/black-c-1.png", "/Elrivik;component/Images/Binding/black-c-2.png"));
            _bookBindings.Add(new BookBinding("Black - Wire Binding", true, "/Elrivik;component/Images/Binding/black-a-0.png", "/Elrivik;component/Images/Binding/black-a-1.png", "/Elrivik;component/Images/Binding/black-a-2.png"));
            _bookBindings.Add(new BookBinding("Black - Twin Wire Binding", true, "/Elrivik;component/Images/Binding/black-b-0.png", "/Elrivik;component/Images/Binding/black-b-1.png", "/Elrivik;component/Images/Binding/black-b-2.png"));
        }
        /// <summary>
        /// Only stores the given lecture in the field; messenger registration and the font and
        /// binding lists are set up by the parameterless constructor alone.
        /// </summary>
        public AddEditLectureViewModel(Lecture lec)
        {
            _lecture = lec;
        }
        #endregion

        #region Lecture Didactic Item Commands
        private ICommand _loadDefaultLectureItemsCommand;
        /// <summary>
        /// Each command property creates its RelayCommand on first read and returns that same
        /// instance afterwards. These are the CommandWpf RelayCommands, which re-query their
        /// CanExecute delegates through WPF's CommandManager, so enabled states update without
        /// explicit calls.
        /// </summary>
        public ICommand LoadDefaultLectureItemsCommand
        {
            get
            {
                if (_loadDefaultLectureItemsCommand == null)
                {
                    _loadDefaultLectureItemsCommand = new RelayCommand(LoadDefaultLectureItemsExecute, LoadDefaultLectureItemsCanExecute);
                }
                return _loadDefaultLectureItemsCommand;
            }
        }

        private bool LoadDefaultLectureItemsCanExecute()
        {
            return true;
        }

        /// <summary>
        /// After confirmation, replaces the lecture's whole LectureItems collection with the one
        /// read from the user settings XML. LectureItems_CollectionChanged is attached to the new
        /// collection because a subscription on the old collection does not carry over. IsDirty is
        /// set whenever the user confirms, even when the file is missing or fails to load.
        /// </summary>
        private void LoadDefaultLectureItemsExecute()
        {
            // The dialog's title label and message text are overwritten after construction,
            // building on its Naslov and Poruka values, and the buttons are relabelled Yes and No.
            ConfirmDeleteWindow wdl = new ConfirmDeleteWindow("Warning !!", "All Didactic Items will be replaced?");
            wdl.lblNaslov.Content = "Didactic Items - " + wdl.Naslov;
            wdl.txtPoruka.Text = wdl.Poruka + "\nAre you sure?"; wdl.btnOk.Content = "Yes"; wdl.btnCancel.Content = "No";
            if (wdl.ShowDialog() == true)
            {
                // Load System defaults
                string pathToUserFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                // Builds the user settings path under LocalApplicationData from a fixed subfolder
                // and user.xml; CreateNewLecture and worker_RunWorkerCompleted build the same
                // path, so all three must change together.
                pathToUserFolder = System.IO.Path.Combine(pathToUserFolder, "Lanvarel\\Dsb");
                pathToUserFolder = System.IO.Path.Combine(pathToUserFolder, "user.xml");
                
                // Ucitaj Lecture Items iz korisnickog fajla i sacuvaj LectureItemu
                if (File.Exists(pathToUserFolder) == true)
                {
                    User usr = new User();
                    try
                    {
                        // A malformed or incompatible file makes Deserialize throw into the catch
                        // before the assignment below, so the lecture's items stay as they were.
                        XmlSerializer serializer = new XmlSerializer(typeof(User));
                        using (TextReader reader = new StreamReader(pathToUserFolder))
                        {
                            usr = (User)serializer.Deserialize(reader);
                            reader.Close();
                        }
                        this.Lecture.LectureItems = usr.LectureItems;
                        // Once attached, adding or removing items through the UI marks the lecture
                        // dirty and calls GetLectureItemsByNumber.
                        this.Lecture.LectureItems.CollectionChanged += LectureItems_CollectionChanged;
                    }
                    catch (Exception)
                    {
                        ErrorWindow wnd = new ErrorWindow("Error", "Can't load user settings file");
                        wnd.ShowDialog();
                    }
                }
                // Sits outside the file check, so confirming always marks the lecture as changed.
                this.IsDirty = true;
            }
        }

        private ICommand _newLectureItemCommand;
        public ICommand NewLectureItemCommand
        {
            get
            {
                if (_newLectureItemCommand == null)
                {
                    _newLectureItemCommand = new RelayCommand(NewLectureItemExecute, NewLectureItemCanExecute);
                }
                return _newLectureItemCommand;
            }
        }

        private bool NewLectureItemCanExecute()
        {
            return true;
        }

        /// <summary>
        /// Starts an add: a fresh LectureItem becomes the edit target, the Temp fields are cleared
        /// with the page back at 1, and IsAddingLectureItem switches the form into add mode.
        /// Nothing joins the lecture until SaveLectureItemExecute runs.
        /// </summary>
        private void NewLectureItemExecute()
        {
            this.LectureItem = new LectureItem();
            this.TempDescription = null;
            this.TempName = null;
            this.TempPage = 1;
            this.IsAddingLectureItem = true;
            this.Title1 = "New Lecture Didactic Item";
        }

        private ICommand _deleteLectureItemCommand;
        public ICommand DeleteLectureItemCommand
        {
            get
            {
                if (_deleteLectureItemCommand == null)
                {
                    _deleteLectureItemCommand = new RelayCommand(DeleteLectureItemExecute, DeleteLectureItemCanExecute);
                }
                return _deleteLectureItemCommand;
            }
        }
        /// <summary>
        /// Edit and delete are enabled only while an item is selected.
        /// </summary>
        private bool DeleteLectureItemCanExecute()
        {
            if (SelectedLectureItem != null)
                return true;
            else
                return false;
        }
        /// <summary>
        /// After confirmation, removes the selected item and selects the last remaining one, so
        /// edit and delete stay enabled while items remain. If LectureItems_CollectionChanged is
        /// attached to this collection, the removal also marks the lecture dirty.
        /// </summary>
        private void DeleteLectureItemExecute()
        {
            ConfirmDeleteWindow wdl = new ConfirmDeleteWindow("Warning !!", "Do you realy want to delete?");
            wdl.lblNaslov.Content = "Didactic Item - " + wdl.Naslov;
            // The item's name is appended in quotes below the dialog's own message.
            wdl.txtPoruka.Text = wdl.Poruka + "\n\"" + this.SelectedLectureItem.Name + "\"";
            if (wdl.ShowDialog() == true)
            {
                this.Lecture.LectureItems.Remove(SelectedLectureItem);
                if (Lecture.LectureItems.Count > 0)
                {
                    this.SelectedLectureItem = Lecture.LectureItems[Lecture.LectureItems.Count - 1];
                }
            }
        }

        private ICommand _editLectureItemCommand;
        public ICommand EditLectureItemCommand
        {
            get
            {
                if (_editLectureItemCommand == null)
                {
                    _editLectureItemCommand = new RelayCommand(EditLectureItemExecute, EditLectureItemCanExecute);
                }
                return _editLectureItemCommand;
            }
        }
        private bool EditLectureItemCanExecute()
        {
            if (SelectedLectureItem != null)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Points LectureItem at the selected instance itself, not a copy. The edits wait in the
        /// Temp fields and are written straight into the item already in the list when Save runs.
        /// </summary>
        private void EditLectureItemExecute()
        {
            IsAddingLectureItem = false;
            LectureItem = SelectedLectureItem;
            TempName = LectureItem.Name;
            TempDescription = LectureItem.Description;
            TempPage = LectureItem.Page;
            Title1 = "Edit Lecture Didactic Item";
        }

        private ICommand _saveLectureItemCommand;
        public ICommand SaveLectureItemCommand
        {
            get
            {
                if (_saveLectureItemCommand == null)
                {
                    _saveLectureItemCommand = new RelayCommand(SaveLectureItemExecute, SaveLectureItemCanExecute);
                }
                return _saveLectureItemCommand;
            }
        }
        /// <summary>
        /// Requires an edit target and a name of non-zero length; a name of only spaces passes
        /// because only Length is checked.
        /// </summary>
        private bool SaveLectureItemCanExecute()
        {
            if (LectureItem != null && this.TempName != null && this.TempName.Length > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Copies the Temp values onto LectureItem. In add mode it then appends the item and
        /// selects the last element, which is the one just appended. GetLectureItemsByNumber is
        /// called in both add and edit mode, after any append.
        /// </summary>
        private void SaveLectureItemExecute()
        {
            Lecture.IsDirty = true;
            LectureItem.Name = TempName;
            LectureItem.Description = TempDescription;
            LectureItem.Page = TempPage;

            if (IsAddingLectureItem)
            {
                Lecture.LectureItems.Add(LectureItem);
                IsAddingLectureItem = false;
                if (Lecture.LectureItems.Count > 0)
                {
                    this.SelectedLectureItem = Lecture.LectureItems[Lecture.LectureItems.Count - 1];
                }
            }
            Lecture.GetLectureItemsByNumber();
        }
        #endregion       
        
        #region Lecture Item Commands

        /// <summary>
        /// Notifies only on a real change, so reassigning the same item raises no PropertyChanged.
        /// </summary>
        public LectureItem SelectedLectureItem
        {
            get { return selectedLectureItem; }
            set
            {
                if (selectedLectureItem != value)
                {
                    selectedLectureItem = value;
                    RaisePropertyChanged("SelectedLectureItem");
                }
            }
        }
        #region cancel lectur item
        private ICommand _cancelLectureItemCommand;
        public ICommand CancelLectureItemCommand
        {
            get
            {
                if (_cancelLectureItemCommand == null)
                {
                    _cancelLectureItemCommand = new RelayCommand(CancelLectureItemExecute, CancelLectureItemCanExecute);
                }
                return _cancelLectureItemCommand;
            }
        }
        private bool CancelLectureItemCanExecute()
        {
            return true;
        }

        /// <summary>
        /// Only leaves add mode. LectureItem and the Temp fields keep their values, and the model
        /// item is unchanged because edits reach it only through SaveLectureItemExecute.
        /// </summary>
        private void CancelLectureItemExecute()
        {
            IsAddingLectureItem = false;
        }
        #endregion
        #endregion

        #region Actors Commands
        #region Load and Empty Logo
        private ICommand _unPackToFolder;
        public ICommand UnPackToFolder
        {
            get
            {
                if (_unPackToFolder == null)
                {
                    _unPackToFolder = new RelayCommand(UnPackToFolderExecute, UnPackToFolderCanExecute);
                }
                return _unPackToFolder;
            }
        }
        /// <summary>
        /// Enabled only while the open document is a .dsbx package, which IsDsbx derives from
        /// DocumentName's extension on each read.
        /// </summary>
        private bool UnPackToFolderCanExecute()
        {
            return this.IsDsbx;
        }
        /// <summary>
        /// Turns an opened package into a plain lecture. Every local path in the lecture is
        /// rewritten to the folder chosen in the dialog, and the lecture is written there as XML
        /// with PackedPath cleared. The files in the folder PackedPath named are then copied beside
        /// it, overwriting same-named files. The lecture object itself is modified, not a copy.
        /// </summary>
        private void UnPackToFolderExecute()
        {
            Lecture lec = this.Lecture;
            Microsoft.Win32.SaveFileDialog fajl = new Microsoft.Win32.SaveFileDialog();
            fajl.DefaultExt = ".dsb"; fajl.Title = "Unpacking Lecture file - Creating Lecture file (.dsb)";
            fajl.Filter = "Lecture files (.dsb)|*.dsb";
            if (Elrivik.Properties.Settings.Default.DefaultLecturesFolder != string.Empty)
                fajl.InitialDirectory = Elrivik.Properties.Settings.Default.DefaultLecturesFolder;
            if (fajl.ShowDialog() == true)
            {
                try
                {
                    // Only each old path's file name survives: choosing D:\Lec\a.dsb turns
                    // C:\Tmp\x\pic.png into D:\Lec\pic.png. An empty path gives an empty file
                    // name, and Combine then returns just the folder; a null path makes Combine
                    // throw into the error dialog.
                    lec.LectureImagePath = Path.Combine(Path.GetDirectoryName(fajl.FileName), Path.GetFileName(lec.LectureImagePath));
                    lec.PublisherLogoPath = Path.Combine(Path.GetDirectoryName(fajl.FileName), Path.GetFileName(lec.PublisherLogoPath));
                        lec.Author.ImagePath = Path.Combine(Path.GetDirectoryName(fajl.FileName), Path.GetFileName(lec.Author.ImagePath));
                    foreach (TTableDetail d in lec.TTdetails)
                    {
                        foreach (TTFile f in d.TTfiles)
                        {
                            // Internet links keep their value; only local attachments are moved,
                            // and one with no file name part becomes an empty string instead of
                            // the folder path.
                            if (f.IsInternetLink == false)
                            {
                                if (Path.GetFileName(f.FilePath) != string.Empty)
                                    f.FilePath = Path.Combine(Path.GetDirectoryName(fajl.FileName), Path.GetFileName(f.FilePath));
                                else
                                    f.FilePath = "";
                            }
                            
                         }
                    }
                      // Attached images and other files

                        string adresa = lec.PackedPath;
                        // Cleared before serializing so the written .dsb does not refer to the
                        // extraction folder; the old value is kept in adresa for the copy below.
                        lec.PackedPath = "";
                        XmlSerializer serializer = new XmlSerializer(this.Lecture.GetType());
                        using (StreamWriter writer = new StreamWriter(fajl.FileName))
                        {
                            serializer.Serialize(writer, lec);
                            writer.Close();
                        }

                        string ciljuj = Path.GetDirectoryName(fajl.FileName);

                        // If that folder no longer exists the XML is still written, but no files
                        // are copied.
                        if (Directory.Exists(adresa) == true)
                        {
                            // GetFiles without a search option lists only the top level, so files
                            // in subfolders are not copied.
                            String[] files = Directory.GetFiles(adresa);
                            foreach (String file in files)
                            {
                                String destFname = Path.GetFileName(file);
                                String fname = Path.Combine(ciljuj, destFname);
                                File.Copy(file, fname, true);
                            }
                        }
                        try
                        {
                            // Deletes a file named index.dsb from the target folder, the entry
                            // name SaveDsbxExecute gives the packed lecture XML; any failure here
                            // is swallowed.
                            File.Delete(Path.Combine(Path.GetDirectoryName(fajl.FileName), "index.dsb"));
                        }
                        catch (Exception) { }
                    
                    // Reached only if every step above succeeded; any exception skips it and shows
                    // the error window and the full exception text.
                    InfoWindow wnd2 = new InfoWindow("Saving", "Lecture saved");
                    wnd2.ShowDialog();
                }
                catch (Exception ex)
                {
                    ErrorWindow err = new ErrorWindow("Error !", "Sorry, Can't unpack file");
                    err.ShowDialog();
                    MessageBox.Show(ex.ToString());
                }
            }
        }

        private ICommand _emptyLogoCommand;
        public ICommand EmptyLogoCommand
        {
            get
            {
                if (_emptyLogoCommand == null)
                {
                    _emptyLogoCommand = new RelayCommand(EmptyLogoExecute, EmptyLogoCanExecute);
                }
                return _emptyLogoCommand;
            }
        }
        private bool EmptyLogoCanExecute()
        {
            return true;
        }

        /// <summary>
        /// Clears the logo path to an empty string; Pack then skips the logo because File.Exists is
        /// false for an empty path.
        /// </summary>
        private void EmptyLogoExecute()
        {
            this.Lecture.PublisherLogoPath = "";
        }

        private ICommand _emptyImageCommand;
        public ICommand EmptyImageCommand
        {
            get
            {
                if (_emptyImageCommand == null)
                {
                    _emptyImageCommand = new RelayCommand(EmptyImageExecute, EmptyImageCanExecute);
                }
                return _emptyImageCommand;
            }
        }
        private bool EmptyImageCanExecute()
        {
            return true;
        }
        private void EmptyImageExecute()
        {
            this.Lecture.LectureImagePath = "";
        }

        private ICommand _loadImageCommand;
        public ICommand LoadImageCommand
        {
            get
            {
                if (_loadImageCommand == null)
                {
                    _loadImageCommand = new RelayCommand(LoadImageExecute, LoadImageCanExecute);
                }
                return _loadImageCommand;
            }
        }

        private bool LoadImageCanExecute()
        {
            return true;
        }

        /// <summary>
        /// Stores only the chosen path; the image is not read here, so the catch covers just the
        /// property assignment. Pack and UnPackToFolderExecute later read the file from this path.
        /// </summary>
        private void LoadImageExecute()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            dlg.Filter = "Jpg files (*.jpg)|*.jpg|Bmp Files (*.bmp)|*.bmp|Png Files (*.png)|*.png";
            if (dlg.ShowDialog() == true)
            {
                try
                {
                    this.Lecture.LectureImagePath = dlg.FileName;
                }
                catch (Exception)
                {
                    ErrorWindow err = new ErrorWindow("Error !", "Can't load image file");
                    err.ShowDialog();
                }
            }
        }


        private ICommand _loadLogoCommand;
        public ICommand LoadLogoCommand
        {
            get
            {
                if (_loadLogoCommand == null)
                {
                    _loadLogoCommand = new RelayCommand(LoadLogoExecute, LoadLogoCanExecute);
                }
                return _loadLogoCommand;
            }
        }

        private bool LoadLogoCanExecute()
        {
            return true;
        }

        /// <summary>
        /// Same as LoadImageExecute for the publisher logo, but without an initial folder, so the
        /// dialog opens at its own default location.
        /// </summary>
        private void LoadLogoExecute()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "Jpg files (*.jpg)|*.jpg|Bmp Files (*.bmp)|*.bmp|Png Files (*.png)|*.png";
            if (dlg.ShowDialog() == true)
            {
                try
                {
                    this.Lecture.PublisherLogoPath = dlg.FileName;
                }
                catch (Exception)
                {
                    ErrorWindow err = new ErrorWindow("Error !", "Can't load image file");
                    err.ShowDialog();
                }
            }
        }
        #endregion Load and Empty Logo
        #endregion

        #region Save, NewSave, SaveAs and Cancel Lecture Commands
        #region Choose associated file
        private ICommand _chooseAssociatedFileCommand;
        public ICommand ChooseAssociatedFileCommand
        {
            get
            {
                if (_chooseAssociatedFileCommand == null)
                {
                    _chooseAssociatedFileCommand = new RelayCommand(ChooseAssociatedExecute, ChooseAssociatedCanExecute);
                }
                return _chooseAssociatedFileCommand;
            }
        }
        private bool ChooseAssociatedCanExecute()
        {
            return true;
        }

        /// <summary>
        /// Writes the chosen path straight onto TTFile, the attachment being added or edited,
        /// instead of a Temp field, so it is on the model at once rather than waiting for
        /// SaveFileExecute. If no attachment is being edited, TTFile is null and the assignment
        /// throws into the catch.
        /// </summary>
        private void ChooseAssociatedExecute()
        {
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            // The first filter entry accepts all files, so the dialog itself does not keep
            // executables out; the extension check below does that.
            ofd.Filter = "All Files |*.*|Picture Files|*.jpg;*.jpeg;*.wmf;*.gif;*.tiff;*.bmp;*.png|Movie Files |*.avi;*.wmv;*.mov;*.mpeg;*.mp4;*.flv;*.3gp;*.mkv|Audio Files |*.wma;*.mp3;*.mid;*.midi;*.kar;*.wav;*.ogg|Office Files|*.doc;*.docx;*.xls;*.xlsx;*.ppt;*.pptx|Acrobat Reader Files|*.pdf";
            ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (ofd.ShowDialog() == true)
            {
                // Lowercased with the invariant culture so that Tool.EXE and tool.exe are both
                // refused; only the extension is examined, never the file content.
                string extension = Path.GetExtension(ofd.FileName).ToLowerInvariant();
                if (extension == ".exe" || extension == ".com" || extension == ".bat" || extension == ".dll")
                {
                    InfoWindow wnd = new InfoWindow("Info", "You can't attach executable files!");
                    wnd.ShowDialog();
                    return;
                }
                else
                {
                    try
                    {
                        this.TTFile.FilePath = ofd.FileName;
                        this.IsDirty = true;
                    }
                    catch (Exception)
                    {
                        ErrorWindow err = new ErrorWindow("Error !", "Can't load file!");
                        err.ShowDialog();
                    }
                }
            }
        }

        #endregion Choose associated file

        #region Save Command
        private ICommand _saveCommand;
        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new RelayCommand(SaveCommandExecute, SaveCommandCanExecute);
                }
                return _saveCommand;
            }
        }
        /// <summary>
        /// Disabled for packages, for which only unpacking or packing apply, and for a clean
        /// lecture. It is enabled only when IsDirty is true, which reads the current lecture's own
        /// flag.
        /// </summary>
        private bool SaveCommandCanExecute()
        {
            if (this.IsDsbx)
            {
                return false;
            }
            else
            {
                if (IsDirty)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Requires a lecture name first. The literal "Untitled Lecture", set by the field
        /// initializer and by CreateNewLecture, marks a never-saved document. That case prompts for
        /// a path; otherwise the file at DocumentName is overwritten in place. IsDirty is cleared
        /// only after a successful write.
        /// </summary>
        private void SaveCommandExecute()
        {
            if (ProveraImenaLekcije() == false)
                return;
            if (this.DocumentName == "Untitled Lecture")
            {

                Microsoft.Win32.SaveFileDialog fajl = new Microsoft.Win32.SaveFileDialog();
                fajl.DefaultExt = ".dsb"; fajl.Title = "Creating lecture file (.dsb)";
                fajl.Filter = "Lecture files (.dsb)|*.dsb";
                if (Elrivik.Properties.Settings.Default.DefaultLecturesFolder != string.Empty)
                    fajl.InitialDirectory = Elrivik.Properties.Settings.Default.DefaultLecturesFolder;
                if (fajl.ShowDialog() == true)
                {
                    try
                    {
                        // The serializer is built from the lecture's runtime type, so the members
                        // written are those of the actual object's class.
                        XmlSerializer serializer = new XmlSerializer(this.Lecture.GetType());
                        using (StreamWriter writer = new StreamWriter(fajl.FileName))
                        {
                            serializer.Serialize(writer, this.Lecture);
                            writer.Close();
                        }
                        // From now on the document counts as saved, so the next Save writes to
                        // this path without asking.
                        DocumentName = fajl.FileName;
                        InfoWindow wnd = new InfoWindow("Saving", "Lecture saved");
                        wnd.ShowDialog();
                        IsDirty = false;
                    }
                    catch (Exception ex)
                    {
                        ErrorWindow err = new ErrorWindow("Error !", "Sorry, Can't save file");
                        err.ShowDialog();
                        MessageBox.Show(ex.ToString());
                    }
                }
            }
            else
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(this.Lecture.GetType());
                    using (StreamWriter writer = new StreamWriter(DocumentName))
                    {
                        serializer.Serialize(writer, this.Lecture);
                        writer.Close();
                    }
                    InfoWindow wnd = new InfoWindow("Saving", "Lecture saved");
                    wnd.ShowDialog();
                    IsDirty = false;
                }
                catch (Exception ex)
                {
                    ErrorWindow err = new ErrorWindow("Error !", "Sorry, Can't save file");
                    err.ShowDialog();
                    MessageBox.Show(ex.ToString());
                }
            }
        }
        #endregion Save Command

        #region Save As Command
        private ICommand _saveAsCommand;
        public ICommand SaveAsCommand
        {
            get
            {
                if (_saveAsCommand == null)
                {
                    _saveAsCommand = new RelayCommand(SaveAsCommandExecute, SaveAsCommandCanExecute);
                }
                return _saveAsCommand;
            }
        }

        /// <summary>
        /// Disabled while a .dsbx package is open, matching SaveCommandCanExecute.
        /// </summary>
        private bool SaveAsCommandCanExecute()
        {
            if (this.IsDsbx)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Performs the same write as the first-save branch of SaveCommandExecute and moves
        /// DocumentName to the new path; IsDirty is left as it was.
        /// </summary>
        private void SaveAsCommandExecute()
        {
            if (ProveraImenaLekcije() == false)
                return;
            Microsoft.Win32.SaveFileDialog fajl = new Microsoft.Win32.SaveFileDialog();
            fajl.DefaultExt = ".dsb"; fajl.Title = "Save Lecture file as - Creating lecture file (.dsb)";
            fajl.Filter = "Lecture files (.dsb)|*.dsb";
            if (Elrivik.Properties.Settings.Default.DefaultLecturesFolder != string.Empty)
                fajl.InitialDirectory = Elrivik.Properties.Settings.Default.DefaultLecturesFolder;
            if (fajl.ShowDialog() == true)
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(this.Lecture.GetType());
                    using (StreamWriter writer = new StreamWriter(fajl.FileName))
                    {
                        serializer.Serialize(writer, this.Lecture);
                        writer.Close();
                    }
                    DocumentName = fajl.FileName;
                    InfoWindow wnd = new InfoWindow("Saving", "Lecture saved");
                    wnd.ShowDialog();
                }
                catch (Exception ex)
                {
                    ErrorWindow err = new ErrorWindow("Error !", "Sorry, Can't save file");
                    err.ShowDialog();
                    MessageBox.Show(ex.ToString());
                }
            }
        }
        #endregion Save As Command

        #region Save Packed Command
        private ICommand _saveDsbxCommand;
        public ICommand SaveDsbxCommand
        {
            get
            {
                if (_saveDsbxCommand == null)
                {
                    _saveDsbxCommand = new RelayCommand(SaveDsbxExecute, SaveDsbxCanExecute);
                }
                return _saveDsbxCommand;
            }
        }

        /// <summary>
        /// Always enabled; the lecture name check happens inside SaveDsbxExecute.
        /// </summary>
        private bool SaveDsbxCanExecute()
        {
                return true;
        }

        /// <summary>
        /// Makes sure a PackAndGo folder exists in Documents as the dialog's default target. The
        /// configured DefaultPackAndGoFolder replaces that default when it is set. It then hands
        /// the chosen path to Pack. If the folder cannot be created an error is shown, but the
        /// dialog still opens.
        /// </summary>
        private void SaveDsbxExecute()
        {
            if (ProveraImenaLekcije() == false)
                return;
            string pathToUserFolderDocuments = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            bool isExists = System.IO.Directory.Exists(System.IO.Path.Combine(pathToUserFolderDocuments, "PackAndGo"));
            if (!isExists)
            {
                try
                {
                    Directory.CreateDirectory(Path.Combine(pathToUserFolderDocuments, "PackAndGo"));
                }
                catch (Exception)
                {
                    ErrorWindow errPG = new ErrorWindow("Error - Save to package file...!", "Can't create directory!");
                    errPG.ShowDialog();
                }
            }

            Microsoft.Win32.SaveFileDialog fajl = new Microsoft.Win32.SaveFileDialog();
            fajl.DefaultExt = ".dsbx"; fajl.InitialDirectory = pathToUserFolderDocuments; fajl.Title = "Creating package file";
            fajl.Filter = "Package files (*.dsbx)|*.dsbx";
            if (Elrivik.Properties.Settings.Default.DefaultPackAndGoFolder != string.Empty)
                fajl.InitialDirectory = Elrivik.Properties.Settings.Default.DefaultPackAndGoFolder;
            try
            {
                if (fajl.ShowDialog() == true)
                {
                    // pathToUserFolderDocuments is reused from here on to hold the chosen package
                    // path.
                    pathToUserFolderDocuments = fajl.FileName;

                    // For D:\Packs\lec.dsbx this gives D:\Packs\index.dsb; Pack uses only its file
                    // name, index.dsb, as the zip entry name for the lecture XML.
                    string indexfile = Path.Combine(Path.GetDirectoryName(pathToUserFolderDocuments), "index.dsb");

                    // Pack shows its own error window and rethrows on failure, so failures also
                    // reach the catch below and skip the success message.
                    this.Pack(pathToUserFolderDocuments, indexfile);

                    InfoWindow infSP = new InfoWindow("Info - Saving .dsbx file", "Package File saved!");
                    infSP.ShowDialog();
                }
            }
            catch (Exception)
            {
                ErrorWindow err = new ErrorWindow("Error !", "Sorry, Can't save file");
                err.ShowDialog();
            }
        }
        #endregion Save Packed Command

        #region CANCEL Command 
        private ICommand _cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new RelayCommand(CancelCommandExecute, CancelCommandCanExecute);
                }
                return _cancelCommand;
            }
        }

        private bool CancelCommandCanExecute()
        {
            return true;
        }

        /// <summary>
        /// Leaves the editor by sending "GoHome" through the messenger and clearing the add and
        /// edit flags. With unsaved changes it asks Yes/No/Cancel. Cancel stays, and No discards by
        /// clearing IsDirty. Yes always prompts for a .dsb path, even if the document already has
        /// one, and leaves only after a successful write. Closing that dialog or a failed write
        /// keeps the editor open.
        /// </summary>
        private void CancelCommandExecute()
        {
            if (this.IsDirty)
            {
                MessageBoxResult dialog;
                dialog = MessageBox.Show("Do you want to save Lecture?", "Warning", MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                if (dialog == MessageBoxResult.Cancel)
                {
                    return;
                }
                else if (dialog == MessageBoxResult.No)
                {
                    this.IsDirty = false;
                    // IsDirty is cleared before the message is sent, so anything reacting to
                    // "GoHome" already sees a clean lecture.
                    Messenger.Default.Send<string>("GoHome");
                    IsAdding = false;
                    IsEditing = false;
                    return;
                }
                else if (dialog == MessageBoxResult.Yes)
                {
                    Microsoft.Win32.SaveFileDialog fajl = new Microsoft.Win32.SaveFileDialog();
                    fajl.DefaultExt = ".dsb"; fajl.Title = "Document is not saved - Creating lecture file (.dsb)";
                    fajl.Filter = "Lecture files (.dsb)|*.dsb";
                    if (Elrivik.Properties.Settings.Default.DefaultLecturesFolder != string.Empty)
                        fajl.InitialDirectory = Elrivik.Properties.Settings.Default.DefaultLecturesFolder;
                    if (fajl.ShowDialog() == true)
                    {
                        try
                        {
                            XmlSerializer serializer = new XmlSerializer(this.Lecture.GetType());
                            using (StreamWriter writer = new StreamWriter(fajl.FileName))
                            {
                                serializer.Serialize(writer, this.Lecture);
                                writer.Close();
                            }
                            // The flags are cleared before "GoHome" is sent, only after the write
                            // has succeeded.
                            this.IsAdding = false; this.IsEditing = false; this.IsDirty = false;
                            Messenger.Default.Send<string>("GoHome");
                        }
                        catch (Exception ex)
                        {
                            ErrorWindow err = new ErrorWindow("Error !", "Sorry, Can't save .dsb file");
                            err.ShowDialog();
                            MessageBox.Show(ex.ToString());
                        }
                    }
                }
            }
            else
            {
                Messenger.Default.Send<string>("GoHome");
                IsAdding = false;
                IsEditing = false;
            }
        }
        #endregion
        #endregion Save Lecture Commands

        #region Lecture Schedule Items Commands
        #region Add Command
        private ICommand _addDetailCommand;
        public ICommand AddDetailCommand
        {
            get
            {
                if (_addDetailCommand == null)
                {
                    _addDetailCommand = new RelayCommand(AddDetailExecute, CanAddDetailExecute);
                }
                return _addDetailCommand;
            }
        }
        private bool CanAddDetailExecute()
        {
            return true;
        }
        /// <summary>
        /// Starts adding a schedule item: a new TTableDetail becomes the edit target, and the Temp
        /// detail fields are reset, with minutes at 0. Title is the heading shared with the
        /// attachment form. Nothing reaches Details until SaveDetailExecute runs.
        /// </summary>
        private void AddDetailExecute()
        {
            IsAddingDetail = true;
            Title = "New Schedule Item";
            Detail = new TTableDetail();
            TempDetailName = null;
            TempDetailComment = null;
            TempDetailMinute = 0;
        }
        #endregion

        #region Edit Command
        private ICommand _editDetailCommand;
        public ICommand EditDetailCommand
        {
            get
            {
                if (_editDetailCommand == null)
                {
                    _editDetailCommand = new RelayCommand(EditDetailExecute, EditDetailCanExecute);
                }
                return _editDetailCommand;
            }
        }
        private bool EditDetailCanExecute()
        {
            if (SelectedDetail != null)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Points Detail at the selected instance itself, so Save later writes into the item
        /// already in the schedule instead of adding a copy.
        /// </summary>
        private void EditDetailExecute()
        {
            IsAddingDetail = false;
            Detail = SelectedDetail;
            this.TempDetailMinute = Detail.Minute;
            this.TempDetailName = Detail.Name;
            this.TempDetailComment = Detail.Comment;
            Title = "Edit Schedule Item";
        }
        #endregion

        #region Delete Command
        private ICommand _deleteDetailCommand;
        public ICommand DeleteDetailCommand
        {
            get
            {
                if (_deleteDetailCommand == null)
                {
                    _deleteDetailCommand = new RelayCommand(DeleteDetailExecute, CanDeleteDetailExecute);
                }
                return _deleteDetailCommand;
            }
        }
        /// <summary>
        /// A schedule item can be deleted only when its TTfiles list is empty, so each of its
        /// attachments must be deleted through DeleteFileCommand first.
        /// </summary>
        private bool CanDeleteDetailExecute()
        {
            if (SelectedDetail != null && SelectedDetail.TTfiles.Count == 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// After confirmation, removes the selected detail from Details, which is the lecture's
        /// TTdetails collection, and marks the lecture dirty; SelectedDetail is not reassigned
        /// here.
        /// </summary>
        private void DeleteDetailExecute()
        {
            ConfirmDeleteWindow wdl = new ConfirmDeleteWindow("Lecture Schedule - Warning !!", "Do you realy want to delete?");
            wdl.txtPoruka.Text = wdl.Poruka + "\n\"" + this.SelectedDetail.Name + "\"";
            if (wdl.ShowDialog() == true)
            {
                Details.Remove(SelectedDetail); IsDirty = true;
            }
        }
        #endregion

        #region Save Command

        private ICommand _saveDetailCommand;
        public ICommand SaveDetailCommand
        {
            get
            {
                if (_saveDetailCommand == null)
                {
                    _saveDetailCommand = new RelayCommand(SaveDetailExecute, SaveDetailCanExecute);
                }
                return _saveDetailCommand;
            }
        }
        /// <summary>
        /// Requires an edit target and a name of non-zero length, as with lecture items.
        /// </summary>
        private bool SaveDetailCanExecute()
        {
            if (Detail != null && TempDetailName != null && TempDetailName.Length > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Copies the Temp values onto Detail; TempDetailMinute is copied as is with no range
        /// check. Details and Lecture.TTdetails are the same collection, so after Add the last
        /// element of TTdetails is the new detail, and selecting it enables AddFileCommand for it.
        /// </summary>
        private void SaveDetailExecute()
        {
            Lecture.IsDirty = true;
            Detail.Name = TempDetailName;
            Detail.Comment = TempDetailComment;
            Detail.Minute = TempDetailMinute;

            if (IsAddingDetail)
            {
                Details.Add(Detail);
                IsAddingDetail = false;
                if (Lecture.TTdetails.Count > 0)
                {
                    this.SelectedDetail = Lecture.TTdetails[Lecture.TTdetails.Count - 1];
                }
            }
        }
        #endregion

        #region Cancel Command

        private ICommand _cancelDetailCommand;
        public ICommand CancelDetailCommand
        {
            get
            {
                if (_cancelDetailCommand == null)
                {
                    _cancelDetailCommand = new RelayCommand(CancelDetailExecute, CancelDetailCanExecute);
                }
                return _cancelDetailCommand;
            }
        }
        private bool CancelDetailCanExecute()
        {
            return true;
        }
        /// <summary>
        /// Only leaves add mode; Detail and the Temp fields keep their values and the schedule is
        /// unchanged.
        /// </summary>
        private void CancelDetailExecute()
        {
            IsAddingDetail = false;
        }
        #endregion

        #region LECTURE SCHEDULE FILE commands
        #region cancel
        private ICommand _cancelFileCommand;
        public ICommand CancelFileCommand
        {
            get
            {
                if (_cancelFileCommand == null)
                {
                    _cancelFileCommand = new RelayCommand(CancelFileExecute, CancelFileCanExecute);
                }
                return _cancelFileCommand;
            }
        }
        private bool CancelFileCanExecute()
        {
            return true;
        }
        /// <summary>
        /// Only leaves add mode; a path already chosen through ChooseAssociatedFileCommand stays on
        /// TTFile.
        /// </summary>
        private void CancelFileExecute()
        {
            IsAddingFile = false;
        }
        #endregion

        #region ADD command
        private ICommand _addFileCommand;
        public ICommand AddFileCommand
        {
            get
            {
                if (_addFileCommand == null)
                {
                    _addFileCommand = new RelayCommand(AddFileExecute, AddFileCanExecute);
                }
                return _addFileCommand;
            }
        }
        /// <summary>
        /// Attachments belong to a detail, so adding needs one selected; SaveFileExecute appends to
        /// whichever detail is selected when it runs.
        /// </summary>
        private bool AddFileCanExecute()
        {
            if (SelectedDetail != null)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Starts adding an attachment with a fresh TTFile and cleared Temp fields, the link flag
        /// off. The file path is not among them because ChooseAssociatedFileCommand writes it
        /// directly onto this TTFile.
        /// </summary>
        private void AddFileExecute()
        {
            IsAddingFile = true;
            Title = "New Associated Text and File";
            TTFile = new TTFile();
            TempTTFileComment = null;
            TempTTFileCopyrightNotes = null;
            TempTTFileDescription = null;
            TempTTFileIsInternetLink = false;
            TempTTFileOrderNo = null;
        }
        #endregion

        #region EDIT command

        private ICommand _editFileCommand;
        public ICommand EditFileCommand
        {
            get
            {
                if (_editFileCommand == null)
                {
                    _editFileCommand = new RelayCommand(EditFileExecute, EditFileCanExecute);
                }
                return _editFileCommand;
            }
        }
        private bool EditFileCanExecute()
        {
            if (SelectedFile != null)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Points TTFile at the selected attachment and copies its five text and flag fields into
        /// the Temp properties; the path stays on the object and is changed through
        /// ChooseAssociatedFileCommand.
        /// </summary>
        private void EditFileExecute()
        {
            IsAddingFile = false;
            TTFile = SelectedFile;
            this.TempTTFileComment = TTFile.Comment;
            this.TempTTFileCopyrightNotes = TTFile.CopyrightNotes;
            this.TempTTFileDescription = TTFile.Description;
            this.TempTTFileIsInternetLink = TTFile.IsInternetLink;
            this.TempTTFileOrderNo = TTFile.OrderNo;
            Title = "Edit Associated Text and File";
        }
        #endregion

        #region DELETE command
        private ICommand _deleteFileCommand;
        public ICommand DeleteFileCommand
        {
            get
            {
                if (_deleteFileCommand == null)
                {
                    _deleteFileCommand = new RelayCommand(DeleteFileExecute, DeleteFileCanExecute);
                }
                return _deleteFileCommand;
            }
        }
        private bool DeleteFileCanExecute()
        {
            if (SelectedFile != null)
                return true;
            else
                return false;
        }
        /// <summary>
        /// After confirmation, removes SelectedFile from SelectedDetail's list, so it acts on the
        /// selected detail; the dialog quotes the file's Description.
        /// </summary>
        private void DeleteFileExecute()
        {
            ConfirmDeleteWindow wdl = new ConfirmDeleteWindow("Associated. Texts and Files!", "Do you realy want to delete?");
            wdl.txtPoruka.Text = wdl.Poruka + "\n\"" + this.SelectedFile.Description + "\"";
            if (wdl.ShowDialog() == true)
            {
                SelectedDetail.TTfiles.Remove(SelectedFile);
                this.IsDirty = true;
            }
        }
        #endregion

        #region SAVE command
        private ICommand _saveFileCommand;
        public ICommand SaveFileCommand
        {
            get
            {
                if (_saveFileCommand == null)
                {
                    _saveFileCommand = new RelayCommand(SaveFileExecute, SaveFileCanExecute);
                }
                return _saveFileCommand;
            }
        }
        /// <summary>
        /// Requires an edit target and a Description of non-zero length; for attachments the
        /// description, not a name, is the required field.
        /// </summary>
        private bool SaveFileCanExecute()
        {
            if (TTFile != null && TempTTFileDescription != null && TempTTFileDescription.Length > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Copies the Temp values onto TTFile and marks the lecture dirty. In add mode it appends
        /// to SelectedDetail's files and selects the last one, which is the one just added.
        /// </summary>
        private void SaveFileExecute()
        {
            Lecture.IsDirty = true;
            TTFile.Comment = TempTTFileComment;
            TTFile.CopyrightNotes = TempTTFileCopyrightNotes;
            TTFile.Description = TempTTFileDescription;
            TTFile.IsInternetLink = TempTTFileIsInternetLink;
            TTFile.OrderNo = TempTTFileOrderNo;

            if (IsAddingFile)
            {
                this.SelectedDetail.TTfiles.Add(TTFile);
                IsAddingFile = false;
                if (SelectedDetail.TTfiles.Count > 0)
                {
                    this.SelectedFile = SelectedDetail.TTfiles[SelectedDetail.TTfiles.Count - 1];
                }
            }
        }
        #endregion
        #endregion
        #endregion Lecture Schedule Items Commands

        #region Indikatori, bindovana svojstva
        /// <summary>
        /// Called by SaveCommandExecute, SaveAsCommandExecute and SaveDsbxExecute. It returns false
        /// after showing a message when the lecture name is null, empty or only whitespace; "   "
        /// trims to empty and is refused. It reads the _lecture field directly.
        /// </summary>
        private bool ProveraImenaLekcije()
        {
            if (_lecture.LectureName == null || _lecture.LectureName.Trim() == string.Empty)
            {
                InfoWindow wnd = new InfoWindow("Info", "You must enter Lecture Name");
                wnd.ShowDialog();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs on the "CreateNewLecture" message. With unsaved changes it offers Yes/No/Cancel.
        /// Cancel keeps the current lecture, No discards it, and Yes first writes it to a newly
        /// chosen .dsb path. A new lecture is created only after No or a successful write. With
        /// nothing unsaved it leaves edit mode and creates at once.
        /// </summary>
        private void ProveraCreate()
        {
            if (this.IsDirty)
            {
                MessageBoxResult dialog;
                dialog = MessageBox.Show("Do you want to save Lecture?", "Warning", MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                if (dialog == MessageBoxResult.Cancel)
                {
                    return;
                }
                else if (dialog == MessageBoxResult.No)
                {
                    // Clearing IsDirty after CreateNewLecture acts on the new lecture, because
                    // IsDirty reads whichever lecture is current.
                    CreateNewLecture();
                    this.IsDirty = false;
                    return;
                }
                else if (dialog == MessageBoxResult.Yes)
                {
                    Microsoft.Win32.SaveFileDialog fajl = new Microsoft.Win32.SaveFileDialog();
                    fajl.DefaultExt = ".dsb"; fajl.Title = "Document is not saved - Creating lecture file (.dsb)";
                    fajl.Filter = "Lecture files (.dsb)|*.dsb";
                    if (Elrivik.Properties.Settings.Default.DefaultLecturesFolder != string.Empty)
                        fajl.InitialDirectory = Elrivik.Properties.Settings.Default.DefaultLecturesFolder;
                    if (fajl.ShowDialog() == true)
                    {
                        try
                        {
                            XmlSerializer serializer = new XmlSerializer(this.Lecture.GetType());
                            using (StreamWriter writer = new StreamWriter(fajl.FileName))
                            {
                                serializer.Serialize(writer, this.Lecture);
                                writer.Close();
                            }
                            CreateNewLecture();
                            this.IsDirty = false;
                        }
                        catch (Exception ex)
                        {
                            ErrorWindow err = new ErrorWindow("Error", "Can't save lecture file");
                            err.ShowDialog();
                            MessageBox.Show(ex.ToString());
                        }
                    }
                }
            }
            else
            {
                if (this.IsEditing == true)
                {
                    this.IsEditing = false;
                }
                CreateNewLecture();
            }
        }

        /// <summary>
        /// Uses the same save prompt as ProveraCreate, but follows up with EditLecture(), which
        /// opens a file dialog. The IsDirty = false lines run before the background load finishes,
        /// so they clear the outgoing lecture's flag. worker_RunWorkerCompleted clears it again for
        /// the loaded one.
        /// </summary>
        private void ProveraEdit()
        {
            if (this.IsDirty)
            {
                MessageBoxResult dialog;
                dialog = MessageBox.Show("Do you want to save Lecture?", "Warning", MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                if (dialog == MessageBoxResult.Cancel)
                {
                    return;
                }
                else if (dialog == MessageBoxResult.No)
                {
                    EditLecture();
                    this.IsDirty = false;
                    return;
                }
                else if (dialog == MessageBoxResult.Yes)
                {
                    Microsoft.Win32.SaveFileDialog fajl = new Microsoft.Win32.SaveFileDialog();
                    fajl.DefaultExt = ".dsb"; fajl.Title = "Document is not saved - Creating lecture file (.dsb)";
                    fajl.Filter = "Lecture files (.dsb)|*.dsb";
                    if (Elrivik.Properties.Settings.Default.DefaultLecturesFolder != string.Empty)
                        fajl.InitialDirectory = Elrivik.Properties.Settings.Default.DefaultLecturesFolder;
                    if (fajl.ShowDialog() == true)
                    {
                        try
                        {
                            XmlSerializer serializer = new XmlSerializer(this.Lecture.GetType());
                            using (StreamWriter writer = new StreamWriter(fajl.FileName))
                            {
                                serializer.Serialize(writer, this.Lecture);
                                writer.Close();
                            }
                            EditLecture();
                            this.IsDirty = false;
                        }
                        catch (Exception ex)
                        {
                            ErrorWindow err = new ErrorWindow("Error", "Can't save lecture file");
                            err.ShowDialog();
                            MessageBox.Show(ex.ToString());
                        }
                    }
                }
            }
            else
            {
                // In the clean branch the add flag is cleared, mirroring ProveraCreate clearing
                // the edit flag.
                if (this.IsAdding == true)
                {
                    this.IsAdding = false;
                }
                EditLecture();
            }
        }
        /// <summary>
        /// Variant for a file path received as a message: the path is opened without a file dialog,
        /// and choosing Cancel also sends "GoToMyLectures" through the messenger.
        /// </summary>
        private void ProveraEditFromMyLectures(string filenamefrommylectures)
        {
            if (this.IsDirty)
            {
                MessageBoxResult dialog;
                dialog = MessageBox.Show("Do you want to save Lecture?", "Warning", MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                if (dialog == MessageBoxResult.Cancel)
                {
                    Messenger.Default.Send<string>("GoToMyLectures");
                    return;
                }
                else if (dialog == MessageBoxResult.No)
                {
                    EditLecture(filenamefrommylectures);
                    this.IsDirty = false;
                    return;
                }
                else if (dialog == MessageBoxResult.Yes)
                {
                    Microsoft.Win32.SaveFileDialog fajl = new Microsoft.Win32.SaveFileDialog();
                    fajl.DefaultExt = ".dsb"; fajl.Title = "Document is not saved - Creating lecture file (.dsb)";
                    fajl.Filter = "Lecture files (.dsb)|*.dsb";
                    if (Elrivik.Properties.Settings.Default.DefaultLecturesFolder != string.Empty)
                        fajl.InitialDirectory = Elrivik.Properties.Settings.Default.DefaultLecturesFolder;
                    if (fajl.ShowDialog() == true)
                    {
                        try
                        {
                            XmlSerializer serializer = new XmlSerializer(this.Lecture.GetType());
                            using (StreamWriter writer = new StreamWriter(fajl.FileName))
                            {
                                serializer.Serialize(writer, this.Lecture);
                                writer.Close();
                            }
                            EditLecture(filenamefrommylectures);
                            this.IsDirty = false;
                        }
                        catch (Exception ex)
                        {
                            ErrorWindow err = new ErrorWindow("Error", "Can't save lecture file");
                            err.ShowDialog();
                            MessageBox.Show(ex.ToString());
                        }
                    }
                }
            }
            else
            {
                if (this.IsAdding == true)
                {
                    this.IsAdding = false;
                }
                EditLecture(filenamefrommylectures);
            }
        }
        /// <summary>
        /// Routes messenger strings: three fixed commands come first, and then any string whose
        /// extension is exactly .dsbx or .dsb is opened as a file path. The extension test is
        /// case-sensitive, so "lec.DSB" is ignored. Strings matching none, such as "GoHome", do
        /// nothing here. worker_RunWorkerCompleted also calls this method directly.
        /// </summary>
        private void MessageReceived(string message)
        {
            if (message == "CreateNewLecture")
            {
                MainTitle = "Create New Lecture:";
                ProveraCreate();
            }
            else if (message == "EditLecture")
            {
                MainTitle = "Edit Lecture:";
                ProveraEdit();
            }
            else if (message == "SetIsDirtyTrue")
            {
                // Lets other views mark the lecture changed without holding a reference to this
                // view model.
                this.IsDirty = true;
            }
            else if (Path.GetExtension(message) == ".dsbx" || Path.GetExtension(message) == ".dsb")
            {
                MainTitle = "Edit Lecture:";
                ProveraEditFromMyLectures(message);
            }
        }

        /// <summary>
        /// Builds a fresh lecture seeded with the user's default lecture items and spell-check
        /// setting from the user settings XML. If that file is missing or unreadable, an error is
        /// shown and the lecture keeps what new Lecture() gives it. The classic binding is then
        /// applied, and DocumentName is reset to the marker that makes the next Save prompt for a
        /// path.
        /// </summary>
        private void CreateNewLecture()
        {
            string pathToUserFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string pathToUserFile = Path.Combine(pathToUserFolder, "Lanvarel\\Dsb\\user.xml");
            Lecture lec = new Lecture();
            if (System.IO.File.Exists(pathToUserFile) == true)
            {
                User usr = new User();
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(User));
                    using (TextReader reader = new StreamReader(pathToUserFile))
                    {
                        usr = (User)serializer.Deserialize(reader);
                        lec.LectureItems = usr.LectureItems;
                        this.SpellChecking = usr.SpellChecking;
                        reader.Close();
                    }
                }
                catch (Exception)
                {
                    ErrorWindow wnd = new ErrorWindow("Error", "Can't load user settings file");
                    wnd.ShowDialog();
                }
                
            }
            else
            {
                ErrorWindow wnd = new ErrorWindow("Error", "Can't find user settings file");
                wnd.ShowDialog();
            }
            // Goes through the Lecture property so bindings to Lecture and Details refresh; the
            // binding assigned next is the list instance itself, so no matching is needed.
            this.Lecture = lec;
            // Attached on every new lecture so item adds and removals mark it dirty.
            this.Lecture.LectureItems.CollectionChanged += LectureItems_CollectionChanged;
            this.Lecture.BookBinding = _bookBindings[0];
            this.DocumentName = "Untitled Lecture";
            this.IsAdding = true;
            this.IsEditing = false;
        }

        private void LectureItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.Lecture.IsDirty = true;
            Lecture.GetLectureItemsByNumber();
        }

        /// <summary>
        /// Opens a .dsb or .dsbx picked in a file dialog. DocumentName and the edit flags change as
        /// soon as a file is picked, so IsDsbx and the save commands already reflect it. The load
        /// runs on a BackgroundWorker; RunWorkerAsync returns at once and the result is applied in
        /// worker_RunWorkerCompleted.
        /// </summary>
        private void EditLecture()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "Lecture files (*.dsb)|*.dsb|Lecture package files (*.dsbx)|*.dsbx";
            if (Elrivik.Properties.Settings.Default.DefaultLecturesFolder != string.Empty)
                dlg.InitialDirectory = Elrivik.Properties.Settings.Default.DefaultLecturesFolder;

            if (dlg.ShowDialog() == true)
            {
                this.DocumentName = dlg.FileName;
                IsEditing = true;
                IsAdding = false;
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                    // Raised before the worker starts, so the indicator is already up when DoWork
                    // begins.
                    IsBusy = true;
                    worker.RunWorkerAsync(dlg.FileName);
                }
            }
        }

        /// <summary>
        /// Applies a finished load. A lecture whose CanBeModified is true is taken as is. Otherwise
        /// the user Id from the settings file is compared with the lecture's AuthorUniqueId, and a
        /// match opens the lecture directly. Anyone else must enter PassModify, trimmed on both
        /// sides, so " abc " matches "abc". A wrong password or a closed dialog falls back to a new
        /// lecture. IsDirty is cleared at the end for whichever lecture is current.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IsBusy = false;
            User usr = new User();
            try
            {
                // If the load produced no repository, _rep is null and the next line throws into
                // the outer catch, which reports the error and starts a new lecture.
                _rep = e.Result as LectureRepository;
                if (this._rep.Lecture != null)
                {
                    if (this._rep.Lecture.CanBeModified == false)
                    {
                        string pathToUserFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                        string pathToUserFile = Path.Combine(pathToUserFolder, "Lanvarel\\Dsb\\user.xml");
                        if (System.IO.File.Exists(pathToUserFile) == true)
                        {
                            try
                            {
                                XmlSerializer serializer = new XmlSerializer(typeof(User));
                                using (TextReader reader = new StreamReader(pathToUserFile))
                                {
                                    usr = (User)serializer.Deserialize(reader);
                                    reader.Close();
                                }
                            }
                            catch (Exception)
                            {
                                ErrorWindow wnd = new ErrorWindow("Error", "Can't load user settings file");
                                wnd.ShowDialog();
                            }

                            // If the settings file failed to parse, usr is still the blank User
                            // created above, and its Id is what gets compared.
                            if (usr.Id != this._rep.Lecture.Author.AuthorUniqueId)
                            {
                                PaswordWindow wlog = new PaswordWindow();
                                if (wlog.ShowDialog() == true)
                                {
                                    if (this._rep.Lecture.PassModify.Trim() == wlog.txtPassword.Password.Trim())
                                    {
                                        this.Lecture = this._rep.Lecture;
                                    }
                                    else
                                    {
                                        ErrorWindow wnd = new ErrorWindow("Warning", "Incorrect Password!");
                                        wnd.ShowDialog();
                                        // Re-enters through MessageReceived, so ProveraCreate runs
                                        // with its save prompt if the current lecture is dirty;
                                        // CreateNewLecture then resets DocumentName, which still
                                        // names the rejected file.
                                        MessageReceived("CreateNewLecture");
                                    }
                                }
                                else
                                {
                                    MessageReceived("CreateNewLecture");
                                    // These flags are set again after the call, since
                                    // ProveraCreate returns without creating anything if the user
                                    // cancels its save prompt.
                                    IsAdding = true;
                                    IsEditing = false;
                                    this.IsDirty = false;
                                }
                            }
                            else
                            {
                                this.Lecture = this._rep.Lecture;
                            }
                        }
                        else
                        {
                            ErrorWindow wnd = new ErrorWindow("Error", "Can't find user settings file");
                            wnd.ShowDialog();
                        }
                    }
                    else
                    {
                        this.Lecture = this._rep.Lecture;
                    }
                }
            }
            catch (Exception)
            {
                ErrorWindow wnd = new ErrorWindow("Error", "Can't load lecture file in Editor");
                wnd.ShowDialog();
                MessageReceived("CreateNewLecture");
            }
            // Runs on every path, including after a fallback to a new lecture, so the editor never
            // opens a just-loaded lecture as changed.
            this.IsDirty = false;
        }

        /// <summary>
        /// Runs on a thread-pool thread: the path arrives as e.Argument and the constructed
        /// repository goes back through e.Result to the completed handler; if construction throws,
        /// e.Result stays null.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                e.Result = new LectureRepository(e.Argument.ToString());
            }
            catch (Exception)
            {
                ErrorWindow wnd = new ErrorWindow("Error !", "Can't load lecture file in Editor");
                wnd.ShowDialog();
            }
        }

        /// <summary>
        /// Same as EditLecture() but with the path given and no dialog. IsDirty is cleared before
        /// and after starting the worker, each time on the lecture current then, because the loaded
        /// lecture only arrives later in worker_RunWorkerCompleted.
        /// </summary>
        private void EditLecture(string filename)
        {
            this.DocumentName = filename;
            IsEditing = true;
            IsAdding = false;
            
            this.IsDirty = false;
            using (BackgroundWorker worker = new BackgroundWorker())
            {
                worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                IsBusy = true;
                worker.RunWorkerAsync(filename);
            }
            this.IsDirty = false;
        }

        /// <summary>
        /// Pack file called dsbx
        /// </summary>
        /// <param name="putanja">path to file</param>
        /// <param name="indexfile">path whose file name is used for the index entry</param>
        public void Pack(string putanja, string indexfile)
        {
            // Writes the lecture XML to temp.dsb beside the package, then streams it into a new
            // zip as the first entry, under indexfile's file name. Next come the lecture image,
            // publisher logo, author image and each existing attached file, each as a flat entry
            // named by file name only. Fajlovi records source paths already handled so each is
            // packed once. It compares exact strings, so two spellings of one path count as
            // different. Failures are shown, then rethrown to the caller.
            Collection<string> Fajlovi = new Collection<string>();
            // For D:\Packs\lec.dsbx the lecture is first written to D:\Packs\temp.dsb, overwriting
            // any file of that name; the finally block deletes it afterwards.
            string fileIndex = Path.Combine(Path.GetDirectoryName(putanja), "temp.dsb");
            XmlSerializer serializer;
            try
            {
                serializer = new XmlSerializer(this.Lecture.GetType());
                using (StreamWriter writer = new StreamWriter(fileIndex))
                {
                    serializer.Serialize(writer, this.Lecture);
                    writer.Close();
                }
             }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                // A serialization failure is rethrown before the zip is created, so no package
                // file is started.
                throw;
            }
            try
            {
                // File.Create overwrites an existing package of the same name; the zip stream
                // takes ownership of that file stream.
                using (ZipOutputStream stream = new ZipOutputStream(File.Create(putanja)))
                {
                    // Level 9 is SharpZipLib's highest deflate compression.
                    stream.SetLevel(9);
                    // Setting Password makes SharpZipLib encrypt every entry written after this
                    // line, so reading the package requires the same password string.
                    stream.Password = "PACKAGE_PASSWORD_PLACEHOLDER";
                    // One 4096-byte buffer is reused by every copy loop below that reads into
                    // buffer.
                    byte[] buffer = new byte[4096];
                    #region index.dsb
                    // The index entry takes indexfile's file name, but its bytes come from
                    // temp.dsb.
                    if (!Fajlovi.Contains(indexfile))
                    {
                        Fajlovi.Add(indexfile);

                        ZipEntry entryIndex = new ZipEntry(System.IO.Path.GetFileName(indexfile));
                        stream.PutNextEntry(entryIndex);
                        using (FileStream fs = File.OpenRead(fileIndex))
                        {
                            int count;
                            // Copies in 4096-byte chunks; a 10,000-byte file takes reads of 4096,
                            // 4096, 1808 and finally 0, and the last pass writes zero bytes before
                            // the loop stops.
                            do
                            {
                                count = fs.Read(buffer, 0, buffer.Length);
                                stream.Write(buffer, 0, count);
                            } while (count > 0);
                        }
                    }
                    #endregion 

                    #region Lecture Image
                    // The path is recorded even when the file does not exist, so an empty or
                    // missing image path is skipped by File.Exists without error.
                    if (!Fajlovi.Contains(Lecture.LectureImagePath))
                    {
                        Fajlovi.Add(Lecture.LectureImagePath);
                        if (File.Exists(Lecture.LectureImagePath))
                        {
                            // The entry is named from RelativeLectureImagePath while the bytes are
                            // read from LectureImagePath.
                            ZipEntry entryLectureImage = new ZipEntry(Path.GetFileName(Lecture.RelativeLectureImagePath));
                            stream.PutNextEntry(entryLectureImage);
                            using (FileStream fs = File.OpenRead(Lecture.LectureImagePath))
                            {
                                int count;
                                do
                                {
                                    count = fs.Read(buffer, 0, buffer.Length);
                                    stream.Write(buffer, 0, count);
                                } while (count > 0);
                            }
                        }
                    }
                    #endregion

                    #region Publisher Logo Image
                    if (!Fajlovi.Contains(Lecture.PublisherLogoPath))
                    {
                        Fajlovi.Add(Lecture.PublisherLogoPath);
                        if (File.Exists(Lecture.PublisherLogoPath))
                        {
                            // Unlike the two images, the logo entry takes its name from the same
                            // absolute path it reads.
                            ZipEntry entryLogoImage = new ZipEntry(Path.GetFileName(Lecture.PublisherLogoPath));
                            stream.PutNextEntry(entryLogoImage);
                            using (FileStream fs = File.OpenRead(Lecture.PublisherLogoPath))
                            {
                                int count;
                                do
                                {
                                    count = fs.Read(buffer, 0, buffer.Length);
                                    stream.Write(buffer, 0, count);
                                } while (count > 0);
                            }
                        }
                    }
                    #endregion

                    #region Author Image
                    if (!Fajlovi.Contains(Lecture.Author.ImagePath))
                    {
                        Fajlovi.Add(Lecture.Author.ImagePath);
                        if (File.Exists(Lecture.Author.ImagePath))
                        {
                            // Named from the author's RelativeImagePath, while the bytes come from
                            // ImagePath.
                            ZipEntry entryAuthorImage = new ZipEntry(Path.GetFileName(Lecture.Author.RelativeImagePath));
                            stream.PutNextEntry(entryAuthorImage);
                            Fajlovi.Add(Lecture.Author.RelativeImagePath);
                            using (FileStream fs = File.OpenRead(Lecture.Author.ImagePath))
                            {
                                int count;
                                do
                                {
                                    count = fs.Read(buffer, 0, buffer.Length);
                                    stream.Write(buffer, 0, count);
                                } while (count > 0);
                            }
                        }
                    }
                    #endregion
                    #region Attached files
                    byte[] buffer2 = new byte[4096];
                    // Details is the lecture's TTdetails collection, so every schedule item's
                    // attachments are visited in schedule order.
                    foreach (TTableDetail detail in Details)
                    {
                        foreach (TTFile ttfile in detail.TTfiles)
                        {
                            // An attachment is packed only if its path exists on disk and was not
                            // already packed, so two attachments pointing at one file produce one
                            // entry. A value that is not an existing file path is skipped here,
                            // whatever the link flag says.
                            if (File.Exists(ttfile.FilePath) && (!Fajlovi.Contains(ttfile.FilePath)))
                            {
                                // Entries carry no folder: beside a packed file of the same name,
                                // this one would be lost on unpacking.
                                if (Fajlovi.Any(f => File.Exists(f) && Path.GetFileName(f) == ttfile.RelativeFilePath))
                                    throw new IOException("Two attached files are named \"" + ttfile.RelativeFilePath + "\": rename one to pack them both.");
                                // The entry name depends on the link flag: an item flagged as a
                                // link that still names an existing file is stored under its
                                // trimmed FilePath's file name, and a local file under its trimmed
                                // RelativeFilePath's file name.
                                if (ttfile.IsInternetLink)
                                {
                                    ZipEntry entryAttachedFile = new ZipEntry(System.IO.Path.GetFileName(ttfile.FilePath.Trim()));
                                    stream.PutNextEntry(entryAttachedFile);
                                }
                                else if (!ttfile.IsInternetLink)
                                {
                                    ZipEntry entryAttachedFile = new ZipEntry(System.IO.Path.GetFileName(ttfile.RelativeFilePath.Trim()));
                                    stream.PutNextEntry(entryAttachedFile);
                                }
                                using (FileStream fs = File.OpenRead(ttfile.FilePath.Trim()))
                                {
                                    int count;
                                    do
                                    {
                                        count = fs.Read(buffer2, 0, buffer2.Length);
                                        stream.Write(buffer2, 0, count);
                                    } while (count > 0);
                                }
                                // The untrimmed path is recorded, matching the untrimmed value
                                // tested in the condition above.
                                Fajlovi.Add(ttfile.FilePath);
                            }
                        }
                    }
                    #endregion
                    // Finish writes the zip's central directory; without it the archive could not
                    // be opened. Close then closes the underlying package file.
                    stream.Finish();
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                // The error is shown here and rethrown, so the caller's own catch runs as well.
                ErrorWindow err = new ErrorWindow("Error !", "Sorry, Can't pack file");
                err.ShowDialog();
                MessageBox.Show(ex.ToString());
                throw;
            }
            finally
            {
                try
                {
                    // Runs whether packing succeeded or not, removing the temporary XML; Fajlovi
                    // is local, so clearing it has no effect outside this call.
                    File.Delete(fileIndex);
                    Fajlovi.Clear();
                }
                catch (Exception) 
                {
                    ErrorWindow err = new ErrorWindow("Error", "Can not delete tem.dsb file");
                    err.ShowDialog();
                }
            }
        }
        
        #endregion

        #region inicijalne vrednosti vlasnosti
        private Lecture _lecture;

        /// <summary>
        /// Replacing the lecture also replaces what IsDirty and Details return, because both read
        /// this object rather than fields of their own.
        /// </summary>
        public Lecture Lecture
        {
            get { return _lecture; }
            set
            {
                _lecture = value;
                // A loaded lecture holds copies of the title font and the binding; the editor's
                // lists hold other instances, so the lecture is pointed at the matching list items.
                if (_lecture.TitleFont != null)
                    _lecture.TitleFont = _availableFonts.FirstOrDefault(f => f.FontFamily == _lecture.TitleFont.FontFamily) ?? _lecture.TitleFont;
                if (_lecture.BookBinding != null)
                    _lecture.BookBinding = _bookBindings.FirstOrDefault(b => b.DisplayName == _lecture.BookBinding.DisplayName) ?? _lecture.BookBinding;
                RaisePropertyChanged("Lecture");
                // Details reads the lecture's schedule, so it changes with the lecture.
                RaisePropertyChanged("Details");
            }
        }

        private LectureItem lectureItem;
        /// <summary>
        /// The lecture item under edit: a new object in add mode, the selected instance itself in
        /// edit mode.
        /// </summary>
        public LectureItem LectureItem
        {
            get { return lectureItem; }
            set { lectureItem = value; RaisePropertyChanged("LectureItem"); }
        }

        private bool _isDsbx;
        /// <summary>
        /// Recomputed from DocumentName on every read: "C:\L\a.dsbx" gives true and "Untitled
        /// Lecture" gives false. The comparison is case-sensitive, so ".DSBX" gives false. No
        /// notification is raised when DocumentName changes; the commands pick up the value through
        /// their CanExecute checks.
        /// </summary>
        public bool IsDsbx
        {
            get
            {
                if (System.IO.Path.GetExtension(DocumentName) == ".dsbx")
                {
                    _isDsbx = true;
                }
                else
                {
                    _isDsbx = false;
                }
                return _isDsbx;
            }
            set { _isDsbx = value; RaisePropertyChanged("IsDsbx"); }
        }

        private bool _isEditing;
        public bool IsEditing
        {
            get { return _isEditing; }
            set { _isEditing = value; RaisePropertyChanged("IsEditing"); }
        }

        private TTFile _tTFile;
        /// <summary>
        /// The attachment under edit; ChooseAssociatedExecute writes the chosen path straight onto
        /// it.
        /// </summary>
        public TTFile TTFile
        {
            get { return _tTFile; }
            set { _tTFile = value; RaisePropertyChanged("TTFile"); }
        }

        private TTableDetail _detail;
        public TTableDetail Detail
        {
            get { return _detail; }
            set { _detail = value; RaisePropertyChanged("Detail"); }
        }

        /// <summary>
        /// Has no field of its own: it wraps the current lecture's TTdetails, and its setter
        /// replaces that collection on the lecture.
        /// </summary>
        public ObservableCollection<TTableDetail> Details
        {
            get { return _lecture.TTdetails; }
            set { _lecture.TTdetails = value; RaisePropertyChanged("Details"); }
        }

        private LectureItem selectedLectureItem;
        private TTableDetail selectedDetail;
        private TTFile selectedFile;

        /// <summary>
        /// Drives the attachment commands: AddFileCommand needs it non-null, and DeleteFileExecute
        /// and SaveFileExecute act on its TTfiles list.
        /// </summary>
        public TTableDetail SelectedDetail
        {
            get { return selectedDetail; }
            set
            {
                if (selectedDetail != value)
                {
                    selectedDetail = value;
                    RaisePropertyChanged("SelectedDetail");
                }
            }
        }

        public TTFile SelectedFile
        {
            get { return selectedFile; }
            set
            {
                if (selectedFile != value)
                {
                    selectedFile = value;
                    RaisePropertyChanged("SelectedFile");
                }
            }
        }

        private string _title;
        /// <summary>
        /// Heading shared by the schedule item and attachment forms; the lecture item form uses
        /// Title1 instead.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; RaisePropertyChanged("Title"); }
        }

        private string _title1;
        public string Title1
        {
            get { return _title1; }
            set { _title1 = value; RaisePropertyChanged("Title1"); }
        }

        private string _mainTitle;
        public string MainTitle
        {
            get { return _mainTitle; }
            set { _mainTitle = value; RaisePropertyChanged("MainTitle"); }
        }

        private bool isBusy;

        /// <summary>
        /// Starts as the literal that SaveCommandExecute treats as a never-saved document.
        /// </summary>
        private string _documentName = "Untitled Lecture";
        public string DocumentName
        {
            get { return _documentName; }
            set
            {
                _documentName = value; RaisePropertyChanged("DocumentName");
            }
        }

        /// <summary>
        /// Reads and writes the current lecture's own flag. Commands that set Lecture.IsDirty
        /// directly, such as SaveLectureItemExecute, change the value without raising "IsDirty".
        /// </summary>
        public bool IsDirty
        {
            get { return _lecture.IsDirty; }
            set { _lecture.IsDirty = value; RaisePropertyChanged("IsDirty"); }
        }

        private bool _isAdding;
        /// <summary>
        /// Set by CreateNewLecture and cleared when a file is opened; IsEditing is its counterpart
        /// for opened files.
        /// </summary>
        public bool IsAdding
        {
            get { return _isAdding; }
            set { _isAdding = value; RaisePropertyChanged("IsAdding"); }
        }

        private bool _isAddingLectureItem;
        /// <summary>
        /// Tells SaveLectureItemExecute whether to append the edit target: NewLectureItemExecute
        /// sets it, Edit and Cancel clear it, and Save clears it after appending.
        /// </summary>
        public bool IsAddingLectureItem
        {
            get { return _isAddingLectureItem; }
            set { _isAddingLectureItem = value; RaisePropertyChanged("IsAddingLectureItem"); }
        }

        private bool _isAddingDetail;
        /// <summary>
        /// Same add-mode switch for schedule items, read by SaveDetailExecute.
        /// </summary>
        public bool IsAddingDetail
        {
            get { return _isAddingDetail; }
            set { _isAddingDetail = value; RaisePropertyChanged("IsAddingDetail"); }
        }

        private bool _isAddingFile;
        /// <summary>
        /// Same add-mode switch for attachments, read by SaveFileExecute to decide whether to
        /// append to SelectedDetail's files.
        /// </summary>
        public bool IsAddingFile
        {
            get { return _isAddingFile; }
            set { _isAddingFile = value; RaisePropertyChanged("IsAddingFile"); }
        }
        #endregion
    }
}
