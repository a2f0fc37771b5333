/*
 * Wraps one lecture for editing. Most public properties read and write straight through to the
 * wrapped Lecture and raise PropertyChanged. Details holds one TTDetailViewModel per TTableDetail
 * of the lecture, so the view can list and select steps. A lecture comes either from a file,
 * loaded through LectureRepository, or from an existing Lecture object; only the file constructor
 * builds Details and the collection view that tracks the current item. Commands are created on
 * first read and cached, each pairing an execute method with a can-execute check that RelayCommand
 * consults.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.CommandWpf;
using Elrivik.Model;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows;

namespace Elrivik.ViewModel
{
    public class LectureViewModel : WorkspaceViewModel
    {
        #region Fields

            private TTDetailViewModel selectedDetail;
            private ICommand _cancelCommand;
            private ICommand _firstCommand;
            private ICommand _lastCommand;
            private ICommand _modifyCommand;
            private ICommand _nextCommand;
            private ICommand _previousCommand;
            private ICommand _saveCommand;
            private ICommand _addDetailCommand;
            private ICommand _deleteDetailCommand;
            private Lecture _lecture;
            private LectureRepository _lecturerepository;
            /// <summary>
            /// Details is a parallel list of wrappers over _lecture.TTdetails, and
            /// DeleteDetailExecute removes from both so the two stay the same length.
            /// </summary>
            private ObservableCollection<TTDetailViewModel> details;
            /// <summary>
            /// This is the default collection view over details. The file constructor subscribes to
            /// its CurrentChanged, so moving the current item raises a change for SelectedDetail.
            /// </summary>
            private ICollectionView detailsCollection;
            private string filename;
            private User _user;

            public ObservableCollection<TTDetailViewModel> Details
            {
                get { return details; }
                set 
                    { 
                        details = value;
                        RaisePropertyChanged("Details");
                    }
            }

            public TTDetailViewModel SelectedDetail
            {
                get {  return selectedDetail; }
                set 
                {
                // Only a different wrapper raises PropertyChanged. Setting the same one again is
                // ignored, so a view writing back its current selection triggers no further
                // notification.
                if (selectedDetail != value)
                {
                    selectedDetail = value;
                    RaisePropertyChanged("SelectedDetail");
                }
                }
            }

            public LectureRepository LectureRepository
            {
                get { return _lecturerepository; }
                // Unlike most properties here, this setter raises no PropertyChanged.
                set { _lecturerepository = value; }
            }

            public Lecture Lecture
            {
                get { return _lecture; }
                set 
                    { 
                        // Replacing the lecture raises only Lecture. The pass-through properties
                        // below read the new object on their next get, but Details is not rebuilt
                        // here and keeps wrapping the steps it was built from.
                        _lecture = value;
                        RaisePropertyChanged("Lecture");
                    }
            }

            public Author Author
            {
                // This and every pass-through property below dereference _lecture, so they need a
                // lecture set first. After the parameterless constructor, reading any of them
                // throws NullReferenceException.
                get { return _lecture.Author;}
                set { _lecture.Author = value;
                RaisePropertyChanged("Author");
                }
            }


            public bool CanBeModified
            {
                // CanBeModified is stored on the lecture itself, so the flag travels with the
                // lecture rather than with this view model.
                get { return _lecture.CanBeModified; }
                set { _lecture.CanBeModified = value;
                RaisePropertyChanged("CanBeModified");
                }
            }


            public string Course
            {
                get { return _lecture.Course;}
                set { _lecture.Course = value;
                RaisePropertyChanged("Course");
                }
            }

            public string CourseOrderNo
            {
                get { return _lecture.CourseOrderNo; }
                set { _lecture.CourseOrderNo = value;
                RaisePropertyChanged("CourseOrderNo");
                }
            }

            public string Grade
            {
                get { return _lecture.Grade; }
                set { _lecture.Grade = value;
                RaisePropertyChanged("Grade");
                }
            }


            /// <summary>
            /// HoursTotal and MinutesTotal are strings here. They are stored and returned as given,
            /// with no parsing and no check against the minutes of the steps.
            /// </summary>
            public string HoursTotal
            {
                get { return _lecture.HoursTotal; }
                set { _lecture.HoursTotal = value;
                RaisePropertyChanged("HoursTotal");
                }
            }

            public string LectureImagePath
            {
                get { return _lecture.LectureImagePath;}
                set { _lecture.LectureImagePath = value;
                RaisePropertyChanged("LectureImagePath");
                }
            }

            public string PackedPath
            {
                get { return _lecture.PackedPath; }
                set { _lecture.PackedPath = value;
                RaisePropertyChanged("PackedPath");
                }
            }

            public string Attachment
            {
                get { return _lecture.Attachment; }
                set { _lecture.Attachment = value;
                RaisePropertyChanged("Attachment");
                }
            }

            public string LectureName
            {
                get { return _lecture.LectureName;}
                set { _lecture.LectureName = value;
                RaisePropertyChanged("LectureName");
                }
            }

            public string MinutesTotal
            {
                get { return _lecture.MinutesTotal; }
                set { _lecture.MinutesTotal = value;
                RaisePropertyChanged("MinutesTotal");
                }
            }


            public string SchoolType
            {
                get { return _lecture.SchoolType; }
                set { _lecture.SchoolType = value;
                RaisePropertyChanged("SchoolType");
                }
            }

            public string Subject
            {
                get { return _lecture.Subject; }
                set { _lecture.Subject= value;
                RaisePropertyChanged("Subject");
                }
            }


            public string TeachingTopic
            {
                get { return _lecture.TeachingTopic;}
                set { _lecture.TeachingTopic = value;
                RaisePropertyChanged("TeachingTopic");
                }
            }

            /// <summary>
            /// TTdetails exposes the lecture's own step list. Setting it replaces the list on the
            /// lecture but does not rebuild Details.
            /// </summary>
            public ObservableCollection<TTableDetail> TTdetails
            {
                get { return _lecture.TTdetails;}
                set { _lecture.TTdetails = value;
                RaisePropertyChanged("TTdetails");
                }
            }

        #endregion // Fields



        #region Constructors

        /// <summary>
        /// Wraps an existing lecture under a fixed display name. Unlike the file constructor, it
        /// leaves Details, the collection view and the repository null.
        /// </summary>
        public LectureViewModel(Lecture lecture)
        {
            _lecture = lecture;
            DisplayName = "New Lecture";
        }

        public LectureViewModel(string lecturefilename)
        {
            try
            {
                // The repository reads the given file. When it yields no lecture, _lecture stays
                // null, and the loop below that reads Lecture.TTdetails throws into the catch.
                _lecturerepository = new LectureRepository(lecturefilename);

                if (_lecturerepository.Lecture != null)
                {
                    _lecture = _lecturerepository.Lecture;
                }

                // One TTDetailViewModel is made per step in the lecture's order, so at load
                // Details and TTdetails line up index for index.
                details = new ObservableCollection<TTDetailViewModel>();
                foreach (TTableDetail detail in Lecture.TTdetails)
                {
                    details.Add(new TTDetailViewModel(detail));
                }
                // GetDefaultView returns the view WPF shares for this collection. A null result is
                // turned into an exception so the catch below reports it.
                detailsCollection = CollectionViewSource.GetDefaultView(details);
                if (detailsCollection == null)
                    throw new NullReferenceException("collectionView");

                // The handler is attached after Details is filled, so loading the steps does not
                // raise it.
                detailsCollection.CurrentChanged += detailsCollection_CurrentChanged;

                DisplayName = _lecture.LectureName;
                // A name longer than 50 characters is cut to its first 50 plus "...", so a
                // 60-character name shows as 53 characters. A null LectureName throws here and
                // lands in the catch.
                if(DisplayName.Length > 50)
                {
                    DisplayName = DisplayName.Substring(0, 50) + "...";
                }
            }
            catch(Exception )
            {
                // Any failure while loading, whether from the repository, a missing lecture or the
                // view, is reported in one modal error window. Fields set before the failure keep
                // their values, and the constructor returns normally.
                View.ErrorWindow myerrormsg = new View.ErrorWindow("Error !", "Sorry, Can't load lecture file!");
                myerrormsg.ShowDialog();
            }

        }

        /// <summary>
        /// Leaves every field null, so the pass-through properties cannot be read until Lecture is
        /// set.
        /// </summary>
        public LectureViewModel()
        {
        }

        /// <summary>
        /// The handler does not read the view's CurrentItem. It only tells bindings to re-read
        /// SelectedDetail, whose value comes from its own setter.
        /// </summary>
        void detailsCollection_CurrentChanged(object sender, EventArgs e)
        {
            //ako se promeni current item odrazi promene u property
            RaisePropertyChanged("SelectedDetail");
        }

        #endregion // Constructors

        #region Commands
            #region AddDetailCommand
                public ICommand AddDetailCommand
                {
                    get
                    {
                        // Each command is built once on first read and cached in its field, so
                        // every binding gets the same instance. RelayCommand asks the second
                        // delegate whether the command is enabled.
                        if (_addDetailCommand == null)
                        {
                            _addDetailCommand = new RelayCommand(
                                () => this.AddDetailExecute(),
                                () => this.CanAddDetailExecute()
                                );
                        }
                        return _addDetailCommand;
                    }
                }

                private bool CanAddDetailExecute()
                {
                        return true;
                }

                private void AddDetailExecute()
                {
                }
            #endregion // AddDetailCommand

            #region DeleteDetailCommand
                public ICommand DeleteDetailCommand
                {
                    get
                    {
                        if (_deleteDetailCommand == null)
                        {
                            _deleteDetailCommand = new RelayCommand(
                                () => this.DeleteDetailExecute(),
                                () => this.CanDeleteDetailExecute()
                                );
                        }
                        return _deleteDetailCommand;
                    }
                }

                private bool CanDeleteDetailExecute()
                {
                    // Delete is enabled only while a detail is selected, so when run through the
                    // command, DeleteDetailExecute always sees a non-null SelectedDetail.
                    if (SelectedDetail != null)
                        return true;

                    return false;
                }

                private void DeleteDetailExecute()
                {
                    // Removes the step from the lecture as well as its wrapper from Details.
                    _lecture.TTdetails.Remove(SelectedDetail.TTableDetail);
                    // Removing the wrapper from Details updates any list bound to it. Changing
                    // both the lecture's list and Details keeps them the same length.
                    details.Remove(SelectedDetail);
                }
            #endregion // DeleteDetailCommand

            #region CancelCommand
                public ICommand CancelCommand
                {
                    get
                    {
                        if (_cancelCommand == null)
                        {
                            _cancelCommand = new RelayCommand(
                                () => this.CancelExecute(),
                                () => this.CanCancelExecute()
                                );
                        }
                        return _cancelCommand;
                    }
                }

                private bool CanCancelExecute()
                {
                    return true;
                }

                private void CancelExecute()
                {
                }
            #endregion // CancelCommand

            #region FirstCommand
                public ICommand FirstCommand
                {
                    get
                    {
                        if (_firstCommand == null)
                        {
                            _firstCommand = new RelayCommand(
                                () => this.FirstExecute(),
                                () => this.CanFirstExecute()
                                );
                        }
                        return _firstCommand;
                    }
                }

                private bool CanFirstExecute()
                {
                    return true;
                }

                private void FirstExecute()
                {
                }
            #endregion // FirstCommand	

            #region LastCommand
                public ICommand LastCommand
                {
                    get
                    {
                        if (_lastCommand == null)
                        {
                            _lastCommand = new RelayCommand(
                                () => this.LastExecute(),
                                () => this.CanLastExecute()
                                );
                        }
                        return _lastCommand;
                    }
                }

                private bool CanLastExecute()
                {
                    return true;
                }

                private void LastExecute()
                {
                }
            #endregion // LastCommand

            #region ModifyCommand
                public ICommand ModifyCommand
                {
                    get
                    {
                        if (_modifyCommand == null)
                        {
                            _modifyCommand = new RelayCommand(
                                () => this.ModifyExecute(),
                                () => this.CanModifyExecute()
                                );
                        }
                        return _modifyCommand;
                    }
                }

                private bool CanModifyExecute()
                {
                    return true;
                }

                private void ModifyExecute()
                {
                }
            #endregion // ModifyCommand

            #region NextCommand
                public ICommand NextCommand
                {
                    get
                    {
                        if (_nextCommand == null)
                        {
                            _nextCommand = new RelayCommand(
                                () => this.NextExecute(),
                                () => this.CanNextExecute()
                                );
                        }
                        return _nextCommand;
                    }
                }

                private bool CanNextExecute()
                {
                    return true;
                }

                private void NextExecute()
                {
                }
            #endregion // NextCommand	

            #region PreviousCommand
                public ICommand PreviousCommand
                {
                    get
                    {
                        if (_previousCommand == null)
                        {
                            _previousCommand = new RelayCommand(
                                () => this.PreviousExecute(),
                                () => this.CanPreviousExecute()
                                );
                        }
                        return _previousCommand;
                    }
                }

                private bool CanPreviousExecute()
                {
                    return true;
                }

                private void PreviousExecute()
                {
                }
            #endregion // PreviousCommand	

            #region SaveCommand
                public ICommand SaveCommand
                {
                    get
                    {
                        if (_saveCommand == null)
                        {
                            _saveCommand = new RelayCommand(
                                () => this.SaveExecute(),
                                () => this.CanSaveExecute()
                                );
                        }
                        return _saveCommand;
                    }
                }

                private bool CanSaveExecute()
                {
                    return true; 
                }

                private void SaveExecute()
                {
                }
            #endregion // SaveCommand

        #endregion // Commands	
    }


}
