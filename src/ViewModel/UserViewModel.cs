/*
 * View model for the user settings dialog, which edits one User profile kept as XML in the local
 * app data folder. The parameterless constructor registers for string messages, then loads
 * user.xml or builds a new User with nine default lecture items. The wrapper properties read and
 * write the User's fields directly and raise change notifications. Save copies the bound title
 * font into the User, serializes it over the file and reloads it, while Cancel reloads the file to
 * drop edits. Lecture items are edited through TempName and TempDescription, which are written
 * into an item only when the save-item command runs.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

using System.Xml;
using System.Xml.Serialization;

using Microsoft.Win32;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using System.IO;




using Elrivik.Properties;
using System.ComponentModel;
using Elrivik.View;
using System.Collections.ObjectModel;
using Elrivik.Model;

namespace Elrivik.ViewModel {
  public class UserViewModel : WorkspaceViewModel {

    #region Fields

    /// <summary>
    /// Starts as the app data root; the parameterless constructor extends it to the full user.xml
    /// path that load, save and cancel use. In design mode it stays the bare folder.
    /// </summary>
    private string localapppath = System.Environment
 .GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);


    /// <summary>
    /// TempName and TempDescription stage the text being typed for a lecture item, so nothing
    /// reaches the item until SaveLectureItemExecute copies them.
    /// </summary>
    private string _tempName;
    public string TempName {
      get { return _tempName; }
      set { 
        _tempName = value; 
        RaisePropertyChanged("TempName"); 
      }
    }

    private string _tempDescription;
    public string TempDescription {
      get { return _tempDescription; } 
      set {
        _tempDescription = value; 
        RaisePropertyChanged("TempDescription"); 
      } 
    }

    #endregion // Fields

    #region Constructor

    /// <summary>
    /// Uses nothing from filename; no profile is loaded, no path is built and no message handler is
    /// registered.
    /// </summary>
    public UserViewModel(string filename) {

    }

    #endregion // Constructor

    #region Commands

    /// <summary>
    /// Each command field is created on the first read of its property and reused after that, so
    /// every binding gets the same instance.
    /// </summary>
    ICommand _cancelCommand;
    ICommand _saveCommand;
    ICommand _loadImageCommand;
    ICommand _emptyImageCommand;
    ICommand _loadLogoCommand;

    /// <summary>
    /// Heading for the lecture item editor, set by the new and edit commands.
    /// </summary>
    string _title1;

    // LectureItem  Commands
    LectureItem lectureItem;
    bool _isAddingLectureItem;

    public string Title1 {
      get { return _title1; }
      set { _title1 = value; RaisePropertyChanged("Title1"); }
    }

    /// <summary>
    /// The item under edit: a fresh instance in add mode, or the very instance in
    /// SelectedLectureItem in edit mode, so saving an edit changes the listed item in place.
    /// </summary>
    public LectureItem LectureItem {
      get { return lectureItem; }
      set { lectureItem = value; RaisePropertyChanged("LectureItem"); }
    }

    /// <summary>
    /// True from NewLectureItemExecute until a save or cancel; it decides whether saving appends
    /// the item to the list.
    /// </summary>
    public bool IsAddingLectureItem {
      get { return _isAddingLectureItem; }
      set { _isAddingLectureItem = value; RaisePropertyChanged("IsAddingLectureItem"); }
    }

    public ICommand LoadLogoCommand {
      get {
        if ( _loadLogoCommand == null ) {
          _loadLogoCommand = new RelayCommand(LoadLogoExecute, LoadLogoCanExecute);
        }

        return _loadLogoCommand;
      }
    }

    public ICommand EmptyLogoCommand {
      get {
        if ( _emptyLogoCommand == null ) {
          _emptyLogoCommand = new RelayCommand(EmptyLogoExecute, EmptyLogoCanExecute);
        }

        return _emptyLogoCommand;
      }
    }

    public ICommand NewLectureItemCommand {
      get {
        if ( _newLectureItemCommand == null ) {
          _newLectureItemCommand = new RelayCommand(NewLectureItemExecute, NewLectureItemCanExecute);
        }
        return _newLectureItemCommand;
      }
    }

    public ICommand DeleteLectureItemCommand {
      get {
        if ( _deleteLectureItemCommand == null ) {
          _deleteLectureItemCommand = new RelayCommand(DeleteLectureItemExecute, DeleteLectureItemCanExecute);
        }
        return _deleteLectureItemCommand;
      }
    }

    public ICommand EditLectureItemCommand {
      get {
        if ( _editLectureItemCommand == null ) {
          _editLectureItemCommand = new RelayCommand(EditLectureItemExecute, EditLectureItemCanExecute);
        }
        return _editLectureItemCommand;
      }
    }

    public ICommand SaveLectureItemCommand {
      get {
        if ( _saveLectureItemCommand == null ) {
          _saveLectureItemCommand = new RelayCommand(SaveLectureItemExecute, SaveLectureItemCanExecute);
        }
        return _saveLectureItemCommand;
      }
    }

    public ICommand CancelLectureItemCommand {
      get {
        if ( _cancelLectureItemCommand == null ) {
          _cancelLectureItemCommand = new RelayCommand(CancelLectureItemExecute, CancelLectureItemCanExecute);
        }
        return _cancelLectureItemCommand;
      }
    }

    ICommand _emptyLogoCommand;
    ICommand _newLectureItemCommand;
    ICommand _deleteLectureItemCommand;
    ICommand _editLectureItemCommand;
    ICommand _saveLectureItemCommand;
    ICommand _cancelLectureItemCommand;

    private User _user;

    private SerializableFont _titleFont;

    private LectureItem selectedLectureItem;


    /// <summary>
    /// Held here, apart from _user, until Save copies it into User.TitleFont; assigning a value
    /// equal (==) to the current one raises no notification.
    /// </summary>
    public SerializableFont TitleFont {
      get { return _titleFont; }
      set {
        if ( _titleFont == value )
          return;
        _titleFont = value;
        RaisePropertyChanged("TitleFont");
      }
    }

    public CollectionView FontNames { get; private set; }

    public User User {
      get { return _user; }
      set {
        _user = value;
        RaisePropertyChanged("User");
      }
    }

    /// <summary>
    /// Notifies only on a real change; the delete and edit commands can run only while it is
    /// non-null.
    /// </summary>
    public LectureItem SelectedLectureItem {
      get {
        return selectedLectureItem;
      }
      set {

        if ( selectedLectureItem != value ) {

          selectedLectureItem = value;
          RaisePropertyChanged("SelectedLectureItem");
        }
      }
    }

    #endregion //Commands

    #region User

    #region Guid ID

    /// <summary>
    /// The first read gives a profile without an id a new GUID string, which is written to the file
    /// on the next Save.
    /// </summary>
    public string Id {
      get {
        if ( _user.Id == null ) {
          _user.Id = Guid.NewGuid().ToString();
        }

        return _user.Id;
      }
      set {
        _user.Id = value;
        RaisePropertyChanged("Id");
      }
    }

    #endregion


    public string Address1 {
      get { return _user.Address1; }
      set {
        _user.Address1 = value;
        RaisePropertyChanged("Address1");
      }
    }

    public string Salutation {
      get { return _user.Salutation; }
      set {
        _user.Salutation = value;
        RaisePropertyChanged("Salutation");
      }
    }

    public string Address2 {
      get { return _user.Address2; }
      set {
        _user.Address2 = value;
        RaisePropertyChanged("Address2");
      }
    }

    public string City {
      get { return _user.City; }
      set {
        _user.City = value;
        RaisePropertyChanged("City");
      }
    }

    public string Country {
      get { return _user.Country; }
      set {
        _user.Country = value;
        RaisePropertyChanged("Country");
      }
    }

    public string FirstName {
      get { return _user.FirstName; }
      set {
        _user.FirstName = value;
        RaisePropertyChanged("FirstName");
      }
    }

    public string LastName {
      get { return _user.LastName; }
      set {
        _user.LastName = value;
        RaisePropertyChanged("LastName");
      }
    }

    /// <summary>
    /// Read-only, with no notification of its own, so bindings see a new value only after the
    /// whole-object refresh in Save or Cancel.
    /// </summary>
    public string LookupName {
      get { return _user.LookupName; }
    }

    public string SchoolCity {
      get { return _user.SchoolCity; }
      set {
        _user.SchoolCity = value;
        RaisePropertyChanged("SchoolCity");
      }
    }

    public string Schoolname {
      get { return _user.Schoolname; }
      set {
        _user.Schoolname = value;
        RaisePropertyChanged("Schoolname");
      }
    }

    public string State {
      get { return _user.State; }
      set {
        _user.State = value;
        RaisePropertyChanged("State");
      }
    }

    public string UserMail {
      get { return _user.UserMail; }
      set {
        _user.UserMail = value;
        RaisePropertyChanged("UserMail");
      }
    }

    public string UserPhones {
      get { return _user.UserPhones; }
      set {
        _user.UserPhones = value;
        RaisePropertyChanged("UserPhones");
      }
    }

    public string Mobilephone {
      get { return _user.Mobilephone; }
      set {
        _user.Mobilephone = value;
        RaisePropertyChanged("Mobilephone");
      }
    }

    public string Zip {
      get { return _user.Zip; }
      set {
        _user.Zip = value;
        RaisePropertyChanged("Zip");
      }
    }

    #endregion

    #region Commands
    public ICommand EmptyImageCommand {
      get {
        if ( _emptyImageCommand == null ) {
          _emptyImageCommand = new RelayCommand(EmptyImageExecute, EmptyImageCanExecute);
        }
        return _emptyImageCommand;
      }
    }

    public ICommand LoadImageCommand {
      get {
        if ( _loadImageCommand == null ) {
          _loadImageCommand = new RelayCommand(LoadImageExecute, LoadImageCanExecute);
        }

        return _loadImageCommand;
      }
    }

    public ICommand CancelCommand {
      get {
        if ( _cancelCommand == null ) {
          _cancelCommand = new RelayCommand(CancelExecute);
        }

        return _cancelCommand;
      }
    }

    public ICommand SaveCommand {
      get {
        if ( _saveCommand == null ) {
          _saveCommand = new RelayCommand(SaveExecute, CanSaveExecute);
        }

        return _saveCommand;
      }
    }
    #endregion

    #region Constructor

    public UserViewModel() {
      // Registration comes before the design-mode check, so SendUser answers in the designer too.
      GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<string>
 (this, SendUser);

      if ( IsInDesignMode ) {
        // Code runs in Blend.
        return;
      }

      // For single user set file directly on appdata local
      localapppath = System.IO.Path.Combine(localapppath, @"Lanvarel\Dsb\user.xml");

      // Check if User settings exists
      if ( System.IO.File.Exists(localapppath) == true ) {


        // An existing file is the saved profile, and its title font is copied into the bindable
        // TitleFont. A file that can't be read leaves a new profile with the default items.
        _user = LoadfromUserSettingsXML(localapppath) ?? new User { LectureItems = SetDefaultLectureItems() };
        base.DisplayName = "User Settings";

        // Only a profile read from the file restores the font; the new-profile branch leaves
        // TitleFont unset.
        TitleFont = User.TitleFont;

      }
      else {
        _user = new User();
        _user.LectureItems = SetDefaultLectureItems();
        base.DisplayName = "New User Settings";

      }

    }
    #endregion //Constructor

    #region SetDefaultLectureItems

    private ObservableCollection<LectureItem> SetDefaultLectureItems() {

      // NOTE: If you change these values please go and change IndexValues on PlayLectureViewModel

      ObservableCollection<LectureItem> _newUserLectureItems = new ObservableCollection<LectureItem>();


      // The loop below runs exactly 9 times over this array, so adding or removing a name also
      // needs the loop bound changed.
      string[] Items = new string[] { "Lecture Type", "Work Form", "Goals/Objectives", "Student Activities", 
        "Teacher Activities", "Teaching Method", "Teaching Aids", "Correlation", "Literature" };


      for ( int i = 0; i < 9; i++ ) {
        LectureItem item = new LectureItem();
        item.Name = Items[i];
        _newUserLectureItems.Add(item);
      }
      return _newUserLectureItems;

    }

    #endregion //SetDefaultLectureItems

    #region HelperMethods

    private User LoadfromUserSettingsXML(string filename) {
      try {
        XmlSerializer deserializer = new XmlSerializer(typeof(User));

        using ( TextReader textReader = new StreamReader(filename) )
        using ( XmlReader xmlReader = XmlReader.Create(textReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }) ) {
          // The field is assigned here as well as returned, so a successful load replaces the
          // current profile before the caller's own assignment.
          _user = (User)deserializer.Deserialize(xmlReader);
          textReader.Close();
        }
        return _user;

      }
      catch ( Exception ) {
        // Any read or parse failure shows a modal error and returns null, which each caller
        // replaces with a new or the current profile.
        ErrorWindow ew = new ErrorWindow("Error !", "Sorry, Can't load user settings file!");
        ew.ShowDialog();
        return null;
      }
    }

    // Gets a call from any ViewModel and send current User back to it.
    private void SendUser(string message) {

      switch ( message ) {

        case "GiveMeUser":
          // Sends the profile object itself, as User is a reference type, so a receiver that
          // changes it changes the profile edited here; every registered User recipient gets it.
          GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<User>(_user);
          break;
      }

    }
    #endregion //HelperMethods

    #region Command Methods


    #region Logo
    #region LoadLogo
    private bool LoadLogoCanExecute() {
      return true;
    }

    private void LoadLogoExecute() {
      var dlg = new OpenFileDialog();
      // The filter shows one type at a time, jpg first; only the chosen path is stored and no
      // image data is read here.
      dlg.Filter = "Jpg files (*.jpg)|*.jpg|Bmp Files (*.bmp)|*.bmp|Png Files (*.png)|*.png";
      bool? result = dlg.ShowDialog();
      if ( result.HasValue && result.Value == true ) {
        try {
          User.PublisherLogoPath = dlg.FileName;
        }
        catch ( Exception ) {
          ErrorWindow ew = new ErrorWindow("Error !", "Sorry, Can't load image file!");
          ew.ShowDialog();

        }
      }
    }


    #endregion //LoadLogo

    #region EmetyLogo
    private bool EmptyLogoCanExecute() {
      return true;
    }

    private void EmptyLogoExecute() {
      // Clears the logo with an empty string rather than null.
      User.PublisherLogoPath = "";
    }
    #endregion //EmetyLogo

    #endregion Logo

    #region Image
    #region EmemtyImage

    private bool EmptyImageCanExecute() {
      return true;
    }

    private void EmptyImageExecute() {
      User.ImagePath = "";
    }
    #endregion //EmptyImage

    #region LoadImage
    public bool LoadImageCanExecute() {
      return true;
    }

    private void LoadImageExecute() {
      var dlg = new OpenFileDialog();
      dlg.Filter = "Jpg files (*.jpg)|*.jpg|Bmp Files (*.bmp)|*.bmp|Png Files (*.png)|*.png";
      bool? result = dlg.ShowDialog();
      if ( result.HasValue && result.Value == true ) {
        try {
          User.ImagePath = dlg.FileName;
        }
        catch ( Exception ) {
          ErrorWindow ew = new ErrorWindow("Error !", "Sorry, Can't load image file!");
          ew.ShowDialog();

        }
      }
    }
    #endregion //LoadImage
    #endregion Image

    #region Cancel
    /// <summary>
    /// Unsaved edits are dropped by reloading the file. If no file exists yet, or it can't be read,
    /// the in-memory changes stay.
    /// </summary>
    private void CancelExecute() {

      // Check if User settings exists, if so Load it again, thus Results is fresh xml from User settings
      // if not, user never Saves settings, thus must do it idealy on previu stage. 
      if ( System.IO.File.Exists(localapppath) == true ) {
        _user = LoadfromUserSettingsXML(localapppath) ?? _user;
        base.DisplayName = "User Settings";
        // TitleFont is reset separately because this view model keeps its own reference rather
        // than wrapping _user.
        TitleFont = User.TitleFont;
        // Every binding reads the swapped profile.
        RaisePropertyChanged(string.Empty);
      }

    }
    #endregion //Cancel

    #region Save
    private bool CanSaveExecute() {
      return true;
    }

    private void SaveExecute() {
      // The font is copied in before serializing; without it the file would keep the previous
      // font.
      User.TitleFont = TitleFont;
      // The write is not wrapped in a try, so an I/O error escapes from the command.
      SaveToUserXML(User);
      if ( System.IO.File.Exists(localapppath) == true ) {
        // After the write the in-memory profile becomes the freshly deserialized file, and the
        // empty-name notification refreshes every binding; TitleFont is not read again.
        _user = LoadfromUserSettingsXML(localapppath) ?? _user;
        base.DisplayName = "User Settings";
        RaisePropertyChanged(string.Empty);
      }
    }

    private void SaveToUserXML(User user) {
      XmlSerializer serializer;
      // Why do we Save user settings here, because we dont want User Management Mess all application
      // We can send the user to any ViewModel if we wants
      serializer = new XmlSerializer(user.GetType());

      // StreamWriter creates or overwrites user.xml; the folder must already exist, which
      // MainWindow ensures at load.
      using ( StreamWriter writer = new StreamWriter(localapppath) ) {
        serializer.Serialize(writer, user);
        writer.Close();
      }

    }
    #endregion //Save

    #region LectureItem

    #region New LectureItem
    private bool NewLectureItemCanExecute() {
      return true;
    }

    private void NewLectureItemExecute() {
      // The blank item is not in the list yet; it joins only when the save-item command runs in
      // add mode.
      LectureItem = new LectureItem();
      TempName = null;
      TempDescription = null;

      IsAddingLectureItem = true;
      Title1 = "New Lecture Didactic Item";
    }
    #endregion //New LectureItem

    #region Delete LectureItem
    private bool DeleteLectureItemCanExecute() {

      if ( SelectedLectureItem != null ) {
        return true;
      }
      return false;
    }

    private void DeleteLectureItemExecute() {
      ConfirmDeleteWindow confirmDeleteWindow1 = new ConfirmDeleteWindow("Didactic Item - Warning !!", "Do you realy want to delete?");
      // Appends the selected item's name in quotes to the dialog's message text.
      confirmDeleteWindow1.txtPoruka.Text = confirmDeleteWindow1.Poruka + "\n" + "\"" + SelectedLectureItem.Name + "\"";

      var result = confirmDeleteWindow1.ShowDialog();
      if ( result == true ) {
        // After removal the last remaining item becomes selected; if the list is empty, the
        // selection is left as it was.
        _user.LectureItems.Remove(SelectedLectureItem);
        if ( _user.LectureItems.Count > 0 ) {
          SelectedLectureItem = _user.LectureItems[_user.LectureItems.Count - 1];
        }

      }
    }
    #endregion //Delete LectureItem

    #region Edit LectureItem
    private bool EditLectureItemCanExecute() {
      if ( SelectedLectureItem != null ) {
        return true;
      }
      return false;
    }

    private void EditLectureItemExecute() {
      IsAddingLectureItem = false;
      // Edit mode stages the selected item's own name and description, so changes apply to it only
      // on save.
      LectureItem = SelectedLectureItem;
      TempName = LectureItem.Name;
      TempDescription = LectureItem.Description;
      Title1 = "Edit Lecture Didactic Item";
    }
    #endregion //Edit LectureItem

    #region Save LectureItem

    private bool SaveLectureItemCanExecute() {
      // Saving needs an item and a non-empty name; the description may be null.
      if ( LectureItem != null && TempName != null && TempName.Length > 0 ) {
        return true;
      }
      return false;
    }

    private void SaveLectureItemExecute() {
      LectureItem.Name = TempName;
      LectureItem.Description = TempDescription;
      // In edit mode the text has already been written into the listed item, so only add mode
      // appends the item and selects it as the last entry.
      if ( IsAddingLectureItem ) {
        _user.LectureItems.Add(LectureItem);
        IsAddingLectureItem = false;
        if ( _user.LectureItems.Count > 0 ) {
          SelectedLectureItem = _user.LectureItems[_user.LectureItems.Count - 1];
        }
      }
    }

    #endregion //Save

    #region Cancel LectureItem
    private bool CancelLectureItemCanExecute() {
      return true;
    }

    private void CancelLectureItemExecute() {
      // Cancel only leaves add mode; the staged text was never copied, so the item stays
      // unchanged.
      IsAddingLectureItem = false;
    }

    #endregion //Cancel LectureItem
    #endregion //LectureItem
    #endregion //Commands

  }
}
