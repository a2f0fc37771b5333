/*
 * View model that wraps one TTableDetail for editing: most properties read and write the wrapped
 * object directly and raise change notifications under their own names. Files are kept in a
 * separate ObservableCollection filled from the detail's TTfiles, with a default collection view
 * whose current-item changes re-notify SelectedFile. The add and delete file commands are built
 * lazily on first access and can always execute; deletion removes SelectedFile from the view
 * model's own collection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Elrivik.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Data;

namespace Elrivik.ViewModel
{
    public class TTDetailViewModel : ViewModelBase
    {


        public TTDetailViewModel()
        {
            // Starts with a fresh TTableDetail and an empty file list, so the pass-through
            // properties never meet a null detail after this constructor.
            _tTableDetail = new TTableDetail();
            _ttfiles = new ObservableCollection<TTFile>();
            // This is the same default view that WPF controls bound to this collection use, so its
            // CurrentChanged reflects their current item.
            filesCollection = CollectionViewSource.GetDefaultView(_ttfiles);
            if(filesCollection == null)
            {
                throw new NullReferenceException("collectionView");
            }
            filesCollection.CurrentChanged+=filesCollection_CurrentChanged;
       
        }
        public TTDetailViewModel(TTableDetail detail)
        {
            // The detail's files are copied into a new collection, so adding or removing here
            // leaves detail.TTfiles unchanged; a null detail or a null TTfiles throws inside the
            // loop.
            _tTableDetail = detail;
            _ttfiles = new ObservableCollection<TTFile>();
            foreach(var f in _tTableDetail.TTfiles)
            {
                _ttfiles.Add(f);
            }
            filesCollection = System.Windows.Data.CollectionViewSource.GetDefaultView(_ttfiles);
            if (filesCollection == null)
            {
                throw new NullReferenceException("collectionView");
            }
            filesCollection.CurrentChanged+=filesCollection_CurrentChanged;
        }

        private void filesCollection_CurrentChanged(object sender, EventArgs e)
        {
            // Only raises the notification; SelectedFile still returns its stored field, so
            // bindings re-read that value rather than the view's current item.
            RaisePropertyChanged("SelectedFile");
        }

        TTFile selectedFile;

        public TTFile SelectedFile
        {
            get { return selectedFile; }
            set
            {
                // Assigning the same instance again raises nothing.
                if (selectedFile != value)
                {
                    selectedFile = value;
                    RaisePropertyChanged("SelectedFile");
                }
            }
        }

       #region Table of lecture items
 

        ICommand _addTTFileCommand;

        public ICommand AddTTFileCommand
        {
            get 
            {
                // Created once on first read and cached, so every binding shares one command
                // instance.
                if (_addTTFileCommand == null)
                {
                    _addTTFileCommand = new RelayCommand(
                        () => AddTTFileExecute(),
                        () => CanAddTTFileExecute());
                }
                return _addTTFileCommand; 
            }
        }

        private bool CanAddTTFileExecute()
        {
            // Always executable, so a bound control stays enabled.
            return true;
        }

        private void AddTTFileExecute()
        {
        }

        ICommand _deleteTTFileCommand;

        public ICommand DeleteTTFileCommand
        {
            get
            {
                if (_deleteTTFileCommand == null)
                {
                    _deleteTTFileCommand = new RelayCommand(
                        () => DeleteTTFileExecute(),
                        () => CanDeleteTTFileExecute());
                }
                return _deleteTTFileCommand;
            }
        }

        private bool CanDeleteTTFileExecute()
        {
            return true;
        }

        private void DeleteTTFileExecute()
        {
            // Removes from the view model's collection only; a null SelectedFile or one not in the
            // list makes Remove return false, and nothing changes.
            _ttfiles.Remove(SelectedFile);
        }
        TTableDetail _tTableDetail;
        public TTableDetail TTableDetail
        {
            get
            {
                return _tTableDetail;
            }
            // Replacing the detail raises only "TTableDetail"; the pass-through properties below
            // read from the new object, but their own names are not raised here, and TTfiles keeps
            // the files copied at construction.
            set 
            {
                _tTableDetail = value; 
                RaisePropertyChanged("TTableDetail");
            
            }
        }

        ObservableCollection<TTFile> _ttfiles;

        public ObservableCollection<TTFile> TTfiles
        {
            get { return _ttfiles; }
            set
            {
                _ttfiles = value;
                RaisePropertyChanged("TTfiles");
            }
        }
        /// <summary>
        /// Default view over the collection built in the constructor; it is not rebuilt when
        /// TTfiles is assigned a new collection.
        /// </summary>
        ICollectionView filesCollection;

        /// <summary>
        /// Each pass-through property reads or writes the wrapped detail directly, so edits land on
        /// the TTableDetail at once with no separate save step; setters notify on every assignment.
        /// </summary>
        public string Comment
        {
            get
            {
                return _tTableDetail.Comment;
            }
            set
            {
                _tTableDetail.Comment = value;
                RaisePropertyChanged("Comment");
            }
        }
        public int Minute
        {
            get
            {
                return _tTableDetail.Minute;
            }
            set
            {
                // Minute is an int, so any text-to-number conversion happens in the binding before
                // this setter runs.
                _tTableDetail.Minute = value;
                RaisePropertyChanged("Minute");
            }
        }
        public string Name
        {
            get
            {
                return _tTableDetail.Name;
            }
            set
            {
                _tTableDetail.Name = value;
                RaisePropertyChanged("Name");
            }
        }
        public string ItemType
        {
            get
            {
                return _tTableDetail.ItemType;
            }
            set
            {
                _tTableDetail.ItemType = value;
                RaisePropertyChanged("ItemType");
            }
        }
        public string WorkForm
        {
            get
            {
                return _tTableDetail.WorkForm;
            }
            set
            {
                _tTableDetail.WorkForm = value;
                RaisePropertyChanged("WorkForm");
            }
        }
        public string TeachingMethod
        {
            get
            {
                return _tTableDetail.TeachingMethod;
            }
            set
            {
                _tTableDetail.TeachingMethod = value;
                RaisePropertyChanged("TeachingMethod");
            }
        }
        public string TeachingAids
        {
            get
            {
                return _tTableDetail.TeachingAids;
            }
            set
            {
                _tTableDetail.TeachingAids = value;
                RaisePropertyChanged("TeachingAids");
            }
        }
        public string Correlation
        {
            get
            {
                return _tTableDetail.Correlation;
            }
            set
            {
                _tTableDetail.Correlation = value;
                RaisePropertyChanged("Correlation");
            }
        }

        public string GoalsObjectives
        {
            get
            {
                return _tTableDetail.GoalsObjectives;
            }
            set
            {
                _tTableDetail.GoalsObjectives = value;
                RaisePropertyChanged("GoalsObjectives");
            }
        }
        public string StudentActivities
        {
            get
            {
                return _tTableDetail.StudentActivities;
            }
            set
            {
                _tTableDetail.StudentActivities = value;
                RaisePropertyChanged("StudentActivities");
            }
        }
        public string TeacherActivities
        {
            get
            {
                return _tTableDetail.TeacherActivities;
            }
            set
            {
                _tTableDetail.TeacherActivities = value;
                RaisePropertyChanged("TeacherActivities");
            }
        }
        public string Literature
        {
            get
            {
                return _tTableDetail.Literature;
            }
            set
            {
                _tTableDetail.Literature = value;
                RaisePropertyChanged("Literature");
            }
        }
        #endregion
        public string Other
        {
            get
            {
                return _tTableDetail.Other;
            }
            set
            {
                // Other follows the same pass-through pattern, declared after the region.
                _tTableDetail.Other = value;
                RaisePropertyChanged("Other");
            }
        }
    }
}
