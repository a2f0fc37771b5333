/*
 * Checks that a refused licence makes Check return false and leaves both IsActivated and
 * HasActivation false.
 */
using Elrivik;
using Xunit;

namespace Elrivik.Tests
{
    public class StartTests
    {
        [Fact]
        public void RefusedLicenceKeepsTheProgramFromStarting()
        {
            var licenseHelper = new LicenseHelper();

            Assert.False(licenseHelper.Check(false));
            Assert.False(licenseHelper.IsActivated);
            Assert.False(licenseHelper.HasActivation);
        }
    }
}
