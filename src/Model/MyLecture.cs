/*
 * Holds one lecture's details for display in lists. Every property setter except Id stores the
 * value and raises change notification by property name, so bound views refresh. An instance is
 * either created from a Lecture, which copies only its Id and CreatedDate, or created empty and
 * filled by property setters. Contains supports a case-insensitive text filter across the lecture
 * name, the description and the author's lookup name.
 */
using System;
using System.Xml.Serialization;
using GalaSoft.MvvmLight;


namespace Elrivik.Model
{
    [Serializable()]
    public class MyLecture : ViewModelBase
    {

        #region Fields

        /// <summary>
        /// File size is kept as display text; nothing here parses or checks it.
        /// </summary>
        string _fileSize;
        Author _author;
        String _id;

        String grade;
        String subject;
        String schoolType;
        String course;

        String _lectureName;

        DateTime _createdDate;
        String _description;
        String _lectureImagePath;
        String _lecturePath;
        bool _canBeModified;
  
        bool _isPublic;
        bool _isPackage;
        private string _language;
      
        #endregion

        #region Properties

        /// <summary>
        /// Gets and sets the FileSize of a particular lecture object instance.
        /// </summary>
        public String FileSize
        {
            get { return _fileSize; }
            set
            {
                _fileSize = value;
                // The string passed to RaisePropertyChanged must match the property name exactly;
                // if a property is renamed without updating it, bound views stop refreshing.
                RaisePropertyChanged("FileSize");
            }
        }

        /// <summary>
        /// Gets and sets the author of a particular lecture object instance.
        /// </summary>
        public Author Author
        {
            get { return _author; }
            set
            {
                _author = value;
                RaisePropertyChanged("Author");
            }
        }

        /// <summary>
        /// Gets and sets the id of a particular lecture object instance.
        /// </summary>
        public String Id
        {
            get { return _id; }
            set
            {
                // No notification is raised here, so a view bound to Id keeps showing the old
                // value after Id is changed.
                _id = value;
               
            }
        }

        public String Grade
        {
            get { return grade; }
            set
            {
                grade = value;
                // Notification is raised even when the new value equals the old one.
                RaisePropertyChanged("Grade");

            }
        }

        public String Subject
        {
            get { return subject; }
            set
            {
                subject = value;
                RaisePropertyChanged("Subject");

            }
        }

        public String SchoolType
        {
            get { return schoolType; }
            set
            {
                schoolType = value;
                RaisePropertyChanged("SchoolType");

            }
        }

        public String Course
        {
            get { return course; }
            set
            {
                course = value;
                RaisePropertyChanged("Course");

            }
        }

        public String LectureName
        {
            get { return _lectureName; }
            set
            {
                _lectureName = value;
                RaisePropertyChanged("LectureName");
            }

        }

        public DateTime CreatedDate
        {
            get { return _createdDate; }
            set
            {
                _createdDate = value;
                RaisePropertyChanged("CreatedDate");

            }


        }

        public String Description
        {
            get { return _description; }
            set
            {
                _description = value;
                RaisePropertyChanged("Description");

            }
        }


        /// <summary>
        /// Gets and sets the lectureImagePath of a particular lecture object instance.
        /// </summary>
        public String LectureImagePath
        {
            get { return _lectureImagePath; }
            set
            {
                _lectureImagePath = value;
                RaisePropertyChanged("LectureImagePath");

            }
        }

        /// <summary>
        /// Gets and sets the lecturePath of a particular lecture object instance.
        /// </summary>
        public String LecturePath
        {
            get { return _lecturePath; }
            set
            {
                _lecturePath = value;
                RaisePropertyChanged("LecturePath");

            }
        }

        public bool CanBeModified
        {
            get { return _canBeModified; }
            set
            {
                _canBeModified = value;
                RaisePropertyChanged("CanBeModified");
            }
        }
        /// <summary>
        /// Gets and sets the isPublic flag of a particular lecture object instance.
        /// </summary>
        public bool IsPublic
        {
            get { return _isPublic; }
            set
            {
                _isPublic = value;
                RaisePropertyChanged("IsPublic");

            }
        }

        public bool IsPackage
        {
            get { return _isPackage; }
            set
            {
                _isPackage = value;
                RaisePropertyChanged("IsPackage");

            }
        }

        public String Language
        {
            get { return _language; }
            set
            {
                _language = value;
                RaisePropertyChanged("Language");

            }
        }




        #endregion



        #region MyLecture class Constructor
        /// <summary>
        /// Initializes a new instance of the MyLecture class.
        /// </summary>
        /// <param name="lecture">The lecture whose Id and CreatedDate the new MyLecture instance takes.</param>
        public MyLecture(Lecture lecture)
        {
            // The lecture argument must not be null. These writes go straight to the fields, so no
            // change notifications are raised, and every other property keeps its default (null
            // strings, false flags).
            _id = lecture.Id;

            _createdDate = lecture.CreatedDate;
            
        }

        /// <summary>
        /// Parameterless construction leaves every field at its default. Contains below needs
        /// LectureName, Description and Author to be set first.
        /// </summary>
        public MyLecture()
        { }
        #endregion



        #region Methods

        /// <summary>
        /// Returns true at the first hit, checking in order LectureName, Description and
        /// Author.LookupName. For example, "alg" matches the name "Algebra 1" because the
        /// comparison ignores case. An empty filter matches every lecture because IndexOf returns
        /// 0. A null filter throws ArgumentNullException, and a null name, description, author or
        /// lookup name throws NullReferenceException.
        /// </summary>
        public bool Contains(string filterText)
        {
            if (this.LectureName.IndexOf(filterText, StringComparison.OrdinalIgnoreCase) >= 0)
                return true;

            if (this.Description.IndexOf(filterText, StringComparison.OrdinalIgnoreCase) >= 0)
                return true;

            if (this.Author.LookupName.IndexOf(filterText, StringComparison.OrdinalIgnoreCase) >= 0)
                return true;

            return false;
        }

        #endregion
    }

}
