/*
 * Code-behind for a user control whose content is defined entirely in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Elrivik.View
{
    public partial class OnlineLectures : UserControl
    {
        public OnlineLectures()
        {
            InitializeComponent();
        }
    }
}
