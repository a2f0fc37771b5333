/*
 * Holds a lecture's general attributes as bindable properties on an MVVM Light view model base,
 * each setter raising PropertyChanged and the course-content setters also setting IsDirty. The
 * constructor sets defaults: a new id, today's date, public, modifiable and empty collections. If
 * a per-user XML settings file exists under local application data, it then copies author,
 * publisher, label and style values from that file, filling blank labels with default text.
 * LectureItems is split into two page collections. The _left and _right getters split by position
 * and mark right-hand items as page 2, while GetLectureItemsByNumber splits by each item's Page
 * value and runs whenever LectureItems is assigned or changes.
 */
namespace Elrivik.Model
{
    using System.Collections.ObjectModel;
    using System;
    using System.IO;
    using System.Xml.Serialization;
    using GalaSoft.MvvmLight;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// Lecture class containing all general attribut of the lecture
    /// </summary>
    public class Lecture : ViewModelBase
    {
        /// <summary>
        /// Starts as the local application data folder. The field initializer runs before the
        /// constructor body, so the constructor's Path.Combine sees this folder when it appends the
        /// settings file path.
        /// </summary>
        private string localapppath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        #region Private variable for all lecture general attribute
        /// <summary>
        /// Label texts read from the user settings in the constructor. Missing or blank values
        /// there are replaced with default label text.
        /// </summary>
        private string alt_schoolType;
        private string alt_subject;
        private string alt_grade;
        private string alt_teachingTopic;
        private string alt_section;
        private string alt_library;
        private BookBinding _bookBinding;
        private SerializableFont _titleFont;
        private System.Windows.Media.Color _bookColor;
        private string _coverImage;
        private string _innerImage;
        private string _publisherLogoPath;
        private string _publisherTitle;
        private string _publisherSubTitle;
        private string _copyrightMessage;
        private string _publisherDescription;
        private bool _isDirty;
        /// <summary>
        /// Every new lecture starts with this version string. The setter does not set IsDirty.
        /// </summary>
        private string _version = "1.7.6";
        private string _passView;
        private string _passModify;
        private string _description;
        private string _language;
        private string _id;
        private DateTime _createdDate;
        /// <summary>
        /// Derived from lectureItems and rebuilt on demand by the split methods below. The
        /// NonSerialized mark keeps field-based serialization from storing them.
        /// </summary>
        [NonSerialized]
        private ObservableCollection<LectureItem> lectureItems_left;
        [NonSerialized]
        private ObservableCollection<LectureItem> lectureItems_right;
        /// <summary>
        /// The only item list with its own state; the two split collections above are rebuilt from
        /// it.
        /// </summary>
        private ObservableCollection<LectureItem> lectureItems;
        private ObservableCollection<TTableDetail> ttdetails;

        private Author author;
        private string course;
        private string grade;
        private string subject;
        private string schoolType;
        private string lectureName;

        private string courseOrderNo;

        private string teachingTopic;
        private string minutesTotal;
        private string hoursTotal;
        private bool canBeModified;
        private bool isPublic;

        private string lectureImagePath;

        /// <summary>
        /// Cache only. The getter recomputes it from LectureImagePath on every read.
        /// </summary>
        private string _relativeLectureImagePath;
        private string packedPath;
        private string attachment;
        #endregion

        #region Get/set accessors for all lecture general attributes

        /// <summary>
        /// The Alt_ label setters only raise PropertyChanged and leave IsDirty untouched, as do the
        /// binding, font, colour, image, publisher, Version, Id, PackedPath and Attachment setters.
        /// Only the setters for course content, passwords, description, language, date and flags
        /// set IsDirty.
        /// </summary>
        public string Alt_SchoolType
        {
            get { return alt_schoolType; }
            set
            {
                alt_schoolType = value;
                RaisePropertyChanged("Alt_SchoolType");
            }
        }
        public string Alt_Subject
        {
            get { return  alt_subject; }
            set
            {
                alt_subject = value;
                RaisePropertyChanged("Alt_Subject");
            }
        }
        public string Alt_Grade
        {
            get { return alt_grade; }
            set
            {
                alt_grade = value;
                RaisePropertyChanged("Alt_Grade");
            }
        }
        public string Alt_TeachingTopic
        {
            get { return alt_teachingTopic; }
            set
            {
                alt_teachingTopic = value;
                RaisePropertyChanged("Alt_TeachingTopic");
            }
        }
        public string Alt_Section
        {
            get { return alt_section; }
            set
            {
                alt_section = value;
                RaisePropertyChanged("Alt_Section");
            }
        }
        public string Alt_Library
        {
            get { return alt_library; }
            set
            {
                alt_library = value;
                RaisePropertyChanged("Alt_Library");
            }
        }

        public BookBinding BookBinding
        {
            get
            {
                return _bookBinding;
            }
            set
            {
                _bookBinding = value;
                RaisePropertyChanged("BookBinding");
            }
        }
        public SerializableFont TitleFont
        {
            get
            {
                return _titleFont;
            }
            set
            {
                _titleFont = value;
                RaisePropertyChanged("TitleFont");
            }
        }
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
        public string CoverImage
        {
            get
            {
                return _coverImage;
            }
            set
            {
                _coverImage = value;
                RaisePropertyChanged("CoverImage");
            }
        }
        public string InnerImage
        {
            get
            {
                return _innerImage;
            }
            set
            {
                _innerImage = value;
                RaisePropertyChanged("InnerImage");
            }
        }
        public string PublisherLogoPath
        {
            get
            {
                return _publisherLogoPath;
            }
            set
            {
                _publisherLogoPath = value;
                RaisePropertyChanged("PublisherLogoPath");
            }
        }
        public string PublisherTitle
        {
            get
            {
                return _publisherTitle;
            }
            set
            {
                _publisherTitle = value;
                RaisePropertyChanged("PublisherTitle");
            }
        }
        public string PublisherSubTitle
        {
            get
            {
                return _publisherSubTitle;
            }
            set
            {
                _publisherSubTitle = value;
                RaisePropertyChanged("PublisherSubTitle");
            }
        }
        public string CopyrightMessage
        {
            get
            {
                return _copyrightMessage;
            }
            set
            {
                _copyrightMessage = value;
                RaisePropertyChanged("CopyrightMessage");
            }
        }
        public string PublisherDescription
        {
            get
            {
                return _publisherDescription;
            }
            set
            {
                _publisherDescription = value;
                RaisePropertyChanged("PublisherDescription");
            }
        }
        /// <summary>
        /// Set to true by the content setters. Nothing in this class sets it back to false, so it
        /// stays true until it is assigned from outside.
        /// </summary>
        public bool IsDirty
        {
            get { return _isDirty; }
            set
            {
                _isDirty = value;
                RaisePropertyChanged("IsDirty");
            }
        }
        public string Version
        {
            get { return _version; }
            set
            {
                _version = value;
                RaisePropertyChanged("Version");
            }
        }
        /// <summary>
        /// Changing either password counts as an edit, so IsDirty is raised before this property's
        /// own notification.
        /// </summary>
        public string PassView
        {
            get
            {
                return _passView;
            }
            set
            {
                _passView = value;
                IsDirty = true;
                RaisePropertyChanged("PassView");
            }
        }
        public string PassModify
        {
            get
            {
                return _passModify;
            }
            set
            {
                _passModify = value;
                IsDirty = true;
                RaisePropertyChanged("PassModify");
            }
        }
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                IsDirty = true;
                RaisePropertyChanged("Description");
            }
        }
        public string Language
        {
            get
            {
                return _language;
            }
            set
            {
                _language = value;
                IsDirty = true;
                RaisePropertyChanged("Language");
            }
        }
        /// <summary>
        /// The constructor gives Id a new GUID string. Assigning it later does not mark the lecture
        /// dirty.
        /// </summary>
        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                RaisePropertyChanged("Id");
            }
        }
        public DateTime CreatedDate
        {
            get
            {
                return _createdDate;
            }
            set
            {
                _createdDate = value;
                IsDirty = true;
                RaisePropertyChanged("CreatedDate");
            }
        }
        /// <summary>
        /// Each read rebuilds the collection from the current LectureItems. A collection passed to
        /// the setter is therefore cleared and refilled on the next read rather than kept as given.
        /// </summary>
        public ObservableCollection<LectureItem> LectureItems_left
        {
            get
            {
                GetLectureItemsLeft();
                return lectureItems_left;
            }
            set
            {
                lectureItems_left = value;
                RaisePropertyChanged("LectureItems_left");
            }
        }
        /// <summary>
        /// Keeps the same collection instance and refills it, so bound views see Clear and Add
        /// notifications instead of a new reference. A null or empty LectureItems leaves it empty.
        /// </summary>
        public void GetLectureItemsLeft()
        {
            if (lectureItems_left == null)
            {
                lectureItems_left = new ObservableCollection<LectureItem>();
            }

            lectureItems_left.Clear();
            if (LectureItems != null)
            {
                for (int i = 0; i <= LectureItems.Count - 1; i++)
                {
                    // Integer division gives the left half the extra item of an odd count. With 5
                    // items (4/2 = 2) indices 0, 1 and 2 go left; with 4 items (3/2 = 1) indices 0
                    // and 1 go left. The Page value of left items is not touched here.
                    if (i <= (LectureItems.Count - 1) / 2)
                    {
                        lectureItems_left.Add(LectureItems[i]);
                    }
                }
            }
        }

        public ObservableCollection<LectureItem> LectureItems_right
        {
            get
            {
                GetLectureItemsRight();
                return lectureItems_right;
            }
            set
            {
                lectureItems_right = value;
                RaisePropertyChanged("LectureItems_right");
            }
        }
        /// <summary>
        /// Mirror of GetLectureItemsLeft for indices above (Count-1)/2; with 5 items these are
        /// indices 3 and 4.
        /// </summary>
        public void GetLectureItemsRight()
        {
            if (lectureItems_right == null)
            {
                lectureItems_right = new ObservableCollection<LectureItem>();
            }

            lectureItems_right.Clear();
            if (LectureItems != null)
            {
                for (int i = 0; i <= LectureItems.Count - 1; i++)
                {
                    if (i > (LectureItems.Count - 1) / 2)
                    {
                        // Writing Page on the shared LectureItem objects means that merely reading
                        // LectureItems_right changes item state. GetLectureItemsByNumber later
                        // keeps these items on the right even if their position moves into the
                        // left half.
                        LectureItems[i].Page = 2;
                        lectureItems_right.Add(LectureItems[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Splits by each item's Page value instead of by position. Page 2 goes right and any other
        /// value goes left. Both collections are created if missing and cleared in place before
        /// refilling, so bound views keep their references.
        /// </summary>
        public void GetLectureItemsByNumber()
        {
            if (lectureItems_right == null)
            {
                lectureItems_right = new ObservableCollection<LectureItem>();
            }
            if (lectureItems_left == null)
            {
                lectureItems_left = new ObservableCollection<LectureItem>();
            }
            lectureItems_left.Clear();
            lectureItems_right.Clear();
            if (LectureItems != null)
            {
                for (int i = 0; i <= LectureItems.Count - 1; i++)
                {
                    if (LectureItems[i].Page == 2)
                    {
                        lectureItems_right.Add(LectureItems[i]);
                    }
                    else
                    {
                        lectureItems_left.Add(LectureItems[i]);
                    }
                }
            }
        }
        public ObservableCollection<LectureItem> LectureItems
        {
            get
            {
                return lectureItems; 
            }
            set
            {
                // The change handler follows the collection, so items added to a replaced list
                // still mark the lecture dirty and rebuild the split.
                if (lectureItems != null)
                    lectureItems.CollectionChanged -= LectureItems_CollectionChanged;
                lectureItems = value;
                if (lectureItems != null)
                    lectureItems.CollectionChanged += LectureItems_CollectionChanged;
                // Rebuilds the split by Page, then notifies all three names so views bound to
                // either half refresh. Replacing the list does not by itself set IsDirty.
                GetLectureItemsByNumber();
                
                RaisePropertyChanged("LectureItems_left");
                RaisePropertyChanged("LectureItems_right");
                RaisePropertyChanged("LectureItems");
            }
        }
        /// <summary>
        /// Replacing the collection marks the lecture dirty. Changes inside the collection are not
        /// observed here, since no handler is attached to it.
        /// </summary>
        public ObservableCollection<TTableDetail> TTdetails
        {
            get { return ttdetails; }
            set 
            {
                ttdetails = value;
                IsDirty = true;
                RaisePropertyChanged("TTdetails");
            }
        }
        /// <summary>
        /// Raises no PropertyChanged and does not set IsDirty. The constructor fills the fields of
        /// the existing Author object in place rather than assigning a new one.
        /// </summary>
        public Author Author
        {
            get { return author; }
            set { 
                author = value;
            }
        }
        /// <summary>
        /// The course-description setters from here on share one order: store the value, set
        /// IsDirty, then notify.
        /// </summary>
        public string Course
        {
            get
            {
                return course;
            }
            set
            {
                course = value;
                IsDirty = true;
                RaisePropertyChanged("Course");

            }
        }
        public string Grade
        {
            get
            {
                return grade;
            }
            set
            {
                grade = value;
                IsDirty = true;
                RaisePropertyChanged("Grade");

            }
        }
        public string Subject
        {
            get
            {
                return subject;
            }
            set
            {
                subject = value;
                IsDirty = true;
                RaisePropertyChanged("Subject");

            }
        }
        public string SchoolType
        {
            get
            {
                return schoolType;
            }
            set
            {
                schoolType = value;
                IsDirty = true;
                RaisePropertyChanged("SchoolType");

            }
        }
        public string LectureName
        {
            get
            {
                return lectureName;
            }
            set
            {
                lectureName = value;
                IsDirty = true;
                RaisePropertyChanged("LectureName");

            }
        }
        public string CourseOrderNo
        {
            get
            {
                return courseOrderNo;
            }
            set
            {
                courseOrderNo = value;
                IsDirty = true;
                RaisePropertyChanged("CourseOrderNo");

            }
        }
        public string TeachingTopic
        {
            get
            {
                return teachingTopic;
            }
            set
            {
                teachingTopic = value;
                IsDirty = true;
                RaisePropertyChanged("TeachingTopic");

            }
        }
        /// <summary>
        /// Totals are kept as strings, and nothing here parses or range-checks them.
        /// </summary>
        public string MinutesTotal
        {
            get
            {
                return minutesTotal;
            }
            set
            {
                minutesTotal = value;
                IsDirty = true;
                RaisePropertyChanged("MinutesTotal");

            }
        }
        public string HoursTotal
        {
            get
            {
                return hoursTotal;
            }
            set
            {
                hoursTotal = value;
                IsDirty = true;
                RaisePropertyChanged("HoursTotal");

            }
        }

        public bool CanBeModified
        {
            get
            {
                return canBeModified;
            }
            set
            {
                canBeModified = value;
                IsDirty = true;
                RaisePropertyChanged("CanBeModified");
            }
        }
        public bool IsPublic
        {
            get
            {
                return isPublic;
            }
            set
            {
                isPublic = value;
                IsDirty = true;
                RaisePropertyChanged("IsPublic");
            }
        }
        /// <summary>
        /// Also raises RelativeLectureImagePath, because that property is derived from this one.
        /// </summary>
        public string LectureImagePath
        {
            get
            {
                return lectureImagePath;
            }
            set
            {
                lectureImagePath = value;
                IsDirty = true;
                RaisePropertyChanged("LectureImagePath");
                RaisePropertyChanged("RelativeLectureImagePath");
            }
        }
        /// <summary>
        /// Returns only the file-name part, so Images\cover.png gives cover.png and null gives
        /// null. A value passed to the setter is overwritten by the next read.
        /// </summary>
        public string RelativeLectureImagePath
        {
            get
            {
                _relativeLectureImagePath = Path.GetFileName(LectureImagePath);
                return _relativeLectureImagePath;
            }
            set
            {
                _relativeLectureImagePath = value;
                RaisePropertyChanged("RelativeLectureImagePath");
            }
        }
        public string PackedPath
        {
            get
            {
                return packedPath;
            }
            set
            {
                packedPath = value;
                RaisePropertyChanged("PackedPath");
            }
        }

        public string Attachment
        {
            get
            {
                return attachment;
            }
            set
            {
                attachment = value;
                RaisePropertyChanged("Attachment");
            }
        }
        #endregion


        /// <summary>
        /// Initializes a new instance of the <see cref="Lecture"/> class.
        /// Create new instance of this class with default values
        /// </summary>
        public Lecture()
        {
            // After this line the field holds the full settings file path that is tested below.
            localapppath = Path.Combine(localapppath, @"Lanvarel\Dsb\user.xml");

            // These fields are assigned directly, bypassing their setters, so a new lecture starts
            // with IsDirty false.
            _id = Guid.NewGuid().ToString();
            _createdDate = DateTime.Today;
            isPublic = true;
            canBeModified = true;

            ttdetails = new ObservableCollection<TTableDetail>();
            author = new Author();
            // Assigned through the property so that the change handler is attached and both split
            // collections exist, empty.
            LectureItems = new ObservableCollection<LectureItem>();

            // Everything in this block, author data, binding, font and colour, runs only when the
            // settings file exists; the LectureItems setter above has hooked CollectionChanged.
            if (File.Exists(localapppath))
            {
                // If deserialization fails, u stays this default User. The assignments below then
                // copy its values once the message box is dismissed.
                User u = new User();
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(User));
                    using (TextReader reader = new StreamReader(localapppath))
                    {
                        u = (User)serializer.Deserialize(reader);
                        reader.Close();
                    }
                }
                catch (Exception)
                {
                    System.Windows.Forms.MessageBox.Show("Can't load user settings file");
                }

                // _bookBinding, TitleFont and BookColor are set only in this branch. Without a
                // settings file they keep their default values.
                _bookBinding = new BookBinding("Classic Binding",false,"","","");
                this.Author.Salutation = u.Salutation;
                this.Author.FirstName = u.FirstName;
                this.Author.LastName = u.LastName;
                this.Author.Address1 = u.Address1;
                this.Author.Address2 = u.Address2;

                this.Author.SchoolCity = u.SchoolCity;

              
                this.Author.School = u.Schoolname;
                this.Author.City = u.City;

                this.Author.Zip = u.Zip;
                this.Author.State = u.State;
                this.Author.Country = u.Country;
                this.Author.Mail = u.UserMail;
                this.Author.HomePhone = u.UserPhones;
                this.Author.Mobilephone = u.Mobilephone;
                this.Author.AuthorUniqueId = u.Id;
                this.Author.ImagePath = u.ImagePath;
                this.Author.Description = u.Description;

                _publisherLogoPath = u.PublisherLogoPath;
                _publisherDescription = u.PublisherDescription;
                _publisherSubTitle = u.PublisherSubTitle;
                _publisherTitle = u.PublisherTitle;
                _copyrightMessage = u.CopyrightMessage;
                alt_schoolType = u.Alt_SchoolType;
                alt_subject = u.Alt_Subject;
                alt_grade = u.Alt_Grade;
                alt_teachingTopic = u.Alt_TeachingTopic;
                alt_section = u.Alt_Section;
                alt_library = u.Alt_Library;
                // These two go through their setters, so they raise PropertyChanged during
                // construction. Neither setter sets IsDirty.
                TitleFont = u.TitleFont;
                BookColor = u.BookColor;

                // A blank label falls back to default text. A null, empty or whitespace-only value
                // such as "  " becomes "School Type:", and any other value is kept as stored. The
                // same rule is applied to each of the following labels.
                if (u.Alt_SchoolType == null || u.Alt_SchoolType.Trim() == string.Empty)
                {
                    alt_schoolType = "School Type:";
                }
                else
                {
                    alt_schoolType = u.Alt_SchoolType;
                }

                if (u.Alt_Subject == null || u.Alt_Subject.Trim() == string.Empty)
                {
                    alt_subject = "Subject:";
                }
                else
                {
                    alt_subject = u.Alt_Subject;
                }

                if (u.Alt_Grade == null || u.Alt_Grade.Trim() == string.Empty)
                {
                    alt_grade = "Grade:";
                }
                else
                {
                    alt_grade = u.Alt_Grade;
                }

                if (u.Alt_TeachingTopic == null || u.Alt_TeachingTopic.Trim() == string.Empty)
                {
                    alt_teachingTopic = "Teaching Topic:";
                }
                else
                {
                    alt_teachingTopic = u.Alt_TeachingTopic;
                }

                if (u.Alt_Section == null || u.Alt_Section.Trim() == string.Empty)
                {
                    alt_section = "Sections";
                }
                else
                {
                    alt_section = u.Alt_Section;
                }

                if (u.Alt_Library == null || u.Alt_Library.Trim() == string.Empty)
                {
                    alt_library = "Libraries";
                }
                else
                {
                    alt_library = u.Alt_Library;
                }
            }

        }

        /// <summary>
        /// Runs on every add, remove, move, replace or reset of the current LectureItems
        /// collection. It flags the lecture as changed and re-splits by Page, so a newly added item
        /// lands on the left unless its Page is already 2.
        /// </summary>
        private void LectureItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.IsDirty = true;
            GetLectureItemsByNumber();
        }
    }
}
