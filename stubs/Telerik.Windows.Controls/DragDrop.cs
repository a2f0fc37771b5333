// Stand-in for Telerik UI for WPF (not served by NuGet): drag and drop between elements, run on
// WPF's own DragDrop. A drag asks the source (DragQuery), then each element it passes over
// (DropQuery), and tells the source how it goes (DragInfo: DropPossible, DropImpossible,
// DragComplete or DragCancel).
using System;
using System.Windows;

namespace Telerik.Windows.Controls.DragDrop
{
    public enum DragStatus
    {
        DragQuery,
        DropQuery,
        DropPossible,
        DropImpossible,
        DragComplete,
        DragCancel
    }

    /// <summary>
    /// The state of one drag, shared by all its events.
    /// </summary>
    public class DragDropOptions
    {
        public FrameworkElement Source { get; set; }

        public FrameworkElement Destination { get; set; }

        public object Payload { get; set; }

        /// <summary>
        /// Nothing in this stub reads DragCue, so a cue that a handler sets is never drawn, unlike
        /// Telerik's manager, which shows the cue beside the mouse while the drag lasts.
        /// </summary>
        public object DragCue { get; set; }

        public DragStatus Status { get; set; }

        /// <summary>
        /// The mouse position relative to the main window.
        /// </summary>
        public Point CurrentDragPoint { get; set; }

        /// <summary>
        /// Where the source was grabbed, relative to the source.
        /// </summary>
        public Point RelativeDragPoint { get; set; }
    }

    public class DragDropEventArgs : RoutedEventArgs
    {
        public DragDropEventArgs(RoutedEvent routedEvent, DragDropOptions options)
            : base(routedEvent)
        {
            Options = options;
        }

        public DragDropOptions Options { get; private set; }
    }

    public class DragDropQueryEventArgs : DragDropEventArgs
    {
        public DragDropQueryEventArgs(RoutedEvent routedEvent, DragDropOptions options)
            : base(routedEvent, options)
        {
        }

        public bool? QueryResult { get; set; }
    }

    public static class RadDragAndDropManager
    {
        static readonly RoutedEvent DragQueryEvent = Register<DragDropQueryEventArgs>("DragQuery");
        static readonly RoutedEvent DropQueryEvent = Register<DragDropQueryEventArgs>("DropQuery");
        static readonly RoutedEvent DragInfoEvent = Register<DragDropEventArgs>("DragInfo");

        public static readonly DependencyProperty AllowDragProperty = DependencyProperty.RegisterAttached(
            "AllowDrag", typeof(bool), typeof(RadDragAndDropManager), new PropertyMetadata(false, OnAllowDragChanged));

        public static readonly DependencyProperty AllowDropProperty = DependencyProperty.RegisterAttached(
            "AllowDrop", typeof(bool), typeof(RadDragAndDropManager), new PropertyMetadata(false, OnAllowDropChanged));

        static Point _grabPoint;

        static RoutedEvent Register<T>(string name)
        {
            return EventManager.RegisterRoutedEvent(name, RoutingStrategy.Direct, typeof(EventHandler<T>), typeof(RadDragAndDropManager));
        }

        public static bool GetAllowDrag(DependencyObject element)
        {
            return (bool)element.GetValue(AllowDragProperty);
        }

        public static void SetAllowDrag(DependencyObject element, bool value)
        {
            element.SetValue(AllowDragProperty, value);
        }

        public static void SetAllowDrop(DependencyObject element, bool value)
        {
            element.SetValue(AllowDropProperty, value);
        }

        public static void AddDragQueryHandler(UIElement element, EventHandler<DragDropQueryEventArgs> handler)
        {
            element.AddHandler(DragQueryEvent, handler);
        }

        public static void AddDropQueryHandler(UIElement element, EventHandler<DragDropQueryEventArgs> handler)
        {
            element.AddHandler(DropQueryEvent, handler);
        }

        public static void AddDragInfoHandler(UIElement element, EventHandler<DragDropEventArgs> handler)
        {
            element.AddHandler(DragInfoEvent, handler);
        }

        static void OnAllowDragChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.PreviewMouseLeftButtonDown -= OnMouseDown;
            element.PreviewMouseMove -= OnMouseMove;
            if ((bool)e.NewValue)
            {
                element.PreviewMouseLeftButtonDown += OnMouseDown;
                element.PreviewMouseMove += OnMouseMove;
            }
        }

        static void OnAllowDropChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.AllowDrop = (bool)e.NewValue;
            element.DragOver -= OnDragOver;
            element.Drop -= OnDrop;
            if ((bool)e.NewValue)
            {
                element.DragOver += OnDragOver;
                element.Drop += OnDrop;
            }
        }

        static void OnMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _grabPoint = e.GetPosition((IInputElement)sender);
        }

        /// <summary>
        /// Starts a drag once the mouse has moved far enough with the button held, if the source
        /// agrees, and ends it as cancelled when nothing took the drop.
        /// </summary>
        static void OnMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var source = (FrameworkElement)sender;
            Vector moved = e.GetPosition(source) - _grabPoint;
            if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed ||
                (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance &&
                 Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance))
            {
                return;
            }
            var options = new DragDropOptions { Source = source, Status = DragStatus.DragQuery, RelativeDragPoint = _grabPoint };
            var query = new DragDropQueryEventArgs(DragQueryEvent, options);
            source.RaiseEvent(query);
            if (query.QueryResult != true)
            {
                return;
            }
            System.Windows.DragDrop.DoDragDrop(source, new DataObject(typeof(DragDropOptions), options), DragDropEffects.Move);
            if (options.Status != DragStatus.DragComplete)
            {
                options.Status = DragStatus.DragCancel;
                source.RaiseEvent(new DragDropEventArgs(DragInfoEvent, options));
            }
        }

        /// <summary>
        /// Asks the element under the mouse whether it takes the drop, and tells the source.
        /// </summary>
        static void Query(object sender, DragEventArgs e, DragStatus possible, DragStatus impossible)
        {
            var options = e.Data.GetData(typeof(DragDropOptions)) as DragDropOptions;
            if (options == null)
            {
                return;
            }
            options.Destination = (FrameworkElement)sender;
            options.Status = DragStatus.DropQuery;
            var query = new DragDropQueryEventArgs(DropQueryEvent, options);
            options.Destination.RaiseEvent(query);
            options.Status = query.QueryResult == true ? possible : impossible;
            if (Application.Current != null && Application.Current.MainWindow != null)
            {
                options.CurrentDragPoint = e.GetPosition(Application.Current.MainWindow);
            }
            options.Source.RaiseEvent(new DragDropEventArgs(DragInfoEvent, options));
            e.Effects = query.QueryResult == true ? DragDropEffects.Move : DragDropEffects.None;
            e.Handled = true;
        }

        static void OnDragOver(object sender, DragEventArgs e)
        {
            Query(sender, e, DragStatus.DropPossible, DragStatus.DropImpossible);
        }

        static void OnDrop(object sender, DragEventArgs e)
        {
            Query(sender, e, DragStatus.DragComplete, DragStatus.DragCancel);
        }
    }
}
