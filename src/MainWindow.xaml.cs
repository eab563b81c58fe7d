using System;
using System.Windows;
using DesktopIntegration.Adapter;

namespace TeldaLor
{
    /// <summary>
    /// The login window. After a login it hides to the tray; the tray icon brings it back, and
    /// closing it ends the program.
    /// </summary>
    public partial class MainWindow : Window
    {
        public static MainWindow Instance;
        public System.Windows.Forms.NotifyIcon _notifyicon = new System.Windows.Forms.NotifyIcon();
        public bool NonSupportedOutlook = false;
        public TeldaLorLogger TeldaLorLogger = new TeldaLorLogger();
        /// <summary>
        /// The logged in client; the call toasts reach the adapter through it.
        /// </summary>
        public ServiceClient Client;

        public MainWindow()
        {
            InitializeComponent();
            Instance = this;
            _notifyicon.Text = "TeldaLor";
            _notifyicon.Click += (sender, e) => Show();
            Closed += (sender, e) => _notifyicon.Dispose();
        }

        private void LoginButton_Click(object sender, RoutedEventArgs e)
        {
            ServiceClient client = new ServiceClient(new ClientConfig { extn = ExtensionBox.Text });
            OnexPAdapter adapter = new OnexPAdapter(client);
            client.adapter = adapter;
            client.Contacts = adapter.Directory;
            if (!adapter.Login(ExtensionBox.Text))
            {
                MessageText.Text = "The login was refused.";
                return;
            }
            Client = client;
            MessageText.Text = string.Empty;
            _notifyicon.Icon = Properties.Resources.ACAConnected;
            _notifyicon.Visible = true;
            Hide();
        }

        /// <summary>
        /// Called from any thread: logs the adapter out, takes the tray icon away and shows the
        /// login window again.
        /// </summary>
        public void UserLoggedOut()
        {
            Dispatcher.Invoke((Action)(() =>
            {
                Client.adapter.Logout();
                _notifyicon.Visible = false;
                Show();
            }));
        }
    }
}
