/*
 * Code-behind for a lecture add/edit control that pairs a Telerik RadBook page viewer with editing
 * of attached files. The four navigation buttons move the book's RightPageIndex, but they do
 * nothing while a page fold is in progress; the fold events keep the foldActivated flag up to
 * date. The open buttons and double-click handlers pass the path typed in a text box to
 * Process.Start and show an ErrorWindow if that fails. The choose and delete buttons change the
 * FilePath of the TTFile bound to the clicked button, then message AddEditLectureViewModel through
 * the MvvmLight Messenger. The remaining handlers move keyboard focus to the minute text boxes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Elrivik.ViewModel;

using Elrivik.Model;
using GalaSoft.MvvmLight.Messaging;
using System.Diagnostics;
using System.Windows.Threading;
using Telerik.Windows.Controls;


namespace Elrivik.View
{
    public partial class AddEditLLecture1 : UserControl
    {
        public AddEditLLecture1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True from FoldActivated until FoldDeactivated; each navigation handler returns early
        /// while it is set, so a button press cannot change pages during a fold.
        /// </summary>
        bool foldActivated = false;

        private void PreviousButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.foldActivated)
            {
                return;
            }

            // An even index steps back one and an odd index steps back two, with a floor of 1. For
            // example, 4 becomes 3, 5 becomes 3, and 1 gives Max(1, -1), which is 1.
            this.radBook1.RightPageIndex = Math.Max(1, this.radBook1.RightPageIndex % 2 == 0 ? this.radBook1.RightPageIndex - 1 : this.radBook1.RightPageIndex - 2);
        }

        private void HomeButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.foldActivated)
            {
                return;
            }

            this.radBook1.RightPageIndex = 1;
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.foldActivated)
            {
                return;
            }

            // An even index steps forward one and an odd index steps forward two, capped at the
            // last item. With 10 items, 7 becomes 9, 8 becomes 9, and 9 gives Min(9, 11), which is
            // 9.
            this.radBook1.RightPageIndex = Math.Min(radBook1.Items.Count - 1, this.radBook1.RightPageIndex % 2 == 0 ? this.radBook1.RightPageIndex + 1 : this.radBook1.RightPageIndex + 2);
        }

        private void EndButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.foldActivated)
            {
                return;
            }

            this.radBook1.RightPageIndex = radBook1.Items.Count - 1;
        }

        private void radBook1_FoldActivated(object sender, FoldEventArgs e)
        {
            this.foldActivated = true;
        }

        private void radBook1_FoldDeactivated(object sender, FoldEventArgs e)
        {
            this.foldActivated = false;
        }

        private void RadButton_Click(object sender, RoutedEventArgs e)

        {


            // Empty text skips the launch entirely. Any exception Process.Start throws for the
            // path is caught and shown as a modal error dialog.
            if (this.txtfilename.Text.ToString() != string.Empty)

            {

                try
                {
                    string strFilePath = this.txtfilename.Text;
                    System.Diagnostics.Process.Start(strFilePath);

                }
                catch (Exception)
                {
                    ErrorWindow myError = new ErrorWindow("Error !", "Sorry, Can't find specified file!");
                    myError.ShowDialog();
                }

            }

        }



        private void RadButton_Click1(object sender, RoutedEventArgs e)

        {


            // Same flow as the first open button, but it reads the second file name box.
            if (this.txtfilename1.Text.ToString() != string.Empty)

            {

                try
                {

                    string strFilePath = this.txtfilename1.Text;
                    System.Diagnostics.Process.Start(strFilePath);

                }
                catch (Exception)
                {

                    ErrorWindow myError = new ErrorWindow("Error !", "Sorry, Can't find specified file!");
                    myError.ShowDialog();
                }

            }

        }



        /// <summary>
        /// Unlike the button handler, this makes no empty-text check, so every double-click reaches
        /// Process.Start and any exception goes to the error dialog.
        /// </summary>
        private void ListView_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            try
            {

                string strFilePath = this.txtfilename.Text;
                System.Diagnostics.Process.Start(strFilePath);

            }
            catch (Exception)
            {

                ErrorWindow myError = new ErrorWindow("Error !", "Sorry, Can't find specified file!");
                myError.ShowDialog();
            }

        }




        /// <summary>
        /// Double-click counterpart for the second file name box; only its error text differs.
        /// </summary>
        private void ListView_MouseDoubleClick1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            try
            {
                string strFilePath = this.txtfilename1.Text;
                System.Diagnostics.Process.Start(strFilePath);

            }
            catch (Exception)
            {

                ErrorWindow myError = new ErrorWindow("Error !", "Specified file can not be found!");
                myError.ShowDialog();
            }


        }

        private void buttonChooseFile_Click(object sender, RoutedEventArgs e)
        {

            // The button's DataContext is expected to be the TTFile row it belongs to. Because tf
            // is first used inside the try, a non-TTFile context ends in the error dialog instead
            // of escaping the handler.
            Button btn = sender as Button;
            TTFile tf = btn.DataContext as TTFile;

            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            // Each label|pattern pair is one filter entry. The default filter index selects the
            // first entry, so "All Files" is what the dialog shows first.
            dlg.Filter = "All Files |*.*|Picture Files|*.jpg;*.jpeg;*.wmf;" +
                 "*.gif;*.tiff;*.bmp;*.png|Movie Files |*.avi;*.wmv;*.mov;*.mpeg;*.mp4;*.flv;*.3gp;*.mkv|Audio Files |*.wma;*.mp3;*.mid;*.midi;*.kar;*.wav;*.ogg|Office Files|*.doc;*.docx;*.xls;*.xlsx;*.ppt;*.pptx|Acrobat Reader Files|*.pdf";
            
            // ShowDialog returns a nullable bool, and only true (the user chose a file) continues.
            // Cancelling leaves FilePath unchanged and sends no message.
            if (dlg.ShowDialog() == true)
            {

                 try
                {
                    tf.FilePath = dlg.FileName;
                    // Delivered only to registered recipients of type AddEditLectureViewModel. It
                    // runs after the assignment, so a failed assignment skips the dirty message.
                    Messenger.Default.Send<string, AddEditLectureViewModel>("SetIsDirtyTrue");
                }
                 catch (Exception)
                 {


                     ErrorWindow myError = new ErrorWindow("Error !", "Sorry, Can't open file!");
                     myError.ShowDialog();
                 }
            }
        }

        private void buttonDeleteFile_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            TTFile tf = btn.DataContext as TTFile;

            try
            {
                // A file is cleared by setting an empty string rather than null, and the row stays
                // in place.
                tf.FilePath = "";
                Messenger.Default.Send<string, AddEditLectureViewModel>("SetIsDirtyTrue");
            }
            catch (Exception)
            {
                ErrorWindow myError = new ErrorWindow("Error !", "Sorry, Can't delete file!");
                myError.ShowDialog();
            }
        }


        /// <summary>
        /// Adding and editing a detail both put the cursor in the same minute box.
        /// </summary>
        private void btnAddDetail_Click(object sender, RoutedEventArgs e)
        {
            this.txtMinute.Focus();
        }


        private void btnEditDetail_Click(object sender, RoutedEventArgs e)
        {
            this.txtMinute.Focus();
        }

        /// <summary>
        /// The TTFile add and edit buttons use the second minute box instead.
        /// </summary>
        private void btnAddTTFile_Click(object sender, RoutedEventArgs e)
        {
            this.txtMinute1.Focus();
        }

        private void btnEditTTFile_Click(object sender, RoutedEventArgs e)
        {
            this.txtMinute1.Focus();
        }

        
        private void EditLecGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Focus is queued at Render priority so it runs after the visibility change has been
            // processed; the handler fires on both show and hide.
            this.Dispatcher.BeginInvoke(
          DispatcherPriority.Render,
          new Action(() => Keyboard.Focus(txtMinute)));

        }

        
        private void EditLecGrid_Copy_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(
          DispatcherPriority.Render,
          new Action(() => Keyboard.Focus(txtMinute1)));
        }        

    }
}
