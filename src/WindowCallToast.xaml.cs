using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DesktopIntegration.Adapter;
using TeldaLor.Session;

namespace TeldaLor
{
    /// <summary>
    /// The one toast window, at the bottom right of the screen, holding a toast per call and the
    /// text notifications. It hides when it holds nothing.
    /// </summary>
    public partial class WindowCallToast : Window
    {
        private static WindowCallToast _instance;

        public WindowCallToast()
        {
            InitializeComponent();
        }

        public static WindowCallToast Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new WindowCallToast();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The toast whose call has the same Items[0] as id, else null.
        /// </summary>
        public UserControlCallToast GetCallToast(ConnectionID id)
        {
            return ToastPanel.Children.OfType<UserControlCallToast>()
                .FirstOrDefault(call => call.sessionData.callId.Items[0].Equals(id.Items[0]));
        }

        public void AddCallAppearance(CallSessionData callSessionData)
        {
            UserControlCallToast call = new UserControlCallToast();
            call.UpdateSession(callSessionData);
            ToastPanel.Children.Add(call);
            Show();
        }

        /// <summary>
        /// Removes the call's toast and returns whether there was one.
        /// </summary>
        public bool RemoveCallAppearance(ConnectionID id)
        {
            UserControlCallToast call = GetCallToast(id);
            if (call == null)
            {
                return false;
            }
            ToastPanel.Children.Remove(call);
            HideWhenEmpty();
            return true;
        }

        /// <summary>
        /// Shows a text that goes away by itself after five seconds.
        /// </summary>
        public void AddNotification(string sData)
        {
            TextBlock notification = new TextBlock { Text = sData, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(8) };
            ToastPanel.Children.Add(notification);
            Show();
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(5) };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                ToastPanel.Children.Remove(notification);
                HideWhenEmpty();
            };
            timer.Start();
        }

        private void HideWhenEmpty()
        {
            if (ToastPanel.Children.Count == 0)
            {
                Hide();
            }
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Left = SystemParameters.WorkArea.Right - ActualWidth;
            Top = SystemParameters.WorkArea.Bottom - ActualHeight;
        }
    }
}
