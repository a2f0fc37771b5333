/*
 * Code-behind for a view that pages through the radBook1 control and opens the file named in
 * txtfilename. The four navigation buttons change RightPageIndex and keep it within the book's
 * page range. All four do nothing while a page fold is in progress, which the fold event handlers
 * track in the shared foldActivated flag. The button click and the list double-click both start
 * the typed path and show an error dialog if starting it throws.
 */
namespace Elrivik.View {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Telerik.Windows.Controls;

    public partial class LectureView : System.Windows.Controls.UserControl {

        #region fields
        string radnifolder;
        /// <summary>
        /// Set for the span between the book's FoldActivated and FoldDeactivated events, so button
        /// paging cannot change RightPageIndex while a fold is running.
        /// </summary>
        bool foldActivated;
        DispatcherTimer timer;
        string unzippath;
        #endregion

        #region constructor

        public LectureView() {
            InitializeComponent();
        }

        #endregion

        #region methods

        #region buttons

        [System.Runtime.InteropServices.DllImport("user32.dll")]

        static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

        [System.Runtime.InteropServices.DllImport("User32.dll", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static extern bool MoveWindow(IntPtr hWnd, int x, int y, int cx, int cy, bool repaint);

        private void PreviousButton_Click(object sender, RoutedEventArgs e) {

            if (this.foldActivated) {
                return;
            }

            // An even index steps back one and an odd index steps back two, so 4 goes to 3 and 5
            // goes to 3. Math.Max stops the result from going below 1.
            this.radBook1.RightPageIndex = Math.Max(1, this.radBook1.RightPageIndex % 2 == 0 ? this.radBook1.RightPageIndex - 1 : this.radBook1.RightPageIndex - 2);
        }

        private void HomeButton_Click(object sender, RoutedEventArgs e) {
            if (this.foldActivated) {
                return;
            }

            this.radBook1.RightPageIndex = 1;
        }

        private void NextButton_Click(object sender, RoutedEventArgs e) {
            if (this.foldActivated) {
                return;
            }

            // An even index steps forward one and an odd index steps forward two, so 4 goes to 5
            // and 5 goes to 7. The result is capped at the last item index.
            this.radBook1.RightPageIndex = Math.Min(this.radBook1.Items.Count - 1, this.radBook1.RightPageIndex % 2 == 0 ? this.radBook1.RightPageIndex + 1 : this.radBook1.RightPageIndex + 2);
        }

        private void EndButton_Click(object sender, RoutedEventArgs e) {
            if (this.foldActivated) {
                return;
            }

            this.radBook1.RightPageIndex = this.radBook1.Items.Count - 1;
        }
        #endregion

        private void radBook1_FoldActivated(object sender, Telerik.Windows.Controls.FoldEventArgs e) {
            this.foldActivated = true;
        }
        private void radBook1_FoldDeactivated(object sender, Telerik.Windows.Controls.FoldEventArgs e) {
            this.foldActivated = false;
        }

        private void RadButton_Click(object sender, RoutedEventArgs e) {
            Screen[] ekrani = Screen.AllScreens;
            // An empty path does nothing and gives no message.
            if (txtfilename.Text.ToString() != string.Empty) {
                try {
                    // The path may be a program or a document, and any exception from the start
                    // call is reported the same way.
                    Process.Start(this.txtfilename.Text);
                } catch (Exception ex) {
                    ErrorWindow EW = new ErrorWindow("Error !", "Sorry, Can't find specified file!");
                    EW.ShowDialog();
                }
            }
        }

        private void RadButton_MouseDoubleClick(object sender, MouseButtonEventArgs e) {

        }

        private void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            // Same launch and error handling as the button click handler.
            if (txtfilename.Text.ToString() != string.Empty) {
                try {
                    Process.Start(this.txtfilename.Text);
                } catch (Exception ex) {
                    ErrorWindow EW = new ErrorWindow("Error !", "Sorry, Can't find specified file!");
                    EW.ShowDialog();
                }
            }
        }

        private void LectureView_UC_Unloaded(object sender, RoutedEventArgs e) {
        }

        private void LectureView_UC_Loaded(object sender, RoutedEventArgs e) {
        }

        #endregion
    }
}
