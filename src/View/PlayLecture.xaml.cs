/*
 * A WPF user control that counts elapsed seconds and captures screen images. Start creates one
 * DispatcherTimer on first use and reads the BoundValue resource. Each tick adds a second and
 * recomputes minutes. Pause/Resume toggles that same timer, and Reset zeroes both values. A
 * capture copies the second monitor into two image controls, either on a button click or every
 * second while auto-capture is checked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Elrivik.Converters;
using System.Windows.Threading;
using Elrivik.ViewModel;
using Telerik.Windows.Controls;
using System.Drawing;
using Telerik.Windows.Controls.Gauge;
using Telerik.Windows.Controls.Gauges;
using Elrivik.Model;
using System.Windows.Forms;
using System.Windows.Media;


namespace Elrivik.View
{
    /// <summary>
    /// Interaction logic for PlayLecture.xaml
    /// </summary>
    public partial class PlayLecture : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Null until the first Start; Stop and Reset act on this same instance.
        /// </summary>
        DispatcherTimer timer;
        BoundValue val;
        DispatcherTimer timer_AutoCapture;


        private void btnstart_Click(object sender, RoutedEventArgs e)
        {
            // The tick handler and Reset both use val, so it is set here before the timer can
            // tick.
            val = this.Resources["boundValue"] as BoundValue;

            // One timer serves every start, so no second timer ticks after a Reset.
            if (timer == null)
            {
                timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromSeconds(1);
                timer.Tick += timer_Tick;
            }
            timer.Start();

            btnstop.IsEnabled = true;
            btnstop.Content = "Pause";
            btnstart.IsEnabled = false;
        }

        void timer_Tick(object sender, EventArgs e)
        {
            val.NumValue += 1;
            // Minutes are recomputed from the running total rather than incremented, so they stay
            // consistent with NumValue.
            val.MinValue = val.NumValue / 60;
        }

        private void btnstop_Click(object sender, RoutedEventArgs e)
        {
            // The button's text serves as the state flag: "Pause" means the timer is running.
            if ((string)btnstop.Content == "Pause")
            {
                timer.Stop();
                btnstop.Content = "Resume";
            }
            else
            {
                timer.Start();
                btnstop.Content = "Pause";
            }

        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Reset before the first start does nothing. Afterwards the buttons are as at the
            // first start: Start enabled, Stop disabled until the timer runs again.
            if (timer != null)
            {
                timer.Stop();
                btnstart.IsEnabled = true;
                btnstart.Content = "Start";
                btnstop.IsEnabled = false;
                btnstop.Content = "Stop";

                val.NumValue = 0;
                val.MinValue = 0;
            }
        }



        private void btnListMonitors_Click(object sender, RoutedEventArgs e)
        {

            CaptureScreen(Screen.AllScreens);

        }

        private void CaptureScreen(Screen[] screens)
        {
            try
            {
                // Index 1 is the second entry in Screen.AllScreens. With fewer screens this
                // throws, the catch below absorbs it, and the images keep their previous source.
                var bounds = screens[1].Bounds;
                var size = bounds.Size;

                using (var bitmap = new System.Drawing.Bitmap(size.Width, size.Height))
                using (var screenGraphics = Graphics.FromImage(bitmap))
                {
                    // Copies from the monitor's top-left corner into the bitmap at 0,0, so the
                    // bitmap holds exactly that monitor's area.
                    screenGraphics.CopyFromScreen(screens[1].Bounds.X, screens[1].Bounds.Y, 0, 0, size);
                    imgClone.Source = bitmap.ToImageSource();
                    imgToolTip.Source = bitmap.ToImageSource();

                }

            }
            catch (Exception)
            {

            }
        }

        private void btnToggleAutoCapture_Checked(object sender, RoutedEventArgs e)
        {
            // Each Checked event creates a new timer, and Unchecked stops whichever one was
            // created last.
            timer_AutoCapture = new DispatcherTimer();
            timer_AutoCapture.Interval = TimeSpan.FromSeconds(1);
            timer_AutoCapture.Tick += timer_AutoCapture_Tick;
            timer_AutoCapture.Start();

            // Captures once immediately so the image updates without waiting a full second.
            CaptureScreen(Screen.AllScreens);

            btnToggleAutoCapture.Content = "Off";
        }

        void timer_AutoCapture_Tick(object sender, EventArgs e)
        {
            CaptureScreen(Screen.AllScreens);
        }

        private void btnToggleAutoCapture_Unchecked(object sender, RoutedEventArgs e)
        {
            // Relies on Checked having run first, since the field is null until then.
            timer_AutoCapture.Stop();
            btnToggleAutoCapture.Content = "On";
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }


        public PlayLecture()
        {
            InitializeComponent();
        }



    }
}
