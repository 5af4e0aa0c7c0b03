using System.Security.Principal;
using System.Threading;

namespace Se.AlteTec.Security
{
    /// <summary>
    /// Identity helpers for code that may run under another user.
    /// </summary>
    public class Impersonator
    {
        /// <summary>
        /// Describes who the code runs as, for log messages: the thread principal's identity and
        /// the process's Windows identity, each with its name and authentication type.
        /// </summary>
        public static string GetUserIdentityDiagnostics()
        {
            IIdentity principal = Thread.CurrentPrincipal != null ? Thread.CurrentPrincipal.Identity : null;
            string text = principal == null
                ? "Thread.CurrentPrincipal: none"
                : string.Format("Thread.CurrentPrincipal: '{0}' ({1}, authenticated: {2})", principal.Name, principal.AuthenticationType, principal.IsAuthenticated);
            try
            {
                WindowsIdentity windows = WindowsIdentity.GetCurrent();
                text += string.Format("; WindowsIdentity: '{0}' ({1})", windows.Name, windows.AuthenticationType);
            }
            catch (System.Exception ex)
            {
                text += "; WindowsIdentity: " + ex.Message;
            }
            return text;
        }
    }
}
