/*
 * Checks the model classes on their own: which text a lecture's Contains matches, how a registar's
 * required-name rule is reported through both its indexer and Error, and that a deep clone gets
 * its own library list.
 */
using Elrivik.Model;
using Xunit;

namespace Elrivik.Tests
{
    public class ModelTests
    {
        static MyLecture Lecture()
        {
            return new MyLecture
            {
                LectureName = "Fractions",
                Description = "Adding halves and thirds",
                Author = new Author { FirstName = "Ana", LastName = "Kovač" },
                Subject = "Mathematics"
            };
        }

        /// <summary>
        /// The last case spans the author's first and last names, so the text that Contains
        /// searches takes in the author as well as the lecture name and description.
        /// </summary>
        [Theory]
        [InlineData("fraction")]
        [InlineData("THIRDS")]
        [InlineData("ana, kov")]
        public void ContainsMatchesNameDescriptionAndAuthorIgnoringCase(string filter)
        {
            Assert.True(Lecture().Contains(filter));
        }

        /// <summary>
        /// Subject holds "Mathematics" here, so the first case shows that Contains does not search
        /// the subject.
        /// </summary>
        [Theory]
        [InlineData("Mathematics")]
        [InlineData("geometry")]
        public void ContainsIgnoresOtherText(string filter)
        {
            Assert.False(Lecture().Contains(filter));
        }

        /// <summary>
        /// Null and empty names give the same message, and a set name gives null from the indexer
        /// and from Error alike.
        /// </summary>
        [Theory]
        [InlineData(null, "Name has to be set!")]
        [InlineData("", "Name has to be set!")]
        [InlineData("School", null)]
        public void RegistarNameIsRequired(string name, string error)
        {
            var registar = new Registar { RegistarName = name };

            Assert.Equal(error, registar["RegistarName"]);
            Assert.Equal(error, registar.Error);
        }

        [Fact]
        public void DeepCloneKeepsItsOwnLibraries()
        {
            var registar = new Registar();
            registar.Libraries.Add(new Library { LibraryName = "Mathematics" });

            // After the clone gets a second library, the original still holds one, so the clone's
            // library list is a separate collection.
            var clone = registar.DeepClone();
            clone.Libraries.Add(new Library { LibraryName = "Physics" });

            Assert.Equal("Mathematics", Assert.Single(registar.Libraries).LibraryName);
            Assert.Equal(2, clone.Libraries.Count);
        }
    }
}
