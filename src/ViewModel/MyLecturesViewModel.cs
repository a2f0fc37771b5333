using GalaSoft.MvvmLight;

namespace Elrivik.ViewModel
{
    public class MyLecturesViewModel : ViewModelBase
    {
    }
}
