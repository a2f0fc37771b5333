/*
 * Bindable user profile holding a set of Alt_ strings, book styling, publisher text, an image path
 * and author contact fields, with change notification through MVVM Light's ViewModelBase. Every
 * setter stores its value and raises PropertyChanged under a hard-coded name, and a few also raise
 * derived names whose getters compute from other fields. The constructor gives each instance a new
 * GUID Id and an empty LectureItems collection. IDataErrorInfo validation covers only Id,
 * FirstName and LastName and mirrors the latest failure for each of them in the Errors dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using System.IO;
using System.ComponentModel;

namespace Elrivik.Model
{
    public class User : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// The Alt_ fields are plain strings with no validation; each setter below stores
        /// unconditionally and notifies even when the value is unchanged.
        /// </summary>
        string alt_lectureType;

        public string Alt_LectureType
        {
            get { return alt_lectureType; }
            set 
            {
                alt_lectureType = value;
                // The string passed to RaisePropertyChanged has to match the property name
                // exactly, or bindings to that property will not refresh.
                RaisePropertyChanged("Alt_LectureType");
            }
        }
        string alt_workForm;
        
        public string Alt_WorkForm
        {
            get { return alt_workForm; }
            set 
            {
                alt_workForm = value;
                RaisePropertyChanged("Alt_WorkForm");
            
            }
        }
        string alt_teachingMethod;
        
        public string Alt_TeachingMethod 
        {
            get { return alt_teachingMethod; } 
            set 
            {
                alt_teachingMethod = value;
                RaisePropertyChanged("Alt_TeachingMethod");
            } 
        }
        string alt_teachingAids;
        
        public string Alt_TeachingAids
        {
            get { return alt_teachingAids; }
            set 
            {
                alt_teachingAids = value;
                RaisePropertyChanged("Alt_TeachingAids");
            } 
        }
        string alt_literature;
        
        public string Alt_Literature
        {
            get { return alt_literature; }
            set
            {
                alt_literature = value;
                RaisePropertyChanged("Alt_Literature");
            }
        }
        string alt_goalsObjectives;
        
        public string Alt_GoalsObjectives
        {
            get { return alt_goalsObjectives; }
            set
            {
                alt_goalsObjectives = value;
                RaisePropertyChanged("Alt_GoalsObjectives");
            }
        }
        string alt_studentActivities;
        
        public string Alt_StudentActivities
        {
            get { return alt_studentActivities; }
            set
            {
                alt_studentActivities = value;
                RaisePropertyChanged("Alt_StudentActivities");
            }
        }
        string alt_teacherActivities;
        
        public string Alt_TeacherActivities
        {
            get { return alt_teacherActivities; }
            set
            {
                alt_teacherActivities = value;
                RaisePropertyChanged("Alt_TeacherActivities");
            }
        }
        string alt_correlation;
        
        public string Alt_Correlation
        {
            get { return alt_correlation; }
            set
            {
                alt_correlation = value;
                RaisePropertyChanged("Alt_Correlation");
            }
        }
        string alt_schoolType;
        
        public string Alt_SchoolType
        {
            get { return alt_schoolType; }
            set
            {
                alt_schoolType = value;
                RaisePropertyChanged("Alt_SchoolType");
            }
        }
        string alt_subject;
        
        public string Alt_Subject
        {
            get { return alt_subject; }
            set
            {
                alt_subject = value;
                RaisePropertyChanged("Alt_Subject");
            }
        }
        string alt_grade;
        
        public string Alt_Grade
        {
            get { return alt_grade; }
            set
            {
                alt_grade = value;
                RaisePropertyChanged("Alt_Grade");
            }
        }
        string alt_teachingTopic;
        
        public string Alt_TeachingTopic
        {
            get { return alt_teachingTopic; }
            set
            {
                alt_teachingTopic = value;
                RaisePropertyChanged("Alt_TeachingTopic");
            }
        }
        string alt_section;
        
        public string Alt_Section
        {
            get { return alt_section; }
            set
            {
                alt_section = value;
                RaisePropertyChanged("Alt_Section");
            }
        }
        string alt_library;
        
        public string Alt_Library
        {
            get { return alt_library; }
            set
            {
                alt_library = value;
                RaisePropertyChanged("Alt_Library");
            }
        }

 
        #region Book settings

        private SerializableFont _titleFont;
        public SerializableFont TitleFont
        {
            get
            {
                return _titleFont;
            }
            set
            {
                // For a class, == is reference equality unless SerializableFont overloads it, so
                // assigning the same instance again raises nothing, while an equal but distinct
                // instance still notifies.
                if (_titleFont == value) return;
                _titleFont = value;
                RaisePropertyChanged("TitleFont");
            }
        }
        /// <summary>
        /// Color is a struct, so an unset BookColor holds the default Color value rather than null;
        /// its setter notifies on every assignment.
        /// </summary>
        private System.Windows.Media.Color _bookColor;
        public System.Windows.Media.Color BookColor
        {
            get
            {
                return _bookColor;
            }
            set
            {
                _bookColor = value;
                RaisePropertyChanged("BookColor");
            }
        }   

        /// <summary>
        /// Each new instance starts with spell checking on.
        /// </summary>
        bool _spellChecking=true;
        public bool SpellChecking
        {
            get { return _spellChecking; }
            set 
            {
                _spellChecking = value;
                RaisePropertyChanged("SpellChecking");
            }
        }

        /// <summary>
        /// Created empty in the constructor; assigning a new collection raises LectureItems so
        /// bindings move over to the new instance.
        /// </summary>
        ObservableCollection<LectureItem> lectureItems;
        public ObservableCollection<LectureItem> LectureItems
        {
            get { return lectureItems; } 
            set 
            { 
                lectureItems = value;
                RaisePropertyChanged("LectureItems");
            }
        }

        #endregion

        #region Publisher
        /// <summary>
        /// Publisher fields are free text plus a logo path; nothing here checks that the path
        /// points to an existing file.
        /// </summary>
        private string _publisherLogoPath;
        public String PublisherLogoPath
        {
            get { return _publisherLogoPath; }
            set
            {
                _publisherLogoPath = value;
                RaisePropertyChanged("PublisherLogoPath");
            }
        }

        private string _publisherTitle;
        public String PublisherTitle
        {
            get { return _publisherTitle; }
            set
            {
                _publisherTitle = value;
                RaisePropertyChanged("PublisherTitle");
            }
        }

        private string _publisherSubTitle;
        public String PublisherSubTitle
        {
            get { return _publisherSubTitle; }
            set
            {
                _publisherSubTitle = value;
                RaisePropertyChanged("PublisherSubTitle");
            }
        }

        private string _copyrightMessage;
        public String CopyrightMessage
        {
            get { return _copyrightMessage; }
            set
            {
                _copyrightMessage = value;
                RaisePropertyChanged("CopyrightMessage");
            }
        }

        #endregion

        /// <summary>
        /// Follows the same store-and-notify pattern as the Publisher region, although it is
        /// declared outside it.
        /// </summary>
        string _publisherDescription;
        public string PublisherDescription
        {
            get { return _publisherDescription; }
            set 
            {
                _publisherDescription = value;
                RaisePropertyChanged("PublisherDescription");
            }
        }

        private string _description;
        public String Description
        {
            get { return _description; }
            set
            {
                _description = value;
                RaisePropertyChanged("Description");
            }
        }

        private string _imagePath;
        public String ImagePath
        {
            get { return _imagePath; }
            set
            {
                _imagePath = value;
                RaisePropertyChanged("ImagePath");
                // RelativeImagePath is derived from ImagePath, so this setter raises it too,
                // keeping bindings to the file name in step.
                RaisePropertyChanged("RelativeImagePath");
            }
        }
        string _relativeImagePath;
        public string RelativeImagePath
        {
            get 
            { 
                // Recomputed from ImagePath on every read, e.g. C:\Images\cover.png gives
                // cover.png, and a null ImagePath gives null.
                _relativeImagePath = Path.GetFileName(ImagePath);
                return _relativeImagePath;
            }
            set
            {
                _relativeImagePath = value;
                
                RaisePropertyChanged("RelativeImagePath");
            }
        }

        /// <summary>
        /// Set to a new GUID string in the constructor; the setter accepts any value, and the "Id"
        /// check flags a null, empty or whitespace-only one.
        /// </summary>
        private string _id;
        public String Id
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChanged("Id");
            }
        }


        #region Author
        /// <summary>
        /// Of the author fields, only FirstName and LastName take part in validation and in
        /// LookupName.
        /// </summary>
        string salutation;
        public string Salutation
        {
            get
            {
                return salutation;
            }
            set
            {
                salutation = value;
                RaisePropertyChanged("Salutation");
            }
        }

        string firstName;
        public string FirstName
        {
            get
            {
                return firstName;
            }
            set
            {
                firstName = value;
                RaisePropertyChanged("FirstName");
                // LookupName is built from both names, so each name setter raises it as well.
                RaisePropertyChanged("LookupName");
            }
        }

        string lastName;
        public string LastName
        {
            get
            {
                return lastName;
            }
            set
            {
                lastName = value;
                RaisePropertyChanged("LastName");
                RaisePropertyChanged("LookupName");
            }
        }

        string address1;
        public string Address1
        {
            get
            {
                return address1;
            }
            set
            {
                address1 = value;
                RaisePropertyChanged("Address1");
            }
        }

        string address2;
        public string Address2
        {
            get
            {
                return address2;
            }
            set
            {
                address2 = value;
                RaisePropertyChanged("Address2");
            }
        }

        string city;
        public string City
        {
            get
            {
                return city;
            }
            set
            {
                city = value;
                RaisePropertyChanged("City");
            }
        }

        string state;
        public string State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
                RaisePropertyChanged("State");
            }
        }

        string zip;
        public string Zip
        {
            get
            {
                return zip;
            }
            set
            {
                zip = value;
                RaisePropertyChanged("Zip");
            }
        }

        string country;
        public string Country
        {
            get
            {
                return country;
            }
            set
            {
                country = value;
                RaisePropertyChanged("Country");
            }
        }

        string userMail;
        public string UserMail
        {
            get { return userMail; }
            set
            {
                userMail = value;
                RaisePropertyChanged("UserMail");
            }
        }

        string userPhones;
        public string UserPhones
        {
            get { return userPhones; }
            set
            {
                userPhones = value;
                RaisePropertyChanged("UserPhones");
            }
        }

        string schoolName;
        /// <summary>
        /// The property is spelled Schoolname while the field is schoolName; XAML bindings and the
        /// raised name both have to use Schoolname.
        /// </summary>
        public string Schoolname
        {
            get { return schoolName; }
            set
            {
                schoolName = value;
                RaisePropertyChanged("Schoolname");
            }
        }

        string schoolCity;
        public string SchoolCity
        {
            get { return schoolCity; }
            set
            {
                schoolCity = value;
                RaisePropertyChanged("SchoolCity");
            }
        }
        string mobilephone;
        /// <summary>
        /// Spelled Mobilephone with a lowercase p, and bindings have to use that exact spelling.
        /// </summary>
        public string Mobilephone
        {
            get { return mobilephone; }
            set
            {
                mobilephone = value;
                RaisePropertyChanged("Mobilephone");
            }
        }
        #endregion

        public User()
        {
            // A fresh GUID per instance gives each user a distinct Id that already passes the "Id"
            // validation.
            _id = Guid.NewGuid().ToString();
            // Initialized here so callers can add lecture items without a null check.
            lectureItems = new ObservableCollection<LectureItem>();

        }

        public string LookupName
        {
            // First name comes before last name with a comma between, e.g. "First" and "Last" give
            // "First, Last"; a null part becomes empty, leaving "First, " or ", Last".
            get { return string.Format("{0}, {1}", firstName, lastName); }
        }

        public override string ToString()
        {
            // Controls that show the object itself, such as list items without a template, display
            // LookupName.
            return LookupName;
        }

       #region IDataErrorInfo Members

        /// <summary>
        /// Holds error text keyed by column name; only the three validated columns that currently
        /// fail appear here.
        /// </summary>
        protected Dictionary<String, String> _errors = new Dictionary<String, String>();

        public string Error
        {
            // Null reports no object-level error; all errors are reported per column through the
            // indexer.
            get { return null; }
        }

        public IDictionary<String, String> Errors { get { return _errors; } }

        /// <summary>
        /// WPF bindings with data-error validation query this with a property name; every call
        /// re-validates that column and updates Errors as a side effect.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                String error = String.Empty;
                // Removing first clears an error that has since been fixed and keeps
                // Dictionary.Add below from throwing when the same column fails twice.
                Errors.Remove(columnName);

                switch (columnName)
                {
                    case "Id":
                        // Whitespace-only counts as missing: "  " trims to length 0 and produces
                        // the error.
                        if (string.IsNullOrEmpty(Id) || Id.Trim().Length == 0)
                            error = "ID is required";
                        break;

                    case "FirstName":
                        if (string.IsNullOrEmpty(FirstName) || firstName.Trim().Length == 0)
                            error = "First Name is required";
                        break;

                    case "LastName":
                        {
                            if (string.IsNullOrEmpty(LastName) || LastName.Trim().Length == 0)
                                error = "Last Name is required";
                            break;

                        }
                }

                // Columns other than Id, FirstName and LastName always return an empty string and
                // leave no entry.
                if (!String.IsNullOrEmpty(error))
                    _errors.Add(columnName, error);

                return error;
            }
        }

        #endregion

    }
}
