/*
 * Receives phone-line events from the desktop integration adapter through the INotification
 * callbacks and turns them into call toasts, spoken prompts and tray icon changes. Each call event
 * wraps its work in an Action that runs directly when the caller is on the application
 * dispatcher's thread and is otherwise invoked on the application dispatcher. Inside that Action,
 * the call's toast is looked up by ConnectionID in the WindowCallToast singleton and either
 * updated in place or created. Spoken text is queued to the thread pool through
 * ACAUtility.PromptHigh, and names or numbers that parse as numbers are spelled one character at a
 * time. Phone numbers are resolved to names through the Contacts list, and the MissedCalls and
 * Voicemails counts together choose which of four tray icons is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DesktopIntegration.Adapter;
using TeldaLor.Session;
using TeldaLor.Properties;
using System.Windows;

namespace TeldaLor
{
    public class ServiceClient : INotification
    {
        /// <summary>
        /// Holds the user's own extension in extn. ConnectedCall and CallInformationReceived
        /// compare event numbers against it to decide which side of a call is the remote party.
        /// </summary>
        private ClientConfig _config;
        /// <summary>
        /// Public and null until assigned from outside. ConferencedCall(Conferencce, ...) reads
        /// adapter.Extension, so it must be set before conference events arrive.
        /// </summary>
        public OnexPAdapter adapter = null;
        /// <summary>
        /// Static, so it is shared by every ServiceClient. Holds connection ids whose transfer or
        /// conference has already been announced, so each is spoken only once. Nothing in this
        /// class removes entries.
        /// </summary>
        public static List<string> CallList = new List<string>();

        /// <summary>
        /// The directory that GetContactNameByNumber searches. It may be replaced wholesale; a null
        /// list makes every lookup return an empty string.
        /// </summary>
        public List<directoryContact> Contacts
        {
            get
            {
                return _contacts;
            }
            set
            {
                _contacts = value;
            }
        }

        private string _sessionID = string.Empty;
        /// <summary>
        /// Holds one element per missed call rather than per log entry: ReceivedCallLog adds an
        /// entry number_of_calls times, so Count is the total used for the tray icon.
        /// </summary>
        public List<callLogEntry> MissedCalls = new List<callLogEntry>();
        /// <summary>
        /// Ids of voicemails counted as outstanding. Only whether Count is zero matters, and that
        /// choice, together with the MissedCalls count, picks the tray icon.
        /// </summary>
        public List<long> Voicemails = new List<long>();
        private List<directoryContact> _contacts = new List<directoryContact>();

        public ServiceClient(ClientConfig config)
        {
            _config = config;
        }

        /// <summary>
        /// Shows sData as a notification toast without speaking it. Exceptions from the dispatcher
        /// or the toast are written to the console and are not rethrown.
        /// </summary>
        public void Notify(string sData)
        {
            try
            {
                if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    Application.Current.Dispatcher.Invoke
                        (System.Windows.Threading.DispatcherPriority.Normal,
                            (Action)(() =>
                            {
                                ShowNotificationToast(sData);
                            }));
                }
                else
                {
                    ShowNotificationToast(sData);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Speaks and shows a system message. sTitle is the spoken and displayed text. sData is
        /// passed as the second MessageTTS argument and is not shown; callers use
        /// "SystemNotifications" or "SystemErrors" there.
        /// </summary>
        public void Notify(string sTitle, string sData)
        {
            try
            {
                // BeginInvoke only queues this on the application dispatcher, so the speech
                // request is placed on the thread pool later and does not delay the toast below.
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    ThreadPool.QueueUserWorkItem(ACAUtility.PromptHigh, new MessageTTS(sTitle, sData));
                }));

                if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    Application.Current.Dispatcher.Invoke
                        (System.Windows.Threading.DispatcherPriority.Normal,
                            (Action)(() =>
                            {
                                ShowNotificationToast(sTitle);
                            }));
                }
                else
                {
                    ShowNotificationToast(sTitle);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        public void ConfigurationReceived()
        {

        }

        /// <summary>
        /// Handles an incoming-call event. If a toast already exists for this connection id, it is
        /// refreshed with incoming-call data. Otherwise a new toast is created, the incoming call
        /// is announced and the caller is spoken, and the Outlook contact may be popped.
        /// </summary>
        public void IncomingCall(string number, ConnectionID id, MediaClassComponents mt, string callingPartyName, CallControlServices operationsPermitted, EventCause eventCause)
        {
            Action act = new Action(() =>
                {
                    WindowCallToast windowCall = WindowCallToast.Instance;

                    // Have to do this check first so that we don't override a connected call with additional incoming call info, as the phone system registers one last incoming event after the connection
                    UserControlCallToast call = windowCall.GetCallToast(id);
                    // On an existing toast, a non-empty party name from the phone system wins
                    // outright. Only when it is empty is the number looked up in Contacts.
                    if (call != null)
                    {
                        if (!string.IsNullOrEmpty(callingPartyName))
                        {
                            call.sessionData.name = callingPartyName;
                        }
                        else
                        {
                            string callerName = string.Empty;
                            if (!string.IsNullOrEmpty(number))
                            {
                                callerName = GetContactNameByNumber(number);
                            }
                            if (!string.IsNullOrEmpty(callerName))
                            {
                                call.sessionData.name = callerName;
                            }
                            else
                            {
                                // Neither the event nor the directory gave a name, so the empty or
                                // null callingPartyName is stored and the toast falls back to
                                // showing the address.
                                call.sessionData.name = callingPartyName;
                            }
                        }

                        call.sessionData.callId = id;
                        call.sessionData.address = number;
                        // A connected toast (its ignore button already reads "drop") keeps its
                        // direction, held flag and buttons when the late incoming event arrives.
                        if (call.sessionData.ignorebuttontooltip != "drop")
                        {
                            call.sessionData.direction = CallDirection.INCOMING;
                            // The held flag is derived from whether retrieving the call is permitted.
                            call.sessionData.held = operationsPermitted.retrieveCall;
                            call.sessionData.answerbuttonvisibility = System.Windows.Visibility.Visible;
                            call.sessionData.ignorebuttonvisibility = System.Windows.Visibility.Visible;
                            call.sessionData.holdbuttonvisibility = System.Windows.Visibility.Hidden;
                        }
                        call.sessionData.address = number;
                        call.UpdateSession(call.sessionData);

                    }
                    else
                    {
                        // For a new toast the directory lookup comes first and the event's
                        // callingPartyName is only the fallback, which is the opposite precedence
                        // to the existing-toast branch above.
                        CallSessionData callSessionData = new CallSessionData();
                        string callerName = string.Empty;
                        if (!string.IsNullOrEmpty(number))
                            callerName = GetContactNameByNumber(number);
                        if (!string.IsNullOrEmpty(callerName))
                        {
                            callSessionData.name = callerName;
                        }
                        else
                        {
                            callSessionData.name = callingPartyName;
                        }
                        callSessionData.direction = Session.CallDirection.INCOMING;
                        callSessionData.callId = id;
                        callSessionData.address = number;
                        callSessionData.held = operationsPermitted.retrieveCall;
                        callSessionData.answerbuttonvisibility = System.Windows.Visibility.Visible;
                        callSessionData.ignorebuttonvisibility = System.Windows.Visibility.Visible;
                        callSessionData.holdbuttonvisibility = System.Windows.Visibility.Hidden;

                        try
                        {
                            // The fixed "incoming call from" prompt is queued before the caller's
                            // name or number. Both use PromptHigh from the pool, so their spoken
                            // order depends on how that method serialises prompts.
                            System.Threading.ThreadPool.QueueUserWorkItem(ACAUtility.PromptHigh, new MessageTTS(ACAUtility.ResourceStrings["String_Incoming_Call_From"].ToString(), "IncomingCall"));

                            // All three settings must be true for the contact pop on an incoming
                            // call. AlertingCall uses PoponOutdial instead of PoponCLI.
                            if (Settings.Default.ScreenPopBrowserEnabled && Settings.Default.ScreenPopOutlookEnabled && Settings.Default.PoponCLI)
                            {
                                Thread th = new Thread((strNumber) =>
                                    {
                                        PopOutlookContact((string)strNumber);
                                    });
                                // SetApartmentState has to be called before Start; calling it
                                // afterwards throws. The number travels to the thread as the Start
                                // argument.
                                th.SetApartmentState(ApartmentState.STA);
                                th.Start(number);
                            }

                            string callfrom = ACAUtility.ResourceStrings["String_Call_From"].ToString();

                            // A name is preferred over the address for the spoken "call from"
                            // text. When both are empty, nothing beyond the first prompt is
                            // spoken.
                            if (!string.IsNullOrEmpty(callSessionData.name))
                            {
                                try
                                {
                                    // double.Parse serves only as a test. If the name parses, each
                                    // character is appended after a space through
                                    // GetTranslatedNumber; for example, "4021" becomes callfrom +
                                    // " 4" + " 0" + " 2" + " 1" in translated form. Any parse
                                    // failure jumps to the catch and uses the text whole.
                                    double.Parse(callSessionData.name);
                                    foreach (char c in callSessionData.name)

                                        callfrom = string.Concat(callfrom, " ", ACAUtility.GetTranslatedNumber(
                                            c.ToString()));
                                }
                                catch
                                {
                                    // Non-numeric text is appended directly to the resource string
                                    // with no separator added here.
                                    callfrom = string.Concat(callfrom, callSessionData.name);
                                }

                                System.Threading.ThreadPool.QueueUserWorkItem(ACAUtility.PromptHigh, new MessageTTS(callfrom, "CallFrom"));
                            }
                            else if (!string.IsNullOrEmpty(callSessionData.address))
                            {
                                try
                                {
                                    double.Parse(callSessionData.address);
                                    foreach (char c in callSessionData.address)

                                        callfrom = string.Concat(callfrom, " ", ACAUtility.GetTranslatedNumber(
                                            c.ToString()));
                                }
                                catch
                                {
                                    callfrom = string.Concat(callfrom, callSessionData.address);
                                }

                                System.Threading.ThreadPool.QueueUserWorkItem(ACAUtility.PromptHigh, new MessageTTS(
                                    callfrom, "CallFrom"));
                            }
                        }
                        catch (Exception ee)
                        {
                            Console.WriteLine(ee.ToString());
                        }

                        // The toast is added even if speech or the Outlook pop threw, because
                        // their exceptions are caught above.
                        windowCall.AddCallAppearance(callSessionData);
                    }
                } );
            // Same dispatch pattern as every call handler here: run inline when already on the
            // application dispatcher's thread, otherwise Invoke on the application dispatcher.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(
                    System.Windows.Threading.DispatcherPriority.Normal, act);
            }
            else
            {
                act();
            }
        }

        /// <summary>
        /// Runs on its own STA thread. The native pop is skipped when the main window flags Outlook
        /// as unsupported, or when the number is empty or the literal "withheld". Failures are
        /// logged with the inner exception and stack trace, not rethrown.
        /// </summary>
        private void PopOutlookContact(string number)
        {
            try
            {
                if (!MainWindow.Instance.NonSupportedOutlook)
                {
                    if (!string.IsNullOrEmpty(number) && number != "withheld")
                    {
                        NativeMethods.PAMapiPopOutlookContact(number);
                    }
                }
            }
            catch (Exception ex)
            {
                MainWindow.Instance.TeldaLorLogger.LogError("PopOutlookContact",
                    "Exception occured while popping an Outlook Contact.",
                    new object[] { "INNEREXCEPTION : " + ex.InnerException, "STACKTRACE : " + ex.StackTrace });
            }
        }

        /// <summary>
        /// Handles a call becoming connected. An existing toast is switched to answered, with hold
        /// and drop available, and the answer is announced. When no toast exists, an outgoing toast
        /// is created for a call this client had not seen before.
        /// </summary>
        public void ConnectedCall(string calledNumber, string connectedNumber, string callingNumber, ConnectionID id, MediaClassComponents mt, bool bHeld, AdditionalServiceType[] arServices, string connectedPartyName, string callingPartyName, CallControlServices operationsPermitted, EventCause eventCause)
        {
            Action act = new Action(() =>
            {
                WindowCallToast windowCall = WindowCallToast.Instance;
                UserControlCallToast call = windowCall.GetCallToast(id);

                if (call != null)
                {
                    call.sessionData.answerbuttonvisibility = System.Windows.Visibility.Hidden;
                    call.sessionData.holdbuttonvisibility = System.Windows.Visibility.Visible;
                    call.sessionData.ignorebuttonvisibility = System.Windows.Visibility.Visible;
                    // The ignore button doubles as hang-up once the call is connected, so its
                    // tooltip is changed.
                    call.sessionData.ignorebuttontooltip = "drop";

                    // If the calling number is not our extension, someone else called us and the
                    // caller is the remote party; otherwise we placed the call and the called
                    // number is remote. For example, with extn "201", a call from "555" to "201"
                    // gives address "555". A directory name overwrites the stored name only when
                    // one is found.
                    if (callingNumber != _config.extn)
                    {
                        call.sessionData.address = callingNumber;
                        string callerName = string.Empty;
                        if (!string.IsNullOrEmpty(callingNumber))
                            callerName = GetContactNameByNumber(callingNumber);
                        if (!string.IsNullOrEmpty(callerName))
                        {
                            call.sessionData.name = callerName;
                        }
                    }
                    else
                    {
                        call.sessionData.address = calledNumber;
                        string callerName = string.Empty;
                        if (!string.IsNullOrEmpty(calledNumber))
                            callerName = GetContactNameByNumber(calledNumber);
                        if (!string.IsNullOrEmpty(callerName))
                        {
                            call.sessionData.name = callerName;
                        }
                    }
                    call.CallStatus = ACAUtility.ResourceStrings["String_Answered"].ToString();
                    call.UpdateSession(call.sessionData);

                    // Builds the party text for the answered prompt. Numeric names or addresses
                    // become space-separated spoken digits, so speakstring then starts with a
                    // space; otherwise the text is used as is. With neither name nor address,
                    // speakstring stays empty.
                    string speakstring = string.Empty;
                    if (!string.IsNullOrEmpty(call.sessionData.name))
                    {
                        try
                        {
                            double.Parse(call.sessionData.name);
                            foreach (char c in call.sessionData.name)

                                speakstring = string.Concat(speakstring, " ", ACAUtility.GetTranslatedNumber(c.ToString()));
                        }
                        catch
                        {
                            speakstring = call.sessionData.name;
                        }
                    }
                    else if (!string.IsNullOrEmpty(call.sessionData.address))
                    {
                        try
                        {
                            double.Parse(call.sessionData.address);
                            foreach (char c in call.sessionData.address)

                                speakstring = string.Concat(speakstring, " ", ACAUtility.GetTranslatedNumber(c.ToString()));
                        }
                        catch
                        {
                            speakstring = call.sessionData.address;
                        }
                    }

                    // The direction recorded when the toast was created selects the incoming or
                    // outgoing "answered" wording. The party text fills the format placeholder.
                    if (call.sessionData.direction == CallDirection.INCOMING)
                    {
                        System.Threading.ThreadPool.QueueUserWorkItem(ACAUtility.PromptHigh, new MessageTTS(string.Format(ACAUtility.ResourceStrings["String_IncomingCall_Answered"].ToString(), speakstring), "Answered"));
                    }
                    else
                    {
                        System.Threading.ThreadPool.QueueUserWorkItem(ACAUtility.PromptHigh, new MessageTTS(string.Format(ACAUtility.ResourceStrings["String_OutgoingCall_Answered"].ToString(), speakstring), "Answered"));
                    }
                }
                else
                {
                    try
                    {
                        CallSessionData callSessionData = new CallSessionData();
                        // Same fixed connection and line appearance values as the toasts built in
                        // AlertingCall and FailedCall.
                        callSessionData.connectionId = 10;
                        callSessionData.lineAppearanceId = 9;
                        callSessionData.remoteSession = true;
                        callSessionData.callId = id;

                        // The test here is on calledNumber, the reverse of the branch above, but
                        // it picks the same remote party. With extn "201", a call from "555" to
                        // "201" matches, so address becomes callingNumber "555".
                        if (calledNumber != _config.extn)
                        {
                            callSessionData.address = calledNumber;
                            string callerName = string.Empty;
                            if (!string.IsNullOrEmpty(calledNumber))
                                callerName = GetContactNameByNumber(calledNumber);
                            if (!string.IsNullOrEmpty(callerName))
                            {
                                callSessionData.name = callerName;
                            }
                        }
                        else
                        {
                            callSessionData.address = callingNumber;
                            string callerName = string.Empty;
                            if (!string.IsNullOrEmpty(callingNumber))
                                callerName = GetContactNameByNumber(callingNumber);
                            if (!string.IsNullOrEmpty(callerName))
                            {
                                callSessionData.name = callerName;
                            }
                        }
                        // A call first seen at connection is always shown as outgoing, whichever
                        // side placed it.
                        callSessionData.direction = Session.CallDirection.OUTGOING;
                        callSessionData.held = operationsPermitted.retrieveCall;
                        callSessionData.answerbuttonvisibility = System.Windows.Visibility.Hidden;
                        callSessionData.ignorebuttontooltip = "drop";
                        callSessionData.holdbuttonvisibility = System.Windows.Visibility.Visible;
                        callSessionData.ignorebuttonvisibility = System.Windows.Visibility.Visible;

                        windowCall.AddCallAppearance(callSessionData);
                        // Show is called only on this new-toast path; the existing-toast branch
                        // relies on the window already being visible.
                        windowCall.Show();
                    }
                    catch (Exception ee)
                    {
                        MainWindow.Instance.TeldaLorLogger.LogError("ConnectedCall",
                            "Exception occured while creating a call toast",
                            new object[] {"INNEREXCEPTION : " + ee.InnerException,"STACKTRACE : " + ee.StackTrace});
                    }
                }
            });
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(
                    System.Windows.Threading.DispatcherPriority.Normal, act);
            }
            else
            {
                act();
            }
        }

        /// <summary>
        /// Handles our own outgoing call ringing at the far end. It may pop the Outlook contact,
        /// speaks "outgoing call to" with the party, and adds an outgoing toast. The toast is added
        /// unconditionally, without checking for an existing one under the same id.
        /// </summary>
        public void AlertingCall(string calledNumber, string alertingNumber, ConnectionID id, MediaClassComponents mt,
            string calledPartyName, CallControlServices operationsPermitted, EventCause eventCause)
        {
            Action act = new Action(() =>
            {
                // The outdial pop needs the browser pop, Outlook pop and PoponOutdial settings all
                // enabled.
                if (Settings.Default.ScreenPopBrowserEnabled && Settings.Default.ScreenPopOutlookEnabled && Settings.Default.PoponOutdial)
                {
                    try
                    {
                        Thread th = new Thread((strNumber) =>
                        {
                            PopOutlookContact((string)strNumber);
                        });
                        th.SetApartmentState(ApartmentState.STA);
                        th.Start(calledNumber);
                    }
                    catch (Exception ex)
                    {
                        MainWindow.Instance.TeldaLorLogger.LogError("AlertingCall",
                            "Exception occured while popping an Outlook Contact.",
                            new object[] { "INNEREXCEPTION : " + ex.InnerException, "STACKTRACE : " + ex.StackTrace });
                    }

                }

                // A directory match for the called number replaces the calledPartyName parameter
                // itself, so both the spoken text and the toast name use it.
                if (!string.IsNullOrEmpty(calledNumber))
                {
                    string callerName = GetContactNameByNumber(calledNumber);
                    if (!string.IsNullOrEmpty(callerName))
                    {
                        calledPartyName = callerName;
                    }
                }

                string speakstring = ACAUtility.ResourceStrings["String_Outgoing_Call_To"].ToString();

                if (!string.IsNullOrEmpty(calledPartyName))
                {
                    try
                    {
                        double.Parse(calledPartyName);
                        foreach (char c in calledPartyName)

                            speakstring = string.Concat(speakstring, " ", ACAUtility.GetTranslatedNumber(c.ToString()));
                    }
                    catch
                    {
                        // Non-numeric names are joined with a space, unlike IncomingCall, which
                        // concatenates directly.
                        speakstring = speakstring + " " + calledPartyName;
                    }
                }
                else if (!string.IsNullOrEmpty(calledNumber))
                {
                    // With no name, the "number" word is appended before the digits. For "555",
                    // the text becomes the outgoing prompt, the number word, then " 5" three times
                    // in translated form.
                    speakstring += ACAUtility.ResourceStrings["String_Number"].ToString();
                    try
                    {
                        double.Parse(calledNumber);
                        foreach (char c in calledNumber)

                            speakstring = speakstring + " " + ACAUtility.GetTranslatedNumber(c.ToString());
                    }
                    catch
                    {
                        speakstring = speakstring + " " + calledNumber;
                    }
                }

                System.Threading.ThreadPool.QueueUserWorkItem(ACAUtility.PromptHigh, new MessageTTS(speakstring, "Outgoing"));

                WindowCallToast windowCall = WindowCallToast.Instance;
                CallSessionData callSessionData = new CallSessionData();
                callSessionData.connectionId = 10;
                callSessionData.name = calledPartyName;
                callSessionData.address = calledNumber;
                callSessionData.direction = Session.CallDirection.OUTGOING;
                callSessionData.lineAppearanceId = 9;
                callSessionData.remoteSession = true;
                callSessionData.callId = id;
                callSessionData.answerbuttonvisibility = System.Windows.Visibility.Hidden;
                callSessionData.ignorebuttontooltip = "drop";
                // Hold and answer are hidden while the far end is still ringing; only the drop
                // button applies.
                callSessionData.holdbuttonvisibility = System.Windows.Visibility.Hidden;
                windowCall.AddCallAppearance(callSessionData);
                windowCall.Show();
                Console.WriteLine("outgoing " + calledNumber);

                Console.WriteLine(Settings.Default.ScreenPopBrowserEnabled.ToString() + Settings.Default.PoponOutdial.ToString());
            });
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(
                    System.Windows.Threading.DispatcherPriority.Normal, act);
            }
            else
            {
                act();
            }
        }

        /// <summary>
        /// Handles a call ending. Nothing happens when no toast exists for the id, and that early
        /// return also skips the transfer announcement. When the toast is removed, the end is both
        /// shown and spoken. A transfer cause is announced once per connection id.
        /// </summary>
        public void ClearedCall(ConnectionID id, CallControlServices operationsPermitted, EventCause cause)
        {
            Action act = new Action(() =>
            {
                Console.WriteLine("ClearedCall");
                WindowCallToast window = WindowCallToast.Instance;

                UserControlCallToast call = window.GetCallToast(id);
                if (call == null)
                {
                    return;
                }

                // Announcements depend on RemoveCallAppearance reporting a removal, so a repeated
                // clear for an id already gone stays silent.
                bool remove = window.RemoveCallAppearance(id);
                if (remove)
                {
                    string speakstring = "";
                    // Numeric names and addresses are spelled digit by digit for speech only.
                    if (!string.IsNullOrEmpty(call.sessionData.name))
                    {
                        try
                        {
                            double.Parse(call.sessionData.name);
                            foreach (char c in call.sessionData.name)

                                speakstring = speakstring + " " + ACAUtility.GetTranslatedNumber(c.ToString());
                        }
                        catch
                        {
                            speakstring = call.sessionData.name;
                        }
                    }
                    else if (!string.IsNullOrEmpty(call.sessionData.address))
                    {
                        try
                        {
                            double.Parse(call.sessionData.address);
                            foreach (char c in call.sessionData.address)

                                speakstring = speakstring + " " + ACAUtility.GetTranslatedNumber(c.ToString());
                        }
                        catch
                        {
                            speakstring = call.sessionData.address;
                        }
                    }

                    // The visible toast uses the raw name, or the raw address when the name is
                    // empty, while the spoken line below uses the spelled form.
                    ShowNotificationToast(string.Format(ACAUtility.ResourceStrings["String_Call_With_NAME_ended"].ToString(),
                        (!string.IsNullOrEmpty(call.sessionData.name) ? call.sessionData.name : call.sessionData.address)));
                    System.Threading.ThreadPool.QueueUserWorkItem(ACAUtility.PromptHigh,
                        new MessageTTS(string.Format(ACAUtility.ResourceStrings["String_Call_With_NAME_ended"].ToString(), speakstring), "Hangup"));

                }

                // Items[0] of the connection id is the dedupe key shared with CallList. Adding it
                // after speaking keeps a second clear of the same transferred call quiet.
                if (cause == EventCause.EC_TRANSFER && !CallList.Contains(id.Items[0].ToString()))
                {
                    System.Threading.ThreadPool.QueueUserWorkItem(ACAUtility.PromptHigh,
                        new MessageTTS(ACAUtility.ResourceStrings["String_CallTransferred"].ToString(), "CallTransferred"));
                    CallList.Add(id.Items[0].ToString());
                }
                
            });
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(
                    System.Windows.Threading.DispatcherPriority.Normal, act);
            }
            else
            {
                act();
            }
        }

        public void ConferencedCall(ConnectionID id, string number, ConnectionID conf, MediaClassComponents mt, string addedPartyName, CallControlServices operationsPermitted)
        {

        }

        /// <summary>
        /// Shows and speaks a failed outgoing call. The toast puts the number in the name field and
        /// the localized failure text in the address field, so the failure message appears where an
        /// address normally would.
        /// </summary>
        public void FailedCall(string number, ConnectionID id, string failingPartyName, CallControlServices operationsPermitted)
        {
            Action act = new Action(() =>
            {
                WindowCallToast window = WindowCallToast.Instance;
                CallSessionData callSessionData = new CallSessionData();
                callSessionData.connectionId = 10;
                callSessionData.name = number;
                callSessionData.address = ACAUtility.ResourceStrings["String_Call_Failed"].ToString();
                callSessionData.direction = Session.CallDirection.OUTGOING;
                callSessionData.lineAppearanceId = 9;
                callSessionData.remoteSession = true;
                callSessionData.callId = id;
                callSessionData.answerbuttonvisibility = System.Windows.Visibility.Hidden;
                callSessionData.ignorebuttontooltip = "drop";
                callSessionData.holdbuttonvisibility = System.Windows.Visibility.Hidden;
                window.AddCallAppearance(callSessionData);

                // Only the number stored as the name is spoken. Numeric input is spelled out, and
                // non-numeric input is prefixed with a space; an empty number leaves the
                // placeholder empty.
                string speakstring = string.Empty;
                if (!string.IsNullOrEmpty(callSessionData.name))
                {
                    try
                    {
                        double.Parse(callSessionData.name);
                        foreach (char c in callSessionData.name)

                            speakstring = speakstring + " " + ACAUtility.GetTranslatedNumber(c.ToString());
                    }
                    catch
                    {
                        speakstring = speakstring + " " + callSessionData.name;
                    }

                }
                System.Threading.ThreadPool.QueueUserWorkItem(ACAUtility.PromptHigh, new MessageTTS(string.Format(
                    ACAUtility.ResourceStrings["String_Call_To_Failed"].ToString(), speakstring), "Outgoing"));
                window.Show();
            });

            // Unlike the other call handlers, dispatch failures here are caught and written to the
            // console.
            try
            {
                if (!Application.Current.Dispatcher.CheckAccess())
                {
                    Application.Current.Dispatcher.Invoke(
                        System.Windows.Threading.DispatcherPriority.Normal, act);
                }
                else
                {
                    act();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Marks an existing toast as on hold and speaks the caller on hold. Events for unknown ids
        /// are ignored.
        /// </summary>
        public void HeldCall(ConnectionID id, MediaClassComponents mt, CallControlServices operationsPermitted)
        {
            Action act = new Action(() =>
                {
                    WindowCallToast window = WindowCallToast.Instance;
                    UserControlCallToast call = window.GetCallToast(id);
                    if (call != null)
                    {
                        // While held, the answer button is shown and hold is hidden, the reverse
                        // of RetrievedCall.
                        call.sessionData.answerbuttonvisibility = System.Windows.Visibility.Visible;
                        call.sessionData.held = true;
                        call.sessionData.holdbuttonvisibility = System.Windows.Visibility.Hidden;
                        call.sessionData.ignorebuttonvisibility = System.Windows.Visibility.Visible;
                        call.IsCallOnHold = true;
                        call.CallStatus = ACAUtility.ResourceStrings["String_On_Hold"].ToString();
                        call.UpdateSession(call.sessionData);
                        string speakstring = "";
                        // Only the name is used here; there is no address fallback. A null or
                        // non-numeric name falls into the catch and is used as is, so the spoken
                        // placeholder may be empty.
                        try
                        {
                            double.Parse(call.sessionData.name);
                            foreach (char c in call.sessionData.name)

                                speakstring = speakstring + " " + ACAUtility.GetTranslatedNumber(c.ToString());
                        }
                        catch
                        {
                            speakstring = call.sessionData.name;
                        }

                        System.Threading.ThreadPool.QueueUserWorkItem(ACAUtility.PromptHigh, new MessageTTS(string.Format(ACAUtility.ResourceStrings["String_Caller_On_Hold"].ToString(), speakstring), "OnHold"));
                    }
                });
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(
                    System.Windows.Threading.DispatcherPriority.Normal, act);
            }
            else
            {
                act();
            }
        }

        /// <summary>
        /// Reverses HeldCall on an existing toast: hold and drop are shown, answer is hidden, the
        /// flags are cleared and the status reads off hold. The caller is spoken using the name
        /// only.
        /// </summary>
        public void RetrievedCall(ConnectionID id, MediaClassComponents mt, CallControlServices operationsPermitted)
        {
            Action act = new Action(() =>
                {
                    WindowCallToast window = WindowCallToast.Instance;
                    UserControlCallToast call = window.GetCallToast(id);
                    if (call != null)
                    {
                        call.sessionData.answerbuttonvisibility = System.Windows.Visibility.Hidden;
                        call.sessionData.holdbuttonvisibility = System.Windows.Visibility.Visible;
                        call.sessionData.ignorebuttonvisibility = System.Windows.Visibility.Visible;
                        call.sessionData.held = false;
                        call.IsCallOnHold = false;
                        call.CallStatus = ACAUtility.ResourceStrings["String_Off_Hold"].ToString();
                        call.UpdateSession(call.sessionData);
                        string speakstring = "";
                        try
                        {
                            double.Parse(call.sessionData.name);
                            foreach (char c in call.sessionData.name)

                                speakstring = speakstring + " " + ACAUtility.GetTranslatedNumber(c.ToString());
                        }
                        catch
                        {
                            speakstring = call.sessionData.name;
                        }
                        System.Threading.ThreadPool.QueueUserWorkItem(ACAUtility.PromptHigh, new MessageTTS(string.Format(ACAUtility.ResourceStrings["String_Caller_Off_Hold"].ToString(), speakstring), "OffHold"));
                    }
                });
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(
                    System.Windows.Threading.DispatcherPriority.Normal, act);
            }
            else
            {
                act();
            }
        }

        /// <summary>
        /// Records a new voicemail id, sets the tray icon and raises a spoken and shown system
        /// notification.
        /// </summary>
        public void NewVoiceMessage(string fromContact, long messageId)
        {
            Action act = new Action(() =>
                {
                    Console.WriteLine("NewMessage");
                    // The id is appended without a Contains check, and Count is at least one
                    // afterwards. The icon therefore always changes to a voicemail variant, the
                    // combined one when missed calls are also recorded.
                    Voicemails.Add(messageId);
                    if (Voicemails.Count != 0)
                    {
                        if (MissedCalls.Count == 0)
                            MainWindow.Instance._notifyicon.Icon = TeldaLor.Properties.Resources.ACAVM;
                        else
                            MainWindow.Instance._notifyicon.Icon = TeldaLor.Properties.Resources.ACAMissedCallVM;
                    }
                    Notify(ACAUtility.ResourceStrings["String_You_Have_Got_New_Voicemail"].ToString(), "SystemNotifications");
                });
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(
                    System.Windows.Threading.DispatcherPriority.Normal, act);
            }
            else
            {
                act();
            }
        }

        /// <summary>
        /// Any state other than new or already viewed counts as a voicemail being cleared. Once no
        /// ids remain, the icon returns to connected or missed-call only, depending on MissedCalls.
        /// </summary>
        public void VoiceMessageStateChanged(long messageId, voicemailStates newState)
        {
            if (newState != voicemailStates.VOICEMAIL_STATE_NEW && newState != voicemailStates.VOICEMAIL_STATE_ALREADY_VIEWED)
            {
                Console.WriteLine("RemoveMessage");
                if (Voicemails.Contains(messageId))
                {
                    // List.Remove drops only the first matching element.
                    Voicemails.Remove(messageId);
                }
                if (Voicemails.Count == 0)
                {
                    if (MissedCalls.Count == 0)
                        MainWindow.Instance._notifyicon.Icon = TeldaLor.Properties.Resources.ACAConnected;
                    else
                        MainWindow.Instance._notifyicon.Icon = TeldaLor.Properties.Resources.ACAMissedCall;
                }
            }
        }

        /// <summary>
        /// Merges a full voicemail snapshot, adding new and already-viewed messages not yet listed.
        /// It never removes ids and never sets the no-voicemail icons, so an empty snapshot leaves
        /// the icon as it was.
        /// </summary>
        public void VoiceMessageSnapshotReceived(List<AVMsnapshotData> avmList)
        {
            Console.WriteLine("Voicemail Snapshot Received");
            foreach (AVMsnapshotData data in avmList)
            {
                if (data.newState == voicemailStates.VOICEMAIL_STATE_NEW || data.newState == voicemailStates.VOICEMAIL_STATE_ALREADY_VIEWED)
                {
                    if (!Voicemails.Contains(data.messageId))
                    {
                        Voicemails.Add(data.messageId);
                    }
                }
            }
            if (Voicemails.Count != 0)
            {
                if (MissedCalls.Count == 0)
                    MainWindow.Instance._notifyicon.Icon = TeldaLor.Properties.Resources.ACAVM;
                else
                    MainWindow.Instance._notifyicon.Icon = TeldaLor.Properties.Resources.ACAMissedCallVM;
            }
        }

        public void DeviceOffHook()
        {

        }

        public void DeviceOnHook()
        {

        }

        public void InService(DesktopIntegration.Adapter.DeviceID id)
        {

        }
        /// <summary>
        /// Speaks and shows the system-down message and then logs the user out through the main
        /// window. Any exception is written to the console.
        /// </summary>
        public void SystemOutOfService(EventCause cause)
        {

            try
            {
                Notify(ACAUtility.ResourceStrings["String_MessageSystemDown"].ToString(), "SystemErrors");
                MainWindow.Instance.UserLoggedOut();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }
        /// <summary>
        /// Only notifies; it does not log in again.
        /// </summary>
        public void SystemBackInService(EventCause cause)
        {
            Notify(ACAUtility.ResourceStrings["String_System_Is_Back_In_Service_You_Need_To_Relogin"].ToString(), "SystemNotifications");
        }
        /// <summary>
        /// Maintains MissedCalls from call log events and recomputes the tray icon. Icons map as
        /// follows: no missed calls and no voicemail gives connected; missed only gives missed
        /// call; voicemail only gives VM; both gives the combined icon.
        /// </summary>
        public void ReceivedCallLog(CallLogEvent eventEntry)
        {
            try
            {
                if (eventEntry != null)
                {
                    if (eventEntry.type == callLogEventType.CLE_TYPE_UPDATED)
                    {
                        // The old copies for this log id are removed before re-adding, so an
                        // update replaces rather than accumulates. For example, id 7 with
                        // number_of_calls 3 leaves three copies; a later update with 0 leaves
                        // none.
                        MissedCalls.RemoveAll(val => val.id == eventEntry.entry.id);
                        for (int i = 0; i < eventEntry.entry.number_of_calls; i++)
                        {
                            MissedCalls.Add(eventEntry.entry);
                        }
                        if (MissedCalls.Count != 0)
                        {
                            if (Voicemails.Count == 0)
                                MainWindow.Instance._notifyicon.Icon = TeldaLor.Properties.Resources.ACAMissedCall;
                            else
                                MainWindow.Instance._notifyicon.Icon = TeldaLor.Properties.Resources.ACAMissedCallVM;
                        }
                        else if (Voicemails.Count == 0)
                                MainWindow.Instance._notifyicon.Icon = TeldaLor.Properties.Resources.ACAConnected;
                        else
                                MainWindow.Instance._notifyicon.Icon = TeldaLor.Properties.Resources.ACAVM;
                    }
                    else
                    {
                        // Non-update events are counted only for inbound or outbound entries,
                        // using the same replace-then-repeat rule as updates. Other call types and
                        // null entries are ignored.
                        if (eventEntry.entry != null)
                            if (eventEntry.entry.call_type == callType.CLT_TYPE_INBOUND ||
                                eventEntry.entry.call_type == callType.CLT_TYPE_OUTBOUND)
                            {
                                MissedCalls.RemoveAll(val => val.id == eventEntry.entry.id);
                                for (int i = 0; i < eventEntry.entry.number_of_calls; i++)
                                {
                                    MissedCalls.Add(eventEntry.entry);
                                }
                                if (MissedCalls.Count != 0)
                                {
                                    if (Voicemails.Count == 0)
                                        MainWindow.Instance._notifyicon.Icon = TeldaLor.Properties.Resources.ACAMissedCall;
                                    else
                                        MainWindow.Instance._notifyicon.Icon = TeldaLor.Properties.Resources.ACAMissedCallVM;
                                }
                                else if (Voicemails.Count == 0)
                                    MainWindow.Instance._notifyicon.Icon = TeldaLor.Properties.Resources.ACAConnected;
                                else
                                    MainWindow.Instance._notifyicon.Icon = TeldaLor.Properties.Resources.ACAVM;
                            }
                    }
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.ToString());
            }
        }

        public string SessionId
        {
            get
            {
                return _sessionID;
            }
            set
            {
                _sessionID = value;
            }
        }

        public ClientConfig Config
        {
            get
            {
                return _config;
            }
            set
            {
                _config = value;
            }
        }

        /// <summary>
        /// Adapter errors are only written to the console; no toast or speech is produced.
        /// </summary>
        public void AdapterErrorOccured(DesktopIntegration.Adapter.AdapterError error)
        {
            Console.WriteLine(error.Message);
        }

        /// <summary>
        /// Explains a server-side logout and then logs out locally. A login elsewhere gets an extra
        /// override line; admin, forced, too-many-logins and unknown codes get the plain message;
        /// other codes get no message.
        /// </summary>
        public void UserLoggedOut(logoutEventReasonCode code)
        {
            try
            {
                if (code == logoutEventReasonCode.LE_OTHER_STATION)
                {
                    Notify(ACAUtility.ResourceStrings["String_User_Logged_Out"].ToString() + "\n" + ACAUtility.ResourceStrings["String_User_Login_Override"].ToString(), "SystemNotifications");
                }
                else if (code == logoutEventReasonCode.LE_ADMIN_LOGOUT || code == logoutEventReasonCode.LE_FORCE_LOGOUT ||
                    code == logoutEventReasonCode.LE_TOO_MANY_LOGINS || code == logoutEventReasonCode.LE_UNKNOWN)
                {
                    Notify(ACAUtility.ResourceStrings["String_User_Logged_Out"].ToString(), "SystemNotifications");
                }

                // Blocks the calling thread for 2.5 seconds before the main window logs out.
                // Exceptions, including those from logging out, are logged and not rethrown.
                Thread.Sleep(2500);
                MainWindow.Instance.UserLoggedOut();
            }
            catch (Exception ex)
            {
                MainWindow.Instance.TeldaLorLogger.LogError("UserLoggedOut",
                    "Exception occured while logging out.",
                    new object[] { "INNEREXCEPTION : " + ex.InnerException, "STACKTRACE : " + ex.StackTrace });
            }
        }

        public void ConferenceParticipantMuted(DesktopIntegration.Adapter.Conferencce conference, bool isMuteOn)
        {

        }

        /// <summary>
        /// Static so any code can add a text-only notification to the call toast window. It uses
        /// the same inline-or-Invoke dispatch as the call handlers.
        /// </summary>
        public static void ShowNotificationToast(string sData)
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher
                    .Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                        (Action)(() =>
                        {
                            WindowCallToast windowCall = WindowCallToast.Instance;
                            windowCall.AddNotification(sData);
                        }));
            }
            else
            {
                WindowCallToast windowCall = WindowCallToast.Instance;
                windowCall.AddNotification(sData);
            }
        }

        /// <summary>
        /// Returns the display name of the first contact whose primary, work, mobile or other phone
        /// equals the number exactly, as an ordinal string match with no normalisation. Returns an
        /// empty string on no match, a null list or any exception, and callers treat empty as
        /// unknown.
        /// </summary>
        public string GetContactNameByNumber(string number)
        {
            try
            {
                if (_contacts != null)
                {
                    foreach (directoryContact o in _contacts)
                    {
                        if (o.primaryPhone == number || o.workPhone == number || o.mobilePhone == number ||
                            o.otherPhone == number)
                        {
                            // The name is built as first, then a space and the last name when
                            // present. A contact with only a last name, for example "Smith",
                            // yields " Smith" with a leading space; one with neither name yields
                            // an empty string, which callers treat as no match.
                            string displayname = string.Empty;
                            if (o.firstName != string.Empty)
                            {
                                displayname = o.firstName;
                            }
                            if (o.lastName != string.Empty)
                            {
                                displayname = displayname + " " + o.lastName;
                            }
                            return displayname;
                        }
                    }
                }
            }
            catch { }

            return string.Empty;
        }

        /// <summary>
        /// Announces a conference once per conference ConnectionId, and only when our own extension
        /// originated it. The id is kept in the static CallList shared with transfer announcements.
        /// </summary>
        public void ConferencedCall(DesktopIntegration.Adapter.Conferencce conference, CallControlServices operationsPermitted)
        {

            if (conference.Originator.Extn.Equals(adapter.Extension) && !CallList.Contains(conference.ConnectionId))
            {
                System.Threading.ThreadPool.QueueUserWorkItem(ACAUtility.PromptHigh, new MessageTTS(ACAUtility.ResourceStrings["String_Conference"].ToString(), "Conference"));
                CallList.Add(conference.ConnectionId);
            }

        }

        public void SnapshotDataReceived(List<SnapshotDeviceResponseInfo> snapshots)
        {
            Console.WriteLine("Hi");
        }

        /// <summary>
        /// Creates or refreshes a toast from full call information. The existing session object is
        /// reused when a toast is found, so its other fields persist.
        /// </summary>
        public void CallInformationReceived(string calledNumber, string calledPartyName, string callingNumber, 
            string callingPartyName, ConnectionID id, CallControlServices allowedServices, AdditionalServiceType[] additionalServices)
        {
            Action act = new Action(() =>
            {
                WindowCallToast windowCall = WindowCallToast.Instance;
                UserControlCallToast call = windowCall.GetCallToast(id);

                CallSessionData callSessionData = null;

                if (call != null)
                {
                    callSessionData = call.sessionData;
                }
                else
                {
                    callSessionData = new CallSessionData();
                }

                // A called number equal to our extension means incoming, with the caller as the
                // remote party; anything else is outgoing to the called party. Only an exactly
                // empty party name triggers the directory lookup; a null name is stored as is.
                if (calledNumber == _config.extn)
                {
                    if (callingPartyName == "")
                        callSessionData.name = GetContactNameByNumber(callingNumber);
                    else
                        callSessionData.name = callingPartyName;

                    callSessionData.address = callingNumber;
                    callSessionData.direction = Session.CallDirection.INCOMING;
                }
                else
                {
                    if (calledPartyName == "")
                        callSessionData.name = GetContactNameByNumber(calledNumber);
                    else
                        callSessionData.name = calledPartyName;
                    callSessionData.address = calledNumber;
                    callSessionData.direction = Session.CallDirection.OUTGOING;
                }
                callSessionData.callId = id;
                callSessionData.held = allowedServices.retrieveCall;
                // Answer is offered when the call can be answered or retrieved, and hold is shown
                // exactly when answer is not. For example, a held call has retrieveCall true, so
                // held is true, answer is visible and hold is hidden.
                callSessionData.answerbuttonvisibility =
                    allowedServices.answerCall || allowedServices.retrieveCall
                    ? System.Windows.Visibility.Visible
                    : System.Windows.Visibility.Hidden;
                if (callSessionData.answerbuttonvisibility == System.Windows.Visibility.Visible)
                {
                    callSessionData.holdbuttonvisibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    callSessionData.holdbuttonvisibility = System.Windows.Visibility.Visible;
                }

                // Existing toasts are refreshed in place; new data becomes a new call appearance
                // without calling Show.
                if (call != null)
                {
                    call.UpdateSession(callSessionData);
                }
                else
                {
                    windowCall.AddCallAppearance(callSessionData);
                }
            });
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(
                    System.Windows.Threading.DispatcherPriority.Normal, act);
            }
            else
            {
                act();
            }
        }

        public void ConsultedCall(string originalCallId, string consultedCallId, string consulter, string consultee,
            CallControlServices operationsPermitted)
        {

        }

        public void CallParked(string connectionId, int parkedInSlot)
        {

        }

        public void CallUnParked(string calledNumber, string connectedNumber, string callingNumber, ConnectionID id,
            MediaClassComponents mt, bool bHeld, AdditionalServiceType[] arServices, string connectedPartyName,
            string callingPartyName, CallControlServices operationsPermitted)
        {

        }

        public void CallMuted(string callId, bool isMuteOn)
        {

        }

        public void ConferenceLocked(DesktopIntegration.Adapter.Conferencce conference)
        {

        }

        public void CallRecordingStarted(ARSRecordCallStartedEvent callRecording)
        {

        }

        public void CallRecordingStopped(string callId)
        {

        }

        public void ConferenceParticipantHeld(DesktopIntegration.Adapter.Conferencce conference, bool isHeld)
        {

        }

        public void ContactPresenceChange(List<PresenceState> states)
        {}

        public void DirectoryUpdated(directoryEvent updateData)
        {}

        public void DirectoryGroupChanged(directoryGroupChangeEvent groupData)
        {}

        public void ContactXMPPPresenceChange(List<PresenceState> states)
        {}

        public void ContactTelephonyPresenceChange(telephonyPresenceEvent presenceStateData)
        {}

        public void ConferenceActiveSpeaker(Conferencce conference)
        {}

        /// <summary>
        /// Announces the lost server link, with a second line asking the user to log in again, and
        /// then logs out through the main window. This one has no exception handling.
        /// </summary>
        public void ServerLinkDown()
        {
            String errorMessage = ACAUtility.ResourceStrings["String_ServerConnectionLost"].ToString();
            errorMessage = errorMessage + "\n" + ACAUtility.ResourceStrings["String_Relogin"].ToString();
            Notify(errorMessage, "SystemErrors");
            MainWindow.Instance.UserLoggedOut();
        }

        public void ServerLinkUp()
        {}

        public void IMReceived(string message, string fromUser)
        {}

        public void IMToSend(string to, string strMessage, string from)
        {}

        public void PhotoChange(PhotoChangedEvent photoChanged)
        {}

        public void DoNotDisturbSelfPresence(bool donotDisturb)
        {}

        public void ServerRestart()
        {}

        public void UserConfigDataChanged(UserConfigDataChangedEvent userProfileData)
        {}

        public void GreetingsSnapshotReceived(List<AVMGreetingSnapshotData> greetings)
        {}

        public void VoicemailConfigReceived(AVMGetVoicemailConfigEvent voicemailConfig)
        {}

        public void IPOConfigDataChanged(IPOConfigDataChangedEvent configData)
        {}

        public void AVMVoicemailStatusChanged(AVMVoicemailStatusEvent voicemailStatus)
        {}
    }
}
