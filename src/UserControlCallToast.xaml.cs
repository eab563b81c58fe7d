/*
 * Shows one call's name, address, status and buttons, taking button visibility and tooltip from a
 * CallSessionData. Each button hands the stored call id to the adapter of
 * MainWindow.Instance.Client, so a login must have set Client, and UpdateSession must have run,
 * before any click.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLor.Session;

namespace TeldaLor
{
    /// <summary>
    /// One call's toast. Its buttons act on the call through the logged in client's adapter.
    /// </summary>
    public partial class UserControlCallToast : UserControl
    {
        public CallSessionData sessionData;
        public bool IsCallOnHold;

        public UserControlCallToast()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes only the status text block; the stored session is not changed.
        /// </summary>
        public string CallStatus
        {
            get
            {
                return StatusText.Text;
            }
            set
            {
                StatusText.Text = value;
            }
        }

        public void UpdateSession(CallSessionData callSessionData)
        {
            // The session is kept because the click handlers read its callId and held flag;
            // sessionData stays null until this runs.
            sessionData = callSessionData;
            NameText.Text = callSessionData.name;
            AddressText.Text = callSessionData.address;
            AnswerButton.Visibility = callSessionData.answerbuttonvisibility;
            IgnoreButton.Visibility = callSessionData.ignorebuttonvisibility;
            IgnoreButton.ToolTip = callSessionData.ignorebuttontooltip;
            HoldButton.Visibility = callSessionData.holdbuttonvisibility;
        }

        // A held call is taken back rather than answered.
        private void AnswerButton_Click(object sender, RoutedEventArgs e)
        {
            if (sessionData.held)
            {
                // Both branches pass the same callId, so the held flag chosen when the session was
                // built decides which request is sent.
                MainWindow.Instance.Client.adapter.RetrieveCall(sessionData.callId);
            }
            else
            {
                MainWindow.Instance.Client.adapter.AnswerCall(sessionData.callId);
            }
        }

        private void IgnoreButton_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.Instance.Client.adapter.ClearCall(sessionData.callId);
        }

        private void HoldButton_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.Instance.Client.adapter.HoldCall(sessionData.callId);
        }
    }
}
