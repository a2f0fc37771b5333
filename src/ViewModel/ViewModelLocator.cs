using Elrivik.Model;

namespace Elrivik.ViewModel {
  /// <summary>
  /// This class contains static references to all the view models in the
  /// application and provides an entry point for the bindings.
  /// </summary>
  public class ViewModelLocator {
    
    /// <summary>
    /// Each view model is one process-wide instance shared by every locator object. The instance
    /// properties only forward to the static ones so that XAML bindings can reach them.
    /// </summary>
    static MainViewModel _main;
    static UserViewModel _user;
    static MyLecturesViewModel _MyLecture;
    static PlayLectureViewModel _playLectureViewModel;
    static AddEditLectureViewModel _addEditLectureViewModel;


    /// <summary>
    /// Initializes a new instance of the ViewModelLocator class.
    /// </summary>
    public ViewModelLocator() {


      // A new locator creates all the view models up front. The Create methods do nothing when an
      // instance already exists, so later locators reuse the same ones.
      CreateMain();
      CreateUser();
      CreateMyLecture();
      CreatePlayLectureViewModel();
      CreateAddEditLectureViewModel();
    }

    /// <summary>
    /// Gets the Main property.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic",
        Justification = "This non-static member is needed for data binding purposes.")]
    public static MainViewModel MainStatic {
      get {
        // A view model that was cleared is rebuilt here on its next access.
        if ( _main == null ) {
          CreateMain();
        }
        return _main;
      }
    }

    public MainViewModel Main {
      get {
        return MainStatic;
      }
    }

    /// <summary>
    /// Provides a deterministic way to delete the Main property.
    /// </summary>
    public static void ClearMain() {
      // Cleanup runs before the reference is dropped, and the next read of MainStatic builds a
      // fresh instance.
      _main.Cleanup();
      _main = null;
    }

    /// <summary>
    /// Provides a deterministic way to create the Main property.
    /// </summary>
    public static void CreateMain() {
      if ( _main == null ) {
        _main = new MainViewModel();
      }
    }

    //User settings View Model
    /// <summary>
    /// Gets the User property.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic",
        Justification = "This non-static member is needed for data binding purposes.")]
    public static UserViewModel UserStatic {
      get {
        if ( _user == null ) {
          CreateUser();
        }
        return _user;
      }
    }

    public UserViewModel User {
      get {
        return UserStatic;
      }
    }

    public static void ClearUser() {
      _user.Cleanup();
      _user = null;
    }

    public static void CreateUser() {
      if ( _user == null ) {
        _user = new UserViewModel();
      }
    }

    /// <summary>
    /// Gets the MyLecture property.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic",
        Justification = "This non-static member is needed for data binding purposes.")]
    public static MyLecturesViewModel MyLectureStatic {
      get {
        if ( _MyLecture == null ) {
          CreateMyLecture();
        }
        return _MyLecture;
      }
    }

    /// <summary>
    /// Gets the MyLecture property.
    /// </summary>
    public MyLecturesViewModel MyLectureViewModel {
      get {
        return MyLectureStatic;
      }
    }

    public static void ClearMyLecture() {
      _MyLecture.Cleanup();
      _MyLecture = null;
    }

    public static void CreateMyLecture() {
      if ( _MyLecture == null ) {
        _MyLecture = new MyLecturesViewModel();
      }
    }

    /// <summary>
    /// Same lazy single-instance pattern as Main, User and MyLecture.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic",
        Justification = "This non-static member is needed for data binding purposes.")]
    public static PlayLectureViewModel PlayLectureViewModelStatic {
      get {
        if ( _playLectureViewModel == null ) {
          CreatePlayLectureViewModel();
        }
        return _playLectureViewModel;
      }
    }

    public PlayLectureViewModel PlayLectureViewModel {
      get {
        return PlayLectureViewModelStatic;
      }
    }    
    public static void ClearPlayLectureViewModel() {
      _playLectureViewModel.Cleanup();
      _playLectureViewModel = null;
    }

    public static void CreatePlayLectureViewModel() {
      if ( _playLectureViewModel == null ) {
        _playLectureViewModel = new PlayLectureViewModel();
      }
    }  

    /// <summary>
    /// The lecture editor's view model, in the same lazy single-instance pattern.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic",
        Justification = "This non-static member is needed for data binding purposes.")]
    public static AddEditLectureViewModel AddEditLectureViewModelStatic {
      get {
        if ( _addEditLectureViewModel == null ) {
          CreateAddEditLectureViewModel();
        }
        return _addEditLectureViewModel;
      }
    }

    public AddEditLectureViewModel AddEditLectureViewModel {
      get {
        return AddEditLectureViewModelStatic;
      }
    }

    public static void ClearAddEditLectureViewModel() {
      _addEditLectureViewModel.Cleanup();
      _addEditLectureViewModel = null;
    }

    public static void CreateAddEditLectureViewModel() {
      if ( _addEditLectureViewModel == null ) {
        _addEditLectureViewModel = new AddEditLectureViewModel();
      }
    }
  
    

    /// <summary>
    /// Cleans up all the resources.
    /// </summary>
    public static void Cleanup() {
      // Runs when the main window closes and clears the view models in the order they were
      // created.
      ClearMain();
      ClearUser();
      ClearMyLecture();
      ClearPlayLectureViewModel();
      ClearAddEditLectureViewModel();
    }
  }
}
