// Stand-in for Telerik UI for WPF (not served by NuGet): the grid view on WPF's DataGrid.
using System;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls.GridView;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A DataGrid whose rows are GridViewRow and that reports each loaded row.
    /// </summary>
    public class RadGridView : DataGrid
    {
        public event EventHandler<RowLoadedEventArgs> RowLoaded;

        /// <summary>
        /// Reads the items source again, for sources that do not notify their changes.
        /// </summary>
        public void Rebind()
        {
            Items.Refresh();
        }

        protected override System.Windows.DependencyObject GetContainerForItemOverride()
        {
            return new GridViewRow();
        }

        protected override void OnLoadingRow(DataGridRowEventArgs e)
        {
            base.OnLoadingRow(e);
            RowLoaded?.Invoke(this, new RowLoadedEventArgs(e.Row));
        }
    }

    /// <summary>
    /// A column bound to one member of the row's item.
    /// </summary>
    public class GridViewDataColumn : DataGridTextColumn
    {
        public BindingBase DataMemberBinding
        {
            get { return Binding; }
            set { Binding = value; }
        }
    }

    /// <summary>
    /// A column whose cells show CellTemplate.
    /// </summary>
    public class GridViewColumn : DataGridTemplateColumn
    {
    }
}

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>
    /// A row of a RadGridView.
    /// </summary>
    public class GridViewRow : DataGridRow
    {
        /// <summary>
        /// The grid that holds this row.
        /// </summary>
        public RadGridView GridViewDataControl
        {
            get { return ItemsControl.ItemsControlFromItemContainer(this) as RadGridView; }
        }
    }

    public class RowLoadedEventArgs : EventArgs
    {
        public RowLoadedEventArgs(DataGridRow row)
        {
            Row = row;
        }

        public DataGridRow Row { get; private set; }
    }
}
