/*
 * Stand-in for the vendor's desktop integration adapter: the event data types, with the members
 * the client reads. Types that are only passed through are empty.
 */
namespace DesktopIntegration.Adapter
{
    public class ConnectionID
    {
        /// <summary>
        /// Items[0] identifies the call; each event brings a new ConnectionID for the same call.
        /// </summary>
        public object[] Items;
    }

    public class CallControlServices
    {
        public bool answerCall;
        public bool retrieveCall;
    }

    public enum EventCause
    {
        EC_NORMAL,
        EC_TRANSFER
    }

    public class ConferenceParty
    {
        public string Extn;
    }

    public class Conferencce
    {
        public ConferenceParty Originator;
        public string ConnectionId;
    }

    public class directoryContact
    {
        public string firstName;
        public string lastName;
        public string primaryPhone;
        public string workPhone;
        public string mobilePhone;
        public string otherPhone;
    }

    public enum callType
    {
        CLT_TYPE_INBOUND,
        CLT_TYPE_OUTBOUND,
        CLT_TYPE_UNKNOWN
    }

    public class callLogEntry
    {
        public long id;
        public int number_of_calls;
        public callType call_type;
    }

    public enum callLogEventType
    {
        CLE_TYPE_ADDED,
        CLE_TYPE_UPDATED
    }

    public class CallLogEvent
    {
        public callLogEventType type;
        public callLogEntry entry;
    }

    public enum voicemailStates
    {
        VOICEMAIL_STATE_NEW,
        VOICEMAIL_STATE_ALREADY_VIEWED,
        VOICEMAIL_STATE_DELETED
    }

    public class AVMsnapshotData
    {
        public long messageId;
        public voicemailStates newState;
    }

    public enum logoutEventReasonCode
    {
        LE_USER_LOGOUT,
        LE_OTHER_STATION,
        LE_ADMIN_LOGOUT,
        LE_FORCE_LOGOUT,
        LE_TOO_MANY_LOGINS,
        LE_UNKNOWN
    }

    public class AdapterError
    {
        public string Message;
    }

    public class MediaClassComponents { }
    public class AdditionalServiceType { }
    public class DeviceID { }
    public class SnapshotDeviceResponseInfo { }
    public class PresenceState { }
    public class directoryEvent { }
    public class directoryGroupChangeEvent { }
    public class telephonyPresenceEvent { }
    public class PhotoChangedEvent { }
    public class UserConfigDataChangedEvent { }
    public class AVMGreetingSnapshotData { }
    public class AVMGetVoicemailConfigEvent { }
    public class IPOConfigDataChangedEvent { }
    public class AVMVoicemailStatusEvent { }
    public class ARSRecordCallStartedEvent { }
}
