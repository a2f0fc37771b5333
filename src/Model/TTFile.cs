using System.ComponentModel;
using GalaSoft.MvvmLight;
using System.IO;

namespace Elrivik.Model
{
    public class TTFile : ViewModelBase
    {
        private bool _isInternetLink = false;
        public bool IsInternetLink    //isInternetLink="true", ili isInternetLink="false"
        {
            get { return _isInternetLink; }
            set
            {
                _isInternetLink = value;
                RaisePropertyChanged("IsInternetLink");
            }
        }
       
        #region Fields

        private string orderNo;
        private string description;
        private string _copyrightNotes;
        
        private string filePath;
        private string _relativeFilePath;

        private string openProgramPath;
        private string comment;
        private string fileType;

        public string OrderNo
        {
            get { return orderNo; }
            set {
                 orderNo = value;
                RaisePropertyChanged("OrderNo");
                }
        }

        public string Description
        {
            get { return description; }
            set {
                 description = value;
                RaisePropertyChanged("Description");

                }
        }

        public string CopyrightNotes
        {
            get { return _copyrightNotes; }
            set
            {
                _copyrightNotes = value;
                RaisePropertyChanged("CopyrightNotes");

            }
        }

        public string FilePath
        {
            get { return filePath;  }
            set {
                filePath = value;
                RaisePropertyChanged("FilePath");
                // RelativeFilePath is computed from FilePath on each read, so bound views need
                // this extra notification to refresh the short name.
                RaisePropertyChanged("RelativeFilePath");
                }
        }

        public string RelativeFilePath
        {
            get {
                // The getter always recomputes the name from FilePath and overwrites the field, so
                // a value stored through the setter lasts only until the next read. For example,
                // FilePath "C:\docs\a.pdf" reads back as "a.pdf", and a null FilePath gives null.
                _relativeFilePath = Path.GetFileName(FilePath);
                return _relativeFilePath ; }
            set
            {
                _relativeFilePath = value;
                RaisePropertyChanged("RelativeFilePath");
            }
        }

        public string OpenProgramPath
        {
            get { return openProgramPath; }
            set {
                 openProgramPath = value;
                RaisePropertyChanged("OpenProgramPath");

                }
        }

        public string Comment
        {
            get { return comment; }
            set {
                 comment = value;
                RaisePropertyChanged("Comment");

                }
        }

        public string FileType
        {
            get { return fileType; }
            set {
                 fileType = value;
                RaisePropertyChanged("FileType");
                }
        }
        #endregion // Fields
    }
}
