/*
 * Stand-in for the vendor's desktop integration adapter. No phone system is attached: the login
 * only records the extension, the directory stays empty, and each call control request reports
 * back, on the caller's thread, the event the phone system would send for that call.
 */
using System.Collections.Generic;

namespace DesktopIntegration.Adapter
{
    public class OnexPAdapter
    {
        private readonly INotification _notification;

        public OnexPAdapter(INotification notification)
        {
            _notification = notification;
            Directory = new List<directoryContact>();
        }

        /// <summary>
        /// The extension logged in, or null before a login.
        /// </summary>
        public string Extension { get; private set; }

        public List<directoryContact> Directory { get; private set; }

        /// <summary>
        /// Logs the extension in. An empty extension is refused and false is returned.
        /// </summary>
        public bool Login(string extension)
        {
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }
            Extension = extension;
            return true;
        }

        public void Logout()
        {
            Extension = null;
        }

        public void AnswerCall(ConnectionID id)
        {
            _notification.ConnectedCall(Extension, Extension, null, id, null, false, null, null, null,
                new CallControlServices(), EventCause.EC_NORMAL);
        }

        public void ClearCall(ConnectionID id)
        {
            _notification.ClearedCall(id, new CallControlServices(), EventCause.EC_NORMAL);
        }

        public void HoldCall(ConnectionID id)
        {
            _notification.HeldCall(id, null, new CallControlServices { retrieveCall = true });
        }

        public void RetrieveCall(ConnectionID id)
        {
            _notification.RetrievedCall(id, null, new CallControlServices());
        }
    }
}
