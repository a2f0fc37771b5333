/*
 * Describes one step of a lesson plan. It holds the step's length in minutes, its name, comment
 * and type, and text fields for work form, teaching method, aids, correlation, goals, student and
 * teacher activities, literature and other notes. It also holds the list of files attached to the
 * step. Each scalar setter raises PropertyChanged through ViewModelBase, and the file list starts
 * empty.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;


namespace Elrivik.Model
{
    public class TTableDetail : ViewModelBase
    {
        public TTableDetail()
        {
            // Creating the collection here lets callers add files straight away without a null
            // check. An ObservableCollection reports adds and removes to bound lists on its own.
            ttfiles = new ObservableCollection<TTFile>();
        }
        #region Fields

        private ObservableCollection<TTFile> ttfiles;
        private int minute;
        private string name;
          private string comment;
        private string itemtype;
        private string workForm;
        private string teachingMethod;
        private string teachingAids;
        private string correlation;
        private string goalsObjectives;
        private string studentActivities;
        private string teacherActivities;
        private string literature;
        private string other;

        public ObservableCollection<TTFile> TTfiles
            {
                get { return this.ttfiles; }
                // Unlike the other setters, this one raises no PropertyChanged. Changes to the
                // collection's contents are reported by the ObservableCollection itself.
                set { this.ttfiles = value;}
            }

        /// <summary>
        /// Minute is an int with no range check, so zero or negative values are stored as given.
        /// </summary>
        public int Minute
        {
            get { return minute; }
            set {
                minute = value;
                RaisePropertyChanged("Minute");
                }
        }

        public string Name
        {
            get { return name; }
            set {  name = value;
            RaisePropertyChanged("Name");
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

        /// <summary>
        /// ItemType is free text, and nothing here limits it to a set of values.
        /// </summary>
        public string ItemType
        {
            get { return itemtype; }
            set {
                itemtype = value;
                RaisePropertyChanged("ItemType");
                }
        }

        public string WorkForm
        {
            get { return workForm; }
            set {
                workForm = value;
                RaisePropertyChanged("WorkForm");
                }
        }

        public string TeachingMethod
        {
            get { return teachingMethod;}
            set {
                 teachingMethod = value;
                RaisePropertyChanged("TeachingMethod");

                }
        }

        public string TeachingAids
        {
            get { return teachingAids; }
            set {
                 teachingAids = value;
                RaisePropertyChanged("TeachingAids");

                }
        }

        public string Correlation
        {
            get { return correlation;}
            set {
                 correlation = value;
                RaisePropertyChanged("Correlation");

                }
        }

        public string GoalsObjectives
        {
            get { return goalsObjectives; }
            set {
                 goalsObjectives = value;
                RaisePropertyChanged("GoalsObjectives");

                }
        }

        public string StudentActivities
        {
            get { return studentActivities;  }
            set {
                 studentActivities = value;
                RaisePropertyChanged("StudentActivities");

                }
        }

        public string TeacherActivities
        {
            get { return teacherActivities;   }
            set {
                 teacherActivities = value;
                RaisePropertyChanged("TeacherActivities");

                }
        }

        public string Literature
        {
            get { return literature;}
            set {
                 literature = value;
                RaisePropertyChanged("Literature");

                }
        }

        public string Other
        {
            get { return other; }
            set {
                 other = value;
                RaisePropertyChanged("Other");

                }
        }

        #endregion // Fields
    }
}
