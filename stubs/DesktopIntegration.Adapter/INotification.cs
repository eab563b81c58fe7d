/*
 * Stand-in for the vendor's desktop integration adapter: the callbacks through which the adapter
 * reports the phone system's events to the client.
 */
using System.Collections.Generic;

namespace DesktopIntegration.Adapter
{
    public interface INotification
    {
        void ConfigurationReceived();
        void IncomingCall(string number, ConnectionID id, MediaClassComponents mt, string callingPartyName, CallControlServices operationsPermitted, EventCause eventCause);
        void ConnectedCall(string calledNumber, string connectedNumber, string callingNumber, ConnectionID id, MediaClassComponents mt, bool bHeld, AdditionalServiceType[] arServices, string connectedPartyName, string callingPartyName, CallControlServices operationsPermitted, EventCause eventCause);
        void AlertingCall(string calledNumber, string alertingNumber, ConnectionID id, MediaClassComponents mt, string calledPartyName, CallControlServices operationsPermitted, EventCause eventCause);
        void ClearedCall(ConnectionID id, CallControlServices operationsPermitted, EventCause cause);
        void ConferencedCall(ConnectionID id, string number, ConnectionID conf, MediaClassComponents mt, string addedPartyName, CallControlServices operationsPermitted);
        void ConferencedCall(Conferencce conference, CallControlServices operationsPermitted);
        void FailedCall(string number, ConnectionID id, string failingPartyName, CallControlServices operationsPermitted);
        void HeldCall(ConnectionID id, MediaClassComponents mt, CallControlServices operationsPermitted);
        void RetrievedCall(ConnectionID id, MediaClassComponents mt, CallControlServices operationsPermitted);
        void NewVoiceMessage(string fromContact, long messageId);
        void VoiceMessageStateChanged(long messageId, voicemailStates newState);
        void VoiceMessageSnapshotReceived(List<AVMsnapshotData> avmList);
        void DeviceOffHook();
        void DeviceOnHook();
        void InService(DeviceID id);
        void SystemOutOfService(EventCause cause);
        void SystemBackInService(EventCause cause);
        void ReceivedCallLog(CallLogEvent eventEntry);
        void AdapterErrorOccured(AdapterError error);
        void UserLoggedOut(logoutEventReasonCode code);
        void ConferenceParticipantMuted(Conferencce conference, bool isMuteOn);
        void SnapshotDataReceived(List<SnapshotDeviceResponseInfo> snapshots);
        void CallInformationReceived(string calledNumber, string calledPartyName, string callingNumber, string callingPartyName, ConnectionID id, CallControlServices allowedServices, AdditionalServiceType[] additionalServices);
        void ConsultedCall(string originalCallId, string consultedCallId, string consulter, string consultee, CallControlServices operationsPermitted);
        void CallParked(string connectionId, int parkedInSlot);
        void CallUnParked(string calledNumber, string connectedNumber, string callingNumber, ConnectionID id, MediaClassComponents mt, bool bHeld, AdditionalServiceType[] arServices, string connectedPartyName, string callingPartyName, CallControlServices operationsPermitted);
        void CallMuted(string callId, bool isMuteOn);
        void ConferenceLocked(Conferencce conference);
        void CallRecordingStarted(ARSRecordCallStartedEvent callRecording);
        void CallRecordingStopped(string callId);
        void ConferenceParticipantHeld(Conferencce conference, bool isHeld);
        void ContactPresenceChange(List<PresenceState> states);
        void DirectoryUpdated(directoryEvent updateData);
        void DirectoryGroupChanged(directoryGroupChangeEvent groupData);
        void ContactXMPPPresenceChange(List<PresenceState> states);
        void ContactTelephonyPresenceChange(telephonyPresenceEvent presenceStateData);
        void ConferenceActiveSpeaker(Conferencce conference);
        void ServerLinkDown();
        void ServerLinkUp();
        void IMReceived(string message, string fromUser);
        void IMToSend(string to, string strMessage, string from);
        void PhotoChange(PhotoChangedEvent photoChanged);
        void DoNotDisturbSelfPresence(bool donotDisturb);
        void ServerRestart();
        void UserConfigDataChanged(UserConfigDataChangedEvent userProfileData);
        void GreetingsSnapshotReceived(List<AVMGreetingSnapshotData> greetings);
        void VoicemailConfigReceived(AVMGetVoicemailConfigEvent voicemailConfig);
        void IPOConfigDataChanged(IPOConfigDataChangedEvent configData);
        void AVMVoicemailStatusChanged(AVMVoicemailStatusEvent voicemailStatus);
    }
}
