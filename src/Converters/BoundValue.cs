/*
 * Holds a number, a lower bound and a text value for data binding. Each setter stores its value
 * and raises PropertyChanged with the property's name, even when the new value equals the old one.
 * Nothing here ties NumValue to MinValue, and no clamping happens.
 */
using System;
using System.ComponentModel;

namespace Elrivik.Converters
{
    public class BoundValue : INotifyPropertyChanged
    {
        double _value;
        double _minvalue;
        string _slika;

        public double NumValue
        {
            get { return _value; }
            set
            {
                _value = value;
                OnPropertyChanged("NumValue");
            }
        }

        public double MinValue
        {
            get { return _minvalue; }
            set
            {
                _minvalue = value;
                OnPropertyChanged("MinValue");
            }
        }

        //Slika No
        public string Slika
        {
            get { return _slika; }
            set
            {
                _slika = value;
                OnPropertyChanged("Slika");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(String propName)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a call through null.
            PropertyChangedEventHandler h = PropertyChanged;
            if (h != null)
                h(this, new PropertyChangedEventArgs(propName));
        }

        #endregion

    }
}
