/*
 * Pairs a library name with the lectures it holds, and both properties raise PropertyChanged when
 * replaced.
 */
using System;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;

namespace Elrivik.Model
{
    /// <summary>
    /// A named library of the teacher's lectures, kept in the Registar.
    /// </summary>
    public class Library : ViewModelBase
    {
        private String _libraryName;
        private ObservableCollection<MyLecture> _myLectures = new ObservableCollection<MyLecture>();

        public String LibraryName
        {
            get { return _libraryName; }
            set
            {
                _libraryName = value;
                RaisePropertyChanged("LibraryName");
            }
        }

        public ObservableCollection<MyLecture> MyLectures
        {
            get { return _myLectures; }
            // Only swapping the whole collection raises MyLectures. Adding or removing lectures
            // notifies through the collection's own events instead.
            set
            {
                _myLectures = value;
                RaisePropertyChanged("MyLectures");
            }
        }
    }
}
