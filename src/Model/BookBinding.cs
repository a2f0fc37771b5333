/*
 * Holds a display name, a visibility flag and three strings for a book binding's left cover and
 * its inside left and right. Each property raises PropertyChanged through ViewModelBase when set.
 * The parameterless constructor leaves every string null and the flag false. The five-argument
 * constructor assigns through the setters, so each assignment raises its own notification.
 */
using System;
using GalaSoft.MvvmLight;

namespace Elrivik.Model
{
    public class BookBinding : ViewModelBase
    {
        bool _bindingIsVisible = false;
        string _displayName = null;
        string _coverLeft = null;
        string _insideLeft = null;
        string _insideRight = null;

        public bool BindingIsVisible
        {
            get { return _bindingIsVisible; }
            set
            {
                _bindingIsVisible = value;
                RaisePropertyChanged("BindingIsVisible");
            }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                RaisePropertyChanged("DisplayName");
            }
        }

        public string CoverLeft
        {
            get { return _coverLeft;}
            set
            {
                _coverLeft = value;
                RaisePropertyChanged("CoverLeft");
            }
        }

        public string InsideLeft
        {
            get { return _insideLeft; }
            set
            {
                _insideLeft = value; 
                RaisePropertyChanged("InsideLeft");
            }
        }

        public string InsideRight
        {
            get { return _insideRight; }
            set
            {
                _insideRight = value; 
                RaisePropertyChanged("InsideRight");
            }

        }

        public BookBinding() { }
        /// <summary>
        /// Stores each argument as given, with no null or empty checks, in the same order as the
        /// parameters.
        /// </summary>
        public BookBinding(string displayname, bool bindingisvisible, String coverleft, String insideleft, String insideright)
        {
            DisplayName = displayname;
            BindingIsVisible = bindingisvisible;
            CoverLeft = coverleft;
            InsideLeft = insideleft;
            InsideRight = insideright;
        }
    }
}
