// Stand-in for Telerik UI for WPF (not served by NuGet): a radial gauge drawn with WPF's own
// drawing, each scale a dial and each needle a line turned by its value.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls.Gauge
{
    /// <summary>
    /// Holds one gauge.
    /// </summary>
    public class RadGauge : ContentControl
    {
    }
}

namespace Telerik.Windows.Controls.Gauges
{
    /// <summary>
    /// Lays its scales over one another.
    /// </summary>
    public class RadialGauge : Grid
    {
    }

    /// <summary>
    /// A round dial from Min to Max, a full turn, whose size is Radius times half the gauge.
    /// </summary>
    public class RadialScale : Grid
    {
        public RadialScale()
        {
            Min = 0;
            Max = 100;
            Radius = 1;
        }

        public double Min { get; set; }

        public double Max { get; set; }

        public double Radius { get; set; }

        /// <summary>
        /// The needles of this scale.
        /// </summary>
        public UIElementCollection Indicators
        {
            get { return Children; }
        }

        internal double RadiusOf(Size size)
        {
            return Radius * Math.Min(size.Width, size.Height) / 2;
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            var size = new Size(ActualWidth, ActualHeight);
            dc.DrawEllipse(null, new Pen(Brushes.Gray, 1), new Point(size.Width / 2, size.Height / 2), RadiusOf(size), RadiusOf(size));
        }
    }

    /// <summary>
    /// Points from the centre of its scale at Value, clockwise from the top.
    /// </summary>
    public class Needle : FrameworkElement
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(Needle), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        protected override void OnRender(DrawingContext dc)
        {
            var scale = Parent as RadialScale;
            if (scale == null || scale.Max <= scale.Min)
            {
                return;
            }
            var size = new Size(ActualWidth, ActualHeight);
            double angle = (Value - scale.Min) / (scale.Max - scale.Min) * 2 * Math.PI;
            double length = scale.RadiusOf(size);
            var centre = new Point(size.Width / 2, size.Height / 2);
            dc.DrawLine(new Pen(Brushes.Red, 2), centre, new Point(centre.X + length * Math.Sin(angle), centre.Y - length * Math.Cos(angle)));
        }
    }
}
