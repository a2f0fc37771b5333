/*
 * Drives the view model of the lecture catalogue through its commands against a catalogue file in
 * a fresh temporary folder for each test, which Dispose deletes with all it holds. The tests cover
 * libraries that are added or renamed only when saved, a save and reload of the file followed by
 * filtering, the order of change notices when a new lecture is saved, and the messages that Open
 * and Play send through the default MVVM Light messenger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Elrivik.Model;
using Elrivik.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace Elrivik.Tests
{
    public class MyLecturesTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own random folder; the
        /// file inside it does not exist until a save writes it.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly string _file;

        public MyLecturesTests()
        {
            Directory.CreateDirectory(_folder);
            _file = Path.Combine(_folder, "registar.xml");
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// The save command takes the library name from TempName, so the name has to be set before
        /// Execute.
        /// </summary>
        static void SaveLibrary(MyLecturesViewModel vm, string name)
        {
            vm.TempName = name;
            vm.SaveLibraryCommand.Execute(null);
        }

        static MyLecture Lecture(string name, string path)
        {
            return new MyLecture
            {
                LectureName = name,
                Description = "",
                Author = new Author { FirstName = "Ana", LastName = "Kovač" },
                LecturePath = path
            };
        }

        [Fact]
        public void NewLibraryIsAddedOnSaveAndNotOnCancel()
        {
            var vm = new MyLecturesViewModel(_file);
            // No catalogue file exists yet, so the view model starts with no libraries.
            Assert.Empty(vm.Registar.Libraries);

            vm.NewLibraryCommand.Execute(null);
            vm.TempName = "Draft";
            vm.CancelLibraryCommand.Execute(null);
            Assert.Empty(vm.Registar.Libraries);
            // Once the draft is cancelled there is nothing to save, and the save command reports
            // that it cannot run.
            Assert.False(vm.SaveLibraryCommand.CanExecute(null));

            vm.NewLibraryCommand.Execute(null);
            SaveLibrary(vm, "Mathematics");

            Assert.Equal("Mathematics", Assert.Single(vm.Registar.Libraries).LibraryName);
            // Saving a new library also selects it.
            Assert.Same(vm.Registar.Libraries[0], vm.SelectedLibrary);
        }

        [Fact]
        public void RenameTakesEffectOnlyOnSave()
        {
            var vm = new MyLecturesViewModel(_file);
            vm.NewLibraryCommand.Execute(null);
            SaveLibrary(vm, "Mathematics");

            // Edit copies the selected library's name into TempName, so a cancel leaves the
            // library as it was.
            vm.EditLibraryCommand.Execute(null);
            Assert.Equal("Mathematics", vm.TempName);
            vm.TempName = "Algebra";
            vm.CancelLibraryCommand.Execute(null);
            Assert.Equal("Mathematics", vm.SelectedLibrary.LibraryName);

            vm.EditLibraryCommand.Execute(null);
            SaveLibrary(vm, "Algebra");
            Assert.Equal("Algebra", vm.SelectedLibrary.LibraryName);
            Assert.Single(vm.Registar.Libraries);
        }

        [Fact]
        public void SavedCatalogueLoadsBackAndFilters()
        {
            var vm = new MyLecturesViewModel(_file);
            vm.NewLibraryCommand.Execute(null);
            SaveLibrary(vm, "Mathematics");
            // The lectures go straight into the selected library's collection; the later save of
            // the library is what leaves them and the new name in the file that the second view
            // model reads.
            vm.SelectedLibrary.MyLectures.Add(Lecture("Fractions", "a.dsb"));
            vm.SelectedLibrary.MyLectures.Add(Lecture("Geometry", "b.dsbx"));
            vm.EditLibraryCommand.Execute(null);
            SaveLibrary(vm, "Maths");

            var loaded = new MyLecturesViewModel(_file);
            var library = Assert.Single(loaded.Registar.Libraries);
            Assert.Equal("Maths", library.LibraryName);
            // After loading, no library is selected, so the filtered list is empty until one is.
            Assert.Empty(loaded.FilteredLectures);

            loaded.SelectedLibrary = library;
            Assert.Equal(2, loaded.FilteredLectures.Count);
            // "GEOM" matches only the second lecture, so the filter ignores case; "kovač" then
            // matches both through their shared author.
            loaded.FilterText = "GEOM";
            Assert.Equal("b.dsbx", Assert.Single(loaded.FilteredLectures).LecturePath);
            loaded.FilterText = "kovač";
            Assert.Equal(2, loaded.FilteredLectures.Count);
        }

        [Fact]
        public void SavedNewLectureIsListedBeforeItIsSelected()
        {
            var vm = new MyLecturesViewModel(_file);
            vm.NewLibraryCommand.Execute(null);
            SaveLibrary(vm, "Mathematics");
            vm.MyLecture = Lecture("Fractions", "a.dsb");
            vm.IsAddingLecture = true;
            vm.TempLectureName = "Fractions 1";
            var raised = new List<string>();
            // The handler is added after the setup so that only notices raised by the save are
            // recorded.
            vm.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            vm.SaveLectureCommand.Execute(null);

            // FilteredLectures is announced before SelectedLecture, so a view that follows both
            // finds the new lecture in the list by the time it is selected; IsAddingLecture is
            // left out because its place in the order is not what this test checks.
            Assert.Equal(new[] { "FilteredLectures", "SelectedLecture" }, raised.Where(n => n != "IsAddingLecture"));
            Assert.Same(vm.SelectedLecture, Assert.Single(vm.FilteredLectures));
            Assert.Equal("Fractions 1", vm.SelectedLecture.LectureName);
        }

        [Fact]
        public void OpenAndPlaySendThePathAndTheScreenMessage()
        {
            var vm = new MyLecturesViewModel(_file);
            vm.NewLibraryCommand.Execute(null);
            SaveLibrary(vm, "Mathematics");
            vm.SelectedLibrary.MyLectures.Add(Lecture("Fractions", "/lectures/fractions.dsb"));
            // With no lecture selected, Open cannot run.
            Assert.False(vm.OpenLectureCommand.CanExecute(null));
            vm.SelectedLecture = vm.SelectedLibrary.MyLectures[0];

            // Recipients of the two view-model types, created without their WPF-bound constructors.
            var editor = FormatterServices.GetUninitializedObject(typeof(AddEditLectureViewModel));
            var player = FormatterServices.GetUninitializedObject(typeof(PlayLectureViewModel));
            var screen = new object();
            var toEditor = new List<string>();
            var toPlayer = new List<string>();
            var toScreen = new List<string>();
            Messenger.Default.Register<string>(editor, toEditor.Add);
            Messenger.Default.Register<string>(player, toPlayer.Add);
            Messenger.Default.Register<string>(screen, toScreen.Add);
            // Messenger.Default is shared by all tests, so the recipients are removed in finally,
            // even when a command throws.
            try
            {
                vm.OpenLectureCommand.Execute(null);
                vm.PlayLectureCommand.Execute(null);
            }
            finally
            {
                Messenger.Default.Unregister(editor);
                Messenger.Default.Unregister(player);
                Messenger.Default.Unregister(screen);
            }

            // Each view-model recipient gets the lecture path once, between the two screen
            // messages, while the plain object gets only the screen messages, so the path reaches
            // only the view-model recipients.
            Assert.Equal(new[] { "GoToEditorFromMyLectures", "/lectures/fractions.dsb", "GoToPlayerFromMyLectures" }, toEditor);
            Assert.Equal(new[] { "GoToEditorFromMyLectures", "/lectures/fractions.dsb", "GoToPlayerFromMyLectures" }, toPlayer);
            Assert.Equal(new[] { "GoToEditorFromMyLectures", "GoToPlayerFromMyLectures" }, toScreen);
        }
    }
}
