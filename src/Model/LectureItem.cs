/*
 * Holds a page number, name and description for one lecture entry, raising PropertyChanged through
 * ViewModelBase on every set.
 */
using GalaSoft.MvvmLight;

namespace Elrivik.Model
{
    public class LectureItem : ViewModelBase
    {

        /// <summary>
        /// Page starts at 1 rather than 0, and the setter stores any value without a range check.
        /// </summary>
        int _page = 1;
        string _name = null;
        string _description = null;

        public int Page
        {
            get { return _page; }
            set
            {
                _page = value;
                RaisePropertyChanged("Page");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                RaisePropertyChanged("Description");
            }
        }



    }
}
