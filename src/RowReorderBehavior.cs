/*
 * Lets rows of a RadGridView be reordered by dragging. When each row loads it is enabled for drag
 * and drop, and the handlers below are registered with RadDragAndDropManager. A drag query stores
 * the row's data item as payload, builds a drag cue and opens an invisible drop-indicator popup.
 * Drag info events colour the cue and move the indicator. The drop query accepts only rows of this
 * same grid. On DragComplete the item is removed from the ItemsSource and reinserted at the
 * hovered row's index, with a rebind when the source raises no change notifications.
 */
namespace Elrivik
{
    #region Using Directives

    using System.Collections;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Interactivity;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.DragDrop;
    using Telerik.Windows.Controls.GridView;

    #endregion

    /// <summary>
    /// Handles the reordering of items when drag and drop is used.
    /// </summary>
    public class RowReorderBehavior : Behavior<RadGridView>
    {



        /// <summary>
        /// The DropIndicatorBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty DropIndicatorBrushProperty = DependencyProperty.Register(
            "DropIndicatorBrush", typeof(Brush), typeof(RowReorderBehavior), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(100, 112, 226, 241))));

        /// <summary>
        /// The DropImpossibleBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty DropImpossibleBackgroundProperty = DependencyProperty.Register(
            "DropImpossibleBackground", typeof(Brush), typeof(RowReorderBehavior), new PropertyMetadata(new SolidColorBrush(Colors.Red))); 
        
        /// <summary>
        /// The DropPossibleBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty DropPossibleBackgroundProperty = DependencyProperty.Register(
            "DropPossibleBackground", typeof(Brush), typeof(RowReorderBehavior), new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));

        /// <summary>
        /// Created once in OnAttached and reused for every drag. It is opened in OnDragQuery,
        /// hidden through Opacity while dragging, and closed on completion or cancel.
        /// </summary>
        private Popup DropIndicator { get; set; }

        /// <summary>
        /// Created anew for each drag in OnDragQuery. OnDragInfo skips all work while it is still
        /// null.
        /// </summary>
        private Grid DragCue { get; set; }

        /// <summary>
        /// Decides whether a Rebind is needed after a reorder. A source that implements
        /// INotifyCollectionChanged updates the grid by itself.
        /// </summary>
        public bool ItemsSourceSupportNotifications
        {
            get { return this.AssociatedObject.ItemsSource is INotifyCollectionChanged; }
        }

        /// <summary>
        /// Gets or sets the DropIndicatorBrush.
        /// </summary>
        public Brush DropIndicatorBrush
        {
            get
            {
                return (Brush)this.GetValue(DropIndicatorBrushProperty);
            }

            set
            {
                this.SetValue(DropIndicatorBrushProperty, value);
            }
        }       

        /// <summary>
        /// Gets or sets the DropImpossibleBackground.
        /// </summary>
        public Brush DropImpossibleBackground
        {
            get
            {
                return (Brush)this.GetValue(DropImpossibleBackgroundProperty);
            }

            set
            {
                this.SetValue(DropImpossibleBackgroundProperty, value);
            }
        }      

        /// <summary>
        /// Gets or sets the DropPossibleBackground.
        /// </summary>
        public Brush DropPossibleBackground
        {
            get
            {
                return (Brush)this.GetValue(DropPossibleBackgroundProperty);
            }

            set
            {
                this.SetValue(DropPossibleBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        /// <remarks>
        /// Override this to hook up functionality to the AssociatedObject.
        /// </remarks>
        protected override void OnAttached()
        {
            base.OnAttached();

            // RowLoaded is where drag and drop is wired into each row as it is created.
            this.AssociatedObject.RowLoaded += this.AssociatedObject_RowLoaded;
            
            this.DropIndicator = new Popup();
            this.DropIndicator.AllowsTransparency = true;
            this.DropIndicator.Focusable = false;
            this.DropIndicator.IsManipulationEnabled = false;
            // The brush is read once, at attach time. Later changes to DropIndicatorBrush do not
            // reach this rectangle.
            this.DropIndicator.Child = new Rectangle { Fill = this.DropIndicatorBrush, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top, IsHitTestVisible = false };
        }

        /// <summary>
        /// Called when initially a row is loaded, RowLoaded event is raised.
        /// </summary>
        /// <remarks>
        /// Enables drag and drop on the row and registers the drag and drop handlers with the RadDragAndDropManager.
        /// </remarks>
        private void AssociatedObject_RowLoaded(object sender, RowLoadedEventArgs e)
        {
            var row = e.Row as GridViewRow;
            if (row != null)
            {
                // AllowDrag doubles as a marker that this row is already set up. If RowLoaded
                // fires again for the same row, no second set of handlers is added.
                if (!RadDragAndDropManager.GetAllowDrag(row))
                {
                    RadDragAndDropManager.SetAllowDrag(row, true);
                    RadDragAndDropManager.SetAllowDrop(row, true);
                    RadDragAndDropManager.AddDragQueryHandler(row, this.OnDragQuery);
                    RadDragAndDropManager.AddDragInfoHandler(row, this.OnDragInfo);
                    RadDragAndDropManager.AddDropQueryHandler(row, this.OnDropQuery);
                    // OnDropInfo is registered through AddDragInfoHandler, so it receives the same
                    // drag info events as OnDragInfo. It acts only when the status is DragComplete
                    // or DragCancel.
                    RadDragAndDropManager.AddDragInfoHandler(row, this.OnDropInfo);
                }
            }
        }

        /// <summary>
        /// Handles the DragQuery event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.DragDrop.DragDropQueryEventArgs"/> instance containing the event data.</param>
        public void OnDragQuery(object sender, DragDropQueryEventArgs e)
        {
            var row = sender as GridViewRow;
            // A drag may start only from a drag-enabled row, toward no target yet or toward
            // another grid row.
            e.QueryResult = RadDragAndDropManager.GetAllowDrag(row) && (e.Options.Destination == null || e.Options.Destination is GridViewRow);

            if (e.QueryResult == true && e.Options.Status == DragStatus.DragQuery)
            {
                // The payload is the row's bound data item, which OnDropInfo later removes and
                // reinserts. The cue is a 97% scaled image of the row inside a grid 500 wide.
                e.Options.Payload = row.DataContext;
                this.DragCue = new Grid { HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Stretch };
                this.DragCue.Children.Add(row.ToImage(new ScaleTransform { ScaleX = .97, ScaleY = .97 }));
                this.DragCue.Width = 500;
                e.Options.DragCue = this.DragCue;

                var rectangle = this.DropIndicator.Child as Rectangle;

                if (rectangle != null)
                {
                    rectangle.Height = row.ActualHeight;
                    rectangle.Width = 25;
                }

                this.DropIndicator.Height = row.ActualHeight;
                this.DropIndicator.IsHitTestVisible = false;
                // Opened with opacity 0, so it exists but stays invisible until OnDragInfo
                // positions it. Its placement is relative to the main window.
                this.DropIndicator.Opacity = 0;
                this.DropIndicator.IsOpen = true;
                this.DropIndicator.PlacementTarget = Application.Current.MainWindow;
                this.DropIndicator.Placement = PlacementMode.Top;
            }
        }

        /// <summary>
        /// Handles the DragInfo event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.DragDrop.DragDropEventArgs"/> instance containing the event data.</param>
        public void OnDragInfo(object sender, DragDropEventArgs e)
        {
            if (e.Options.Status == DragStatus.DropImpossible && this.DragCue != null)
            {
                this.DragCue.Background = this.DropImpossibleBackground;

                this.DropIndicator.Opacity = 0;
            }
            else if (this.DragCue != null)
            {
                this.DragCue.Background = this.DropPossibleBackground;
                // Subtracting the grab point inside the row gives the dragged row's top-left
                // corner, and the indicator sits one row height lower. For example, current point
                // (300, 200), relative point (40, 10) and height 24 give offsets 260 and 214.
                this.DropIndicator.HorizontalOffset = e.Options.CurrentDragPoint.X - e.Options.RelativeDragPoint.X;
                this.DropIndicator.VerticalOffset = (e.Options.CurrentDragPoint.Y - e.Options.RelativeDragPoint.Y) + this.DropIndicator.Height;

                this.DropIndicator.Opacity = 100;
            }
        }

        /// <summary>
        /// Handles the DropQuery event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.DragDrop.DragDropQueryEventArgs"/> instance containing the event data.</param>
        public void OnDropQuery(object sender, DragDropQueryEventArgs e)
        {
            var destinationRow = e.Options.Destination as GridViewRow;

            if (destinationRow != null)
            {
                // Only rows of this same grid accept the drop. A null or non-row destination is
                // refused.
                e.QueryResult = destinationRow.GridViewDataControl == this.AssociatedObject;
            }
            else
            {
                e.QueryResult = false;
            }
        }

        /// <summary>
        /// Handles the DropInfo event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.DragDrop.DragDropEventArgs"/> instance containing the event data.</param>
        public void OnDropInfo(object sender, DragDropEventArgs e)
        {
            object draggedItem = e.Options.Payload;
            GridViewRow sourceRow = e.Options.Source as GridViewRow;
            GridViewRow hoverRow = e.Options.Destination as GridViewRow;
            // A move needs both rows, a payload still present in the grid's items, and a completed
            // drag.
            if (sourceRow != null && hoverRow != null &&
                this.AssociatedObject.Items.Contains(draggedItem) &&
                e.Options.Status == DragStatus.DragComplete)
            {
                // Yields -1 when the hover row is not a container of this grid, and then nothing
                // moves.
                int hoverRowIndex = this.AssociatedObject.ItemContainerGenerator.IndexFromContainer(hoverRow);
                // The index is taken before removal, so the item ends at that index in the final
                // list. Dragging A onto C in A,B,C,D gives B,C,A,D; dragging D onto B gives
                // A,D,B,C. ItemsSource must be an IList for this.
                if (hoverRowIndex != -1)
                {
                    (this.AssociatedObject.ItemsSource as IList).Remove(draggedItem);
                    (this.AssociatedObject.ItemsSource as IList).Insert(hoverRowIndex, draggedItem);
                    if (!this.ItemsSourceSupportNotifications)
                    {
                        // A plain list raises no change events, so the grid is rebound to show the
                        // new order.
                        this.AssociatedObject.Rebind();
                    }
                }

                // Closes the popup after any completed drop onto a grid row, even when the index
                // lookup found nothing to move.
                this.DropIndicator.IsOpen = false;
            }

            // A cancelled drag only hides the indicator and leaves the items as they were.
            if (e.Options.Status == DragStatus.DragCancel)
            {
                this.DropIndicator.IsOpen = false;
            }
        }
    }
}
