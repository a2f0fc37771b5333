/*
 * Holds a named registar with a description and a collection of Library objects. Property changes
 * are announced through the MVVM Light base class so that bound views refresh. Validation follows
 * IDataErrorInfo: bindings query the indexer per property, and the indexer also records its latest
 * message in Error. DeepClone returns a copy whose Libraries collection is separate from the
 * original's.
 */
using System;
using GalaSoft.MvvmLight;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Elrivik.Model
{
    public class Registar:ViewModelBase,IDataErrorInfo
    {

        #region Fields

        private ObservableCollection<Library> _libraries;

        private String _registarName;
        private String _registarDescription;

        /// <summary>
        /// NonSerialized keeps the transient validation message out of runtime serialization.
        /// </summary>
        [NonSerialized()]
        private String _error;

        public ObservableCollection<Library> Libraries
        {
            get
            {
                return _libraries;
            }
            set
            {
                _libraries = value;
                RaisePropertyChanged("Libraries");
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Libraries starts as an empty collection. The setter accepts any replacement, including
        /// null.
        /// </summary>
        public Registar()
        {
            _libraries = new ObservableCollection<Library>();
        }
        #endregion

        #region Properties

        public String RegistarName
        {
            get
            {
                return _registarName;
            }
            set
            {
                _registarName = value;
                RaisePropertyChanged("RegistarName");
            }
        }

        public String RegistarDescription
        {
            get
            {
                return _registarDescription;
            }
            set
            {
                _registarDescription = value;
                RaisePropertyChanged("RegistarDescription");
            }
        }
        #endregion


        /// <summary>
        /// MemberwiseClone copies fields shallowly, so the clone gets a Libraries collection of its
        /// own, holding the same libraries. GetFields() without flags lists public fields only, and
        /// only those holding a Registar are replaced by a recursive clone.
        /// </summary>
        public Registar DeepClone()
        {
            Registar newClone = (Registar) this.MemberwiseClone();
            newClone._libraries = new ObservableCollection<Library>(_libraries);
            System.Type type = newClone.GetType();
            FieldInfo[] fields = type.GetFields();
            foreach (var field in fields)
            {
                object os = field.GetValue(this);
                if (os is Registar)
                {
                    Registar cp = (Registar) os;
                    Registar cpNew = cp.DeepClone();
                    field.SetValue(newClone, cpNew);
                }
            }
            return newClone;
        }

        /// <summary>
        /// A value set here lasts only until the next indexer call, which overwrites it.
        /// </summary>
        public string Error
        {
            get { return _error; }
            set { _error = value; }
        }

        /// <summary>
        /// Only RegistarName is checked, and a null or empty name gives the message. Each query
        /// overwrites _error, so Error reflects the most recent column asked about: querying
        /// "RegistarName" with an empty name sets it, and a following query for
        /// "RegistarDescription" clears it to null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                _error = null;
                string result = null;

                if ((columnName == "RegistarName") && (String.IsNullOrEmpty(RegistarName)))                
                {
                    result = "Name has to be set!";
                }
                
                _error = result;
                return result;
            }
        }
    }
}
