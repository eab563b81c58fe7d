using System.Windows;
using DesktopIntegration.Adapter;

namespace TeldaLor.Session
{
    public enum CallDirection
    {
        INCOMING,
        OUTGOING
    }

    /// <summary>
    /// What one call toast shows: the remote party, the call's state and which buttons it offers.
    /// </summary>
    public class CallSessionData
    {
        public string name;
        public string address;
        public CallDirection direction;
        public ConnectionID callId;
        public bool held;
        public Visibility answerbuttonvisibility;
        public Visibility ignorebuttonvisibility;
        public Visibility holdbuttonvisibility;
        public string ignorebuttontooltip;
        public int connectionId;
        public int lineAppearanceId;
        public bool remoteSession;
    }
}
