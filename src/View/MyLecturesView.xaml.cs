/*
 * Code-behind for a lectures view that switches between a base layout and two editing visual
 * states, one focused on a library name box and one on a lecture name box. Menu clicks enter an
 * editing state and move keyboard focus into it, while the save and cancel buttons return to
 * "BaseState". String messages sent through the default MVVM Light messenger can also request
 * focus on either box. A double click on the list runs the view model's play command unless the
 * click landed on a RepeatButton or Thumb.
 */
using Elrivik.Model;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight.Messaging;

namespace Elrivik.View
{
    public partial class MyLecturesView : UserControl
    {
        public MyLecturesView()
        {
            // At design time, when the base directory matches, the "Locator" resource is added
            // before InitializeComponent so that XAML lookups of it can resolve.
            if ((DesignerProperties.GetIsInDesignMode(this)) & (AppDomain.CurrentDomain.BaseDirectory.Contains(@"Blend 4")))
            {
                Resources.Add("Locator", new Elrivik.ViewModel.ViewModelLocator());
            }
            InitializeComponent();
            // Every string sent on the default messenger reaches Setfocus, and only the two focus
            // keys have any effect.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<string>(this, Setfocus);
        }

        private void CallEditMylecture(MyLecture lecture)
        {

        }

        void Setfocus(string message)
        {
            if (message == "FocusLibraryName")
            {
                txtLibrayName.Focus();
            }
            if (message == "FocusLectureName")
            {
                txtLectureName.Focus();
            }
        }
      

        private void btnSave_Copy_Click(object sender, RoutedEventArgs e)
        {
            // Passing false for useTransitions makes the state change at once, without animated
            // transitions.
            VisualStateManager.GoToState(this, "BaseState", false);
        }

        private void btnCancel_Copy_Click(object sender, RoutedEventArgs e)
        {
            VisualStateManager.GoToState(this, "BaseState", false);
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            VisualStateManager.GoToState(this, "VisualState1", false);
            txtLibrayName.Focus();
        }

        private void NewLibraryMenyClick_Click(object sender, RoutedEventArgs e)
        {
            VisualStateManager.GoToState(this, "VisualState1", false);
            txtLibrayName.Focus();
        }

        private void EditLectureMenuItem_Click(object sender, RoutedEventArgs e)
        {
            VisualStateManager.GoToState(this, "VisualState", false);
            txtLectureName.Focus();
        }

        private void AddLectureMenuItem_Click(object sender, RoutedEventArgs e)
        {
            VisualStateManager.GoToState(this, "VisualState", false);
            txtLectureName.Focus();
        }

        private void btnCancel_Copy1_Click(object sender, RoutedEventArgs e)
        {
            VisualStateManager.GoToState(this, "BaseState", false);
        }

        private void btnSave_Copy1_Click(object sender, RoutedEventArgs e)
        {
            VisualStateManager.GoToState(this, "BaseState", false);
        }

        private void ListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The clicked element's parent is checked so that double clicks on a RepeatButton
                // or Thumb, as found in scrollbars, do not start playback.
                var dependencyObject = VisualTreeHelper.GetParent((DependencyObject)e.OriginalSource);
                if (dependencyObject.GetType() == typeof(System.Windows.Controls.Primitives.RepeatButton) || dependencyObject.GetType() == typeof(System.Windows.Controls.Primitives.Thumb))
                {
                    e.Handled = true;
                }
            }
            catch (Exception)
            {
            }
            // If the cast or the parent lookup throws, the exception is discarded and e.Handled
            // keeps its value, so playback can still run.
            var viewModel = DataContext as Elrivik.ViewModel.MyLecturesViewModel;
            // Playback needs all three conditions: the event is not handled, DataContext is a
            // MyLecturesViewModel, and CanExecute(null) returns true.
            if (!e.Handled && viewModel != null && viewModel.PlayLectureCommand.CanExecute(null))
            {
                viewModel.PlayLectureCommand.Execute(null);
            }
        }
    }
}
