/*
 * Base for closable workspace view models. DisplayName labels the workspace but raises no change
 * notification. CloseCommand raises RequestClose so the host can remove the workspace; the view
 * model never closes itself.
 */
using System;
using GalaSoft.MvvmLight;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;

namespace Elrivik.ViewModel
{
    public abstract class WorkspaceViewModel : ViewModelBase
    {
        private string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        protected WorkspaceViewModel() { }

        private RelayCommand _closeCommand;
        public ICommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                    _closeCommand = new RelayCommand(() => this.OnRequestClose());
                return _closeCommand;
            }
        }
        public event EventHandler RequestClose;
        private void OnRequestClose()
        {
            // Copying the delegate first keeps a handler removed on another thread from making the
            // call hit null.
            EventHandler handler = this.RequestClose;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

    }
}
