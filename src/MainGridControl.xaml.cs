/*
 * Code-behind for the main grid that switches between its visual states in response to string
 * messages broadcast on MVVM Light's default Messenger. Some navigation messages also forward a
 * second string to one specific view model type, so that view model learns of the switch as the
 * state changes.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Elrivik.ViewModel;
using System;
using Elrivik.View;

namespace Elrivik
{
    public partial class MainGridControl : UserControl
    {
        public MainGridControl()
        {
            // The Locator resource is added by hand only in design mode under a host whose base
            // directory contains "Blend 4", and it has to exist before InitializeComponent so XAML
            // lookups of "Locator" resolve.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this) &&
                AppDomain.CurrentDomain.BaseDirectory.Contains("Blend 4"))
            {
                this.Resources.Add("Locator", new ViewModelLocator());
            }

            InitializeComponent();

            // Receives every string sent on the default messenger, not only navigation strings;
            // unknown strings pass through all checks and change nothing.
            Messenger.Default.Register<string>(this, GoToState);
        }


        private void GoToState(string message)
        {
            // Each check is a separate if, but the strings all differ, so at most one branch runs
            // for a given message.
            if (message == "GoToPlayer")
            {

                VisualStateManager.GoToState(this, "PlayLectureState", false);
                // The two-type-parameter Send delivers only to recipients of type
                // PlayLectureViewModel that registered for strings.
                Messenger.Default.Send<string, PlayLectureViewModel>("PlayLecture");
            }
            if (message == "GoToPlayerFromMyLectures")
            {

                VisualStateManager.GoToState(this, "PlayLectureState", false);
            }

            if (message == "GoHome")
                VisualStateManager.GoToState(this, "NormalState", false);

            if (message == "GoToAddEdit")
            {

                // "GoToAddEdit" and "GoToAddEdit_edit" enter the same state and differ only in the
                // string the AddEditLectureViewModel receives; the MyLectures variant below sends
                // nothing.
                VisualStateManager.GoToState(this, "VisualState", false);
                Messenger.Default.Send<string, AddEditLectureViewModel>("CreateNewLecture");
            }
            if (message == "GoToAddEdit_edit")
            {

                VisualStateManager.GoToState(this, "VisualState", false);
                Messenger.Default.Send<string, AddEditLectureViewModel>("EditLecture");
            }
            if (message == "GoToEditorFromMyLectures")
            {

                VisualStateManager.GoToState(this, "VisualState", false);
            }
            if (message == "GoToMyLectures")
                VisualStateManager.GoToState(this, "MyLecturesState", false);
        }
    }
}
