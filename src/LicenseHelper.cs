using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using DeployLX.Licensing.v4;
using Elrivik.View;

namespace Elrivik
{
    /// <summary>
    /// Validates the program's licence through DeployLX and keeps what the licence says. A refused
    /// licence makes Check false, and the program does not start.
    /// </summary>
    public class LicenseHelper
    {
        SecureLicense _license;

        public bool IsActivated
        {
            get { return _license != null && _license.IsActivated; }
        }

        public bool HasActivation
        {
            get { return _license != null && _license.HasActivation; }
        }

        /// <summary>
        /// True when the licence is valid; a refusal is shown only when showErrors is set.
        /// </summary>
        public bool Check(bool showErrors)
        {
            try
            {
                _license = SecureLicenseManager.Validate(this, null, null);
                return true;
            }
            catch (Exception ex)
            {
                _license = null;
                if (showErrors)
                {
                    ShowError(ex.Message);
                }
                return false;
            }
        }

        /// <summary>
        /// The program version and the state of the licence, for the settings.
        /// </summary>
        public string GetLicenseInfo()
        {
            return string.Format("{0} ({1})", Assembly.GetExecutingAssembly().GetName().Version, IsActivated ? "activated" : "not activated");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ShowError(string message)
        {
            new ErrorWindow("Licence", message).ShowDialog();
        }
    }
}
