using System.Runtime.InteropServices;

namespace TeldaLor
{
    internal static class NativeMethods
    {
        /// <summary>
        /// The Windows native helper that pops the Outlook contact for a number. It is not part of
        /// this source; when it is missing the call throws and PopOutlookContact logs it.
        /// </summary>
        [DllImport("PAMapi.dll")]
        internal static extern void PAMapiPopOutlookContact(string number);
    }
}
