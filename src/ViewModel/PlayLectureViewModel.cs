using GalaSoft.MvvmLight;

namespace Elrivik.ViewModel
{
    public class PlayLectureViewModel : ViewModelBase
    {
    }
}
