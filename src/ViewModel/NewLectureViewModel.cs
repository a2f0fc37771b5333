/*
 * Backs the editor for a new lecture. On construction it creates an empty Lecture and, when a
 * stored user profile file exists, copies that profile into the lecture's author. Schedule details
 * are edited through Detail: Add creates a fresh item that SaveDetail appends while IsAdding is
 * set, and Edit points Detail at the selected item so changes apply in place. SaveToDsb writes the
 * lecture as XML to a chosen .dsb file. Save builds a password-protected zip package (.dsbx)
 * through Pack, holding the lecture XML as index.dsb plus the lecture image, the author image and
 * the attachments. Failures in these save paths are shown in message boxes.
 */
using System;
using System.Collections.Generic;
using Elrivik.Model;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using System.Windows;
using System.Collections.ObjectModel;
using System.ComponentModel;
using GalaSoft.MvvmLight;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Win32;


using ICSharpCode.SharpZipLib.Zip;
using Elrivik.Properties;





namespace Elrivik.ViewModel
{
    public class NewLectureViewModel : WorkspaceViewModel
    {

        #region Fields

        /// <summary>
        /// selectedDetail follows the list selection, while _detail is the item shown in the detail
        /// editor; after EditDetailExecute both refer to the same object.
        /// </summary>
        TTableDetail selectedDetail;
        TTableDetail _detail;
        TTFile selectedFile;


        /// <summary>
        /// Each command field is filled on first read of its property, so each instance creates one
        /// RelayCommand per command.
        /// </summary>
        ICommand _cancelCommand;
        ICommand _saveCommand;
        ICommand _saveToDsbCommand;

        ICommand _addDetailCommand;
        ICommand _editDetailCommand;
        ICommand _deleteDetailCommand;
        ICommand _saveDetailCommand;



        ICommand _addFileCommand;
        ICommand _editFileCommand;
        ICommand _deletefileCommand;
        


        Lecture _newlecture;
        LectureRepository _lecturerepository;
        ObservableCollection<TTableDetail> details;
        ICollectionView detailsCollection;
        /// <summary>
        /// Starts as the local application data folder; the constructor extends it to the full path
        /// of the stored user profile file.
        /// </summary>
        private string localapppath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
        
        
        /// <summary>
        /// Set only when the profile file exists, and null otherwise.
        /// </summary>
        User _user;


        String _title;
        bool _isAdding;
        ObservableCollection<TTFile> _files;


        #endregion

        #region Constructors

        public NewLectureViewModel()
        {

            localapppath = System.IO.Path.Combine(localapppath, @"Lanvarel\Dsb\user.xml");
            DisplayName = "New Lecture";
            _newlecture = new Lecture();
            // Replaces the details with an empty collection, so Details is never null for binding
            // or for adding a first item.
            _newlecture.TTdetails = new ObservableCollection<TTableDetail>();
     
            // The copies below need new Lecture() to leave Author non-null. Without a profile file
            // the author keeps whatever the Lecture constructor gave it.
            if (File.Exists(localapppath))
            {
                // The profile is loaded through UserViewModel, and only its User is kept.
                UserViewModel userviewmodel = new UserViewModel();
                _user = userviewmodel.User;


                _newlecture.Author.Salutation = _user.Salutation;
                _newlecture.Author.Description = _user.Description;
                _newlecture.Author.ImagePath = _user.ImagePath;
                _newlecture.Author.FirstName = _user.FirstName;
                _newlecture.Author.LastName = _user.LastName;
                _newlecture.Author.Address1 = _user.Address1;
                _newlecture.Author.Address2 = _user.Address2;
                // Some names differ between the two types: UserMail maps to Mail, UserPhones to
                // HomePhone, Schoolname to School and Id to AuthorUniqueId.
                _newlecture.Author.Mail = _user.UserMail;
                _newlecture.Author.AuthorUniqueId = _user.Id;
                _newlecture.Author.City = _user.City;
                _newlecture.Author.State = _user.State;
                _newlecture.Author.Zip = _user.Zip;
                _newlecture.Author.Country = _user.Country;
                _newlecture.Author.HomePhone = _user.UserPhones;
                _newlecture.Author.Mobilephone = _user.Mobilephone;
                _newlecture.Author.School = _user.Schoolname;
                _newlecture.Author.SchoolCity = _user.SchoolCity;

            }

        }
        #endregion

        #region Properties
       
        public String Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// Set by AddDetailExecute and cleared by SaveDetailExecute after appending and by
        /// CancelExecute. SaveDetailExecute appends only while this is true.
        /// </summary>
        public bool IsAdding
        {
            get { return _isAdding; }
            set
            {
                _isAdding = value;
                RaisePropertyChanged("IsAdding");
            }


        }

        public TTableDetail Detail
        {
            get { return _detail; }
            set
            {
                _detail = value;
                RaisePropertyChanged("Detail");
            }
        }
     


        public ObservableCollection<TTableDetail> Details
        {
            // Reads through to the lecture's collection, so after Lecture is replaced this returns
            // the new lecture's details, although no "Details" notification is raised then.
            get { return _newlecture.TTdetails; }
            set
            {
                _newlecture.TTdetails = value;
                RaisePropertyChanged("Details");
            }

        }

        public TTableDetail SelectedDetail
        {
            get { return selectedDetail; }
            set
            {

                // The equality check skips notification when the same item is selected again.
                if (selectedDetail != value)
                {
                    selectedDetail = value;
                    RaisePropertyChanged("SelectedDetail");
                }
            }

        }

        public ObservableCollection<TTFile> Files
        {
            // Reads through SelectedDetail, so it needs a selection and throws
            // NullReferenceException when SelectedDetail is null.
            get { return SelectedDetail.TTfiles ; }
            set
            {
                SelectedDetail.TTfiles = value;
                RaisePropertyChanged("Files");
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
       
     
        public LectureRepository LectureRepository
        {
            get
            {
                return _lecturerepository;
            }
            set
            {
                // Stored without any change notification.
                _lecturerepository = value;
            }
        }

        public Lecture Lecture
        {
            get { return _newlecture; }
            set
            {
                // Only "Lecture" is raised; Details and CanBeModified read from the new object on
                // their next read.
                _newlecture = value;
                RaisePropertyChanged("Lecture");
            }

        }

        public bool CanBeModified
        {
            get
            {
                return _newlecture.CanBeModified;
            }
            set
            {
                _newlecture.CanBeModified = value;
                RaisePropertyChanged("CanBeModified");
            }
        }

        #endregion

        #region Commands

        public ICommand AddDetailCommand
        {
            get
            {
                // The lambdas call back into this instance; the can-execute delegate decides
                // whether a bound button is enabled.
                if (_addDetailCommand == null)
                    _addDetailCommand = new RelayCommand(() => this.AddDetailExecute(), () => CanAddDetailExecute());

                return _addDetailCommand;
            }
        }

        public ICommand EditDetailCommand
        {
            get
            {
                if (_editDetailCommand == null)
                    _editDetailCommand = new RelayCommand(() => this.EditDetailExecute(), () => EditDetailCanExecute());

                return _editDetailCommand;

            }
        }

        public ICommand DeleteDetailCommand
        {
            get
            {
                if (_deleteDetailCommand == null)
                    _deleteDetailCommand = new RelayCommand(() => this.DeleteDetailExecute(), () => CanDeleteDetailExecute());

                return _deleteDetailCommand;

            }
        }

        public ICommand SaveDetailCommand
        {
            get
            {
                if (_saveDetailCommand == null)
                    _saveDetailCommand = new RelayCommand(() => this.SaveDetailExecute(), () => SaveDetailCanExecute());

                return _saveDetailCommand;

            }

        }

        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                    _cancelCommand = new RelayCommand(() => this.CancelExecute(), () => CanCancelExecute());

                return _cancelCommand;

            }
        }

        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new RelayCommand(() => this.SaveExecute(), () => CanSaveExecute());

                return _saveCommand;

            }
        }
        public ICommand SaveToDsbCommand
        {
            get
            {
                if (_saveToDsbCommand == null)
                    _saveToDsbCommand = new RelayCommand(() => this.SaveToDsbExecute(), () => SaveToDsbCanExecute());

                return _saveToDsbCommand;

            }
        }
        #endregion

        #region Methods

        #region DetailCommands
        private bool CanAddDetailExecute()
        {
            return true;
        }

        private void AddDetailExecute()
        {
            // The new TTableDetail is not yet in Details; it is appended only if SaveDetailExecute
            // runs while IsAdding is still true, and CancelExecute drops it.
            IsAdding = true;
            Title = "New Schedule Detail";
            Detail = new TTableDetail();
            
        }

       
        

        private bool EditDetailCanExecute()
        {
            // Edit and delete are enabled only while an item is selected.
            if (SelectedDetail != null)
                return true;
            else
                return false;
        }

        private void EditDetailExecute()
        {
            // Detail becomes the same object as the listed item, so edits show in the list
            // immediately and CancelExecute cannot undo them.
            Detail = SelectedDetail;
            Title = "Edit Schedule Detail";
        }

        private bool CanDeleteDetailExecute()
        {
            if (SelectedDetail != null)
                return true;
            else
                return false;
        }

        private void DeleteDetailExecute()
        {
            // Removes the first matching reference; if the item is not in the list, Remove returns
            // false and nothing changes.
            Details.Remove(SelectedDetail);
        }

        private bool SaveDetailCanExecute()
        {
            return true;
        }

        private void SaveDetailExecute()
        {

            MessageBox.Show("dva");
            // In edit mode Detail is already the listed object, so nothing needs copying. Because
            // IsAdding is cleared after the append, pressing save twice after one Add appends the
            // item only once.
            if (IsAdding)
            {
                MessageBox.Show("tri");
                _newlecture.TTdetails.Add(Detail);
                IsAdding = false;
               
            }
        }

        private bool CanCancelExecute()
        {
            return true;
        }

        private void CancelExecute()
        {
            // Only clears the flag, so a later SaveDetailExecute will not append the abandoned
            // item.
            IsAdding = false;
        }



        #endregion



        private bool SaveToDsbCanExecute()
        {
            return true;
        }

        /// <summary>
        /// Ensures a PackAndGo folder exists in Documents, although the save dialog is not pointed
        /// at it. The lecture is then written as XML to the chosen .dsb file.
        /// </summary>
        private void SaveToDsbExecute()
        {
            string mydocpath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);


            bool putanja = Directory.Exists(System.IO.Path.Combine(mydocpath, "PackAndGo"));

            if (!putanja)
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(mydocpath, "PackAndGo"));

            SaveFileDialog savefiledialog = new SaveFileDialog();

            savefiledialog.DefaultExt = ".dsb";
            savefiledialog.Title = "Creating lecture file (.dsb)";
            savefiledialog.Filter = "Lecture files (.dsb)|*.dsb";
           


            // ShowDialog returns bool?, so both false and null count as a cancel and lead to the
            // message below.
            if (savefiledialog.ShowDialog() == true)
            {
                try
                {

                    // XmlSerializer works on the lecture's runtime type and needs public
                    // parameterless constructors and public read/write members on every serialized
                    // type.
                    XmlSerializer xmllecture = new XmlSerializer(_newlecture.GetType());

                    using (StreamWriter sw = new StreamWriter(savefiledialog.FileName))
                    {
                        xmllecture.Serialize(sw, _newlecture);

                        sw.Close();
                    }
                }
                catch (Exception eks)
                {
                    // The whole exception text is shown. The target file was already created by
                    // StreamWriter, so it may be left partly written.
                    MessageBox.Show(eks.ToString());
                }
            }
            else
            {
                MessageBox.Show("Sorry, Can't save file");
            }
        }

        private bool CanSaveExecute()
        {
            return true;
        }

        /// <summary>
        /// Builds the .dsbx package. The index file name is placed beside the chosen package path,
        /// but Pack uses only its file name as the entry name.
        /// </summary>
        private void SaveExecute()
        {
            string mydocpath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);


            bool putanja = Directory.Exists(System.IO.Path.Combine(mydocpath, "PackAndGo"));

            if (!putanja)
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(mydocpath, "PackAndGo"));

            SaveFileDialog savefiledialog = new SaveFileDialog();

            savefiledialog.DefaultExt = ".dsbx";
            savefiledialog.Title = "Creating package file (.dsbx)";
            savefiledialog.Filter = "Package files (.dsbx)|*.dsbx";
            
            string indexfile;

            if (savefiledialog.ShowDialog() == true)
            {
                mydocpath = savefiledialog.FileName;
                // For example, choosing D:\Out\Math.dsbx gives indexfile D:\Out\index.dsb, a zip
                // entry named index.dsb, and the temporary file D:\Out\temp.dsb.
                indexfile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(mydocpath), "index.dsb");


                Pack(mydocpath, indexfile);

            }
            else
            {
                MessageBox.Show("Sorry, Can't save file");
            }
        }

        /// <summary>
        /// First writes the lecture XML to temp.dsb beside the package, then zips it. The lecture
        /// image, the author image and every attachment found on disk follow, in that order. A
        /// failed XML write is reported and nothing is packed.
        /// </summary>
        public void Pack(string putanja, string indexfile)
        {
            //create temporary dsb file
            string privremenifajl = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(putanja), "temp.dsb");
           
            // temp.dsb in the package folder is overwritten on every run. If this write fails, the
            // return below stops Pack before the package file is created.
            try
            {
                XmlSerializer xmllecture = new XmlSerializer(_newlecture.GetType());

                using (StreamWriter sw = new StreamWriter(privremenifajl))
                {
                    xmllecture.Serialize(sw, _newlecture);

                    sw.Close();
                }
            }
            catch (Exception eks)
            {
                MessageBox.Show(eks.ToString());
                return;
            }

            try
            {
                // File.Create overwrites any existing file at the package path.
                using (ZipOutputStream zipOutputStream = new ZipOutputStream(File.Create(putanja)))
                {
                    zipOutputStream.SetLevel(9);
                    // Set before any entry is added, so every entry written afterwards is
                    // encrypted with this password.
                    zipOutputStream.Password = "PACKAGE_PASSWORD_PLACEHOLDER";
                    // 0 - store only to 9 - means best compression

                    byte[] buffer = new byte[4096];

                    ICSharpCode.SharpZipLib.Zip.ZipEntry freshEntry;

                    int sourceBytes;

                    // Entry names carry no folder, so two attachments that share a name in different
                    // folders stop the packing below, since one of them would be lost on unpacking.
                    freshEntry = new ZipEntry(System.IO.Path.GetFileName(indexfile));

                    zipOutputStream.PutNextEntry(freshEntry);


                    using (System.IO.FileStream sourceStream = File.OpenRead(privremenifajl))
                    {

                        // Copies in 4096-byte chunks until Read returns 0; the final Write with
                        // count 0 adds nothing. For example, a 10,000-byte file is read as 4096,
                        // 4096, 1808 and then 0 bytes.
                        do
                        {
                            sourceBytes = sourceStream.Read(buffer, 0, buffer.Length);
                            zipOutputStream.Write(buffer, 0, sourceBytes);

                        } while (sourceBytes > 0);
                    }





                    //dodaj lecture image ukoliko postoji
                    if (File.Exists(Lecture.LectureImagePath))
                    {

                        // The entry is named after RelativeLectureImagePath, while the bytes come
                        // from LectureImagePath. File.Exists returns false for a null or empty
                        // path, so a lecture with no image adds no entry.
                        freshEntry = new ZipEntry(System.IO.Path.GetFileName(Lecture.RelativeLectureImagePath));

                        zipOutputStream.PutNextEntry(freshEntry);


                        using (System.IO.FileStream sourceStream = File.OpenRead(Lecture.LectureImagePath))
                        {
                            do
                            {
                                sourceBytes = sourceStream.Read(buffer, 0, buffer.Length);
                                zipOutputStream.Write(buffer, 0, sourceBytes);

                            } while (sourceBytes > 0);
                        }
                    }


                    //dodaj author image ukoliko postoji
                    if (File.Exists(Lecture.Author.ImagePath))
                    {
                        // Same pattern as the lecture image: the name comes from RelativeImagePath
                        // and the content from ImagePath.
                        freshEntry = new ZipEntry(Path.GetFileName(Lecture.Author.RelativeImagePath));
                        zipOutputStream.PutNextEntry(freshEntry);

                        using (System.IO.FileStream sourceStream = File.OpenRead(Lecture.Author.ImagePath))
                        {
                            do
                            {
                                sourceBytes = sourceStream.Read(buffer, 0, buffer.Length);
                                zipOutputStream.Write(buffer, 0, sourceBytes);

                            } while (sourceBytes > 0);
                        }
                    }


                    byte[] filebuffer = new byte[4096];
                    // Maps each entry name (RelativeFilePath) to the source path packed under it,
                    // so the same name coming from a different file can be detected.
                    Dictionary<string, string> packedFiles = new Dictionary<string, string>();

                    //dodaj sve files za zip
                    foreach (TTableDetail detail in Details)
                    {
                        foreach (TTFile file in detail.TTfiles)
                        {
                            // Attachments missing on disk are skipped without notice.
                            if (File.Exists(file.FilePath))
                            {
                                string packedFile;
                                // Seeing the same source path again passes this check. A different
                                // path under an existing name throws, and the catch below reports
                                // it; packing stops at that file.
                                if (packedFiles.TryGetValue(file.RelativeFilePath, out packedFile) && packedFile != file.FilePath)
                                    throw new IOException("Two attached files are named \"" + file.RelativeFilePath + "\": rename one to pack them both.");
                                packedFiles[file.RelativeFilePath] = file.FilePath;
                                freshEntry = new ZipEntry(System.IO.Path.GetFileName(file.RelativeFilePath.Trim()));
                                zipOutputStream.PutNextEntry(freshEntry);

                                using (System.IO.FileStream sourceStream = File.OpenRead(file.FilePath.Trim()))
                                {
                                    do
                                    {
                                        sourceBytes = sourceStream.Read(filebuffer, 0, filebuffer.Length);
                                        zipOutputStream.Write(filebuffer, 0, sourceBytes);

                                    } while (sourceBytes > 0);
                                }
                            }
                        }
                    }




                    // Finish writes the zip central directory, without which the archive cannot be
                    // read.
                    zipOutputStream.Finish();
                    zipOutputStream.Close();


                }
            }
            catch (Exception exc)
            {
                // Errors are only shown, and Pack returns normally, so SaveExecute cannot tell
                // success from failure.
                MessageBox.Show(exc.ToString());
                
            }
            finally
            {
                // This message is shown after every packing attempt, whether it succeeded or not.
                MessageBox.Show("Brise dsb fajl");
            }

        }


        #endregion
    }
}
