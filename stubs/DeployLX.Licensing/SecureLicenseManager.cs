// Stand-in for the DeployLX licensing library (not served by NuGet). There is no licence server
// here, so every validation is refused.
using System;
using System.ComponentModel;

namespace DeployLX.Licensing.v4
{
    /// <summary>
    /// A validated licence. The stand-in never hands one out, since Validate always refuses.
    /// </summary>
    public class SecureLicense
    {
        public bool IsActivated { get; private set; }

        public bool HasActivation { get; private set; }

        /// <summary>
        /// Refuses: no registration is possible without the licence server.
        /// </summary>
        public bool ShowRegistrationForm(object owner, object licensedType, object requestInfo)
        {
            return false;
        }
    }

    /// <summary>
    /// Validates and deactivates licences. The stand-in refuses every request.
    /// </summary>
    public static class SecureLicenseManager
    {
        /// <summary>
        /// Always throws: no licence can be validated.
        /// </summary>
        public static SecureLicense Validate(object instance, Type licensedType, object requestInfo)
        {
            throw new LicenseException(licensedType ?? (instance == null ? typeof(SecureLicense) : instance.GetType()), instance,
                "The licence was refused: this stand-in has no licence server.");
        }

        /// <summary>
        /// Always false: nothing is deactivated without the licence server.
        /// </summary>
        public static bool Deactivate(SecureLicense license, object instance, object owner, object requestInfo)
        {
            return false;
        }
    }
}
