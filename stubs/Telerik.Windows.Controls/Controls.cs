// Stand-in for Telerik UI for WPF (not served by NuGet): buttons, expanders, the book and the row
// snapshot, each on WPF's own controls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A WPF Button.
    /// </summary>
    public class RadButton : Button
    {
    }

    /// <summary>
    /// A WPF Expander.
    /// </summary>
    public class RadExpander : Expander
    {
    }

    /// <summary>
    /// One page of a RadBook.
    /// </summary>
    public class RadBookItem : ContentControl
    {
    }

    /// <summary>
    /// Data of a page fold. There is no page-curl renderer here, so no fold is ever raised.
    /// </summary>
    public class FoldEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A book that shows two facing pages: the page at RightPageIndex on the right and the one
    /// before it on the left. Pages turn by setting RightPageIndex; there is no page curl.
    /// </summary>
    public class RadBook : ItemsControl
    {
        public static readonly DependencyProperty RightPageIndexProperty = DependencyProperty.Register(
            "RightPageIndex", typeof(int), typeof(RadBook), new PropertyMetadata(0, (d, e) => ((RadBook)d).ShowPages()));

        static RadBook()
        {
            ItemsPanelProperty.OverrideMetadata(typeof(RadBook),
                new FrameworkPropertyMetadata(new ItemsPanelTemplate(new FrameworkElementFactory(typeof(BookPanel)))));
        }

        public event EventHandler<FoldEventArgs> FoldActivated;

        public event EventHandler<FoldEventArgs> FoldDeactivated;

        public int RightPageIndex
        {
            get { return (int)GetValue(RightPageIndexProperty); }
            set { SetValue(RightPageIndexProperty, value); }
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            ShowPages();
        }

        /// <summary>
        /// Shows the two facing pages and collapses the others.
        /// </summary>
        void ShowPages()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                var page = Items[i] as UIElement;
                if (page != null)
                {
                    page.Visibility = i == RightPageIndex || i == RightPageIndex - 1 ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Lays the left page in the left half and the right page in the right half.
        /// </summary>
        class BookPanel : Panel
        {
            protected override Size MeasureOverride(Size availableSize)
            {
                var page = new Size(availableSize.Width / 2, availableSize.Height);
                var size = new Size();
                foreach (UIElement child in InternalChildren)
                {
                    child.Measure(page);
                    size.Width = Math.Max(size.Width, child.DesiredSize.Width * 2);
                    size.Height = Math.Max(size.Height, child.DesiredSize.Height);
                }
                return size;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                var book = ItemsControl.GetItemsOwner(this) as RadBook;
                double half = finalSize.Width / 2;
                for (int i = 0; i < InternalChildren.Count; i++)
                {
                    bool right = book == null || i == book.RightPageIndex;
                    InternalChildren[i].Arrange(new Rect(right ? half : 0, 0, half, finalSize.Height));
                }
                return finalSize;
            }
        }
    }

    /// <summary>
    /// Snapshots of elements, as the drag cue of a row.
    /// </summary>
    public static class ImageExtensions
    {
        /// <summary>
        /// Renders the element as it is drawn now into an Image, transformed by the given transform.
        /// </summary>
        public static Image ToImage(this FrameworkElement element, Transform transform)
        {
            int width = Math.Max(1, (int)Math.Ceiling(element.ActualWidth));
            int height = Math.Max(1, (int)Math.Ceiling(element.ActualHeight));
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(element);
            return new Image { Source = bitmap, RenderTransform = transform, Stretch = Stretch.None };
        }
    }
}
