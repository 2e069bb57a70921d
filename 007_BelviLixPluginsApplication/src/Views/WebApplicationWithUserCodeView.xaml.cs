/*
 * Dialog like the plain web application window but tied to DeviceWebApplicationViewModel. It hosts
 * a Windows Forms WebBrowser, opens the view model's Address with a form-encoded POST body, and
 * refreshes WPF command states every two seconds. Continue closes with a true DialogResult only
 * once the view model holds a non-empty UserCode. Closing by any route attempts a logout
 * navigation before the timer is stopped.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Forms;
using BelviLix.Plugins.Application.ViewModels;

namespace BelviLix.Plugins.Application.Views
{
    /// <summary>
    /// Interaction logic for WebApplicationWithUserCodeView.xaml
    /// </summary>
    public partial class WebApplicationWithUserCodeView : Window
    {
        private System.Windows.Forms.Timer timer;
        private WebBrowser webBrowser;
        private bool navigatedToOpenPage;
        public bool ResetPassword { get; set; }

        public WebApplicationWithUserCodeView(object webApplicationWithUserCodeViewModel)
        {
            DataContext = webApplicationWithUserCodeViewModel;
            InitializeComponent();

            //Timer to update command managers
            timer = new System.Windows.Forms.Timer();
            timer.Interval = 2000;
            timer.Tick += new System.EventHandler(TimerEvent);
            timer.Enabled = true;

            try
            {
                webBrowser = new WebBrowser();
                webBrowser.ScriptErrorsSuppressed = true;
                FormHost.Child = webBrowser;
                webBrowser.Navigated += new WebBrowserNavigatedEventHandler(WebBrowser_Navigated);
                // For any other DataContext type the as cast yields null, so reading Address
                // throws and the catch below rethrows it as an ApplicationException.
                DeviceWebApplicationViewModel viewModel = webApplicationWithUserCodeViewModel as DeviceWebApplicationViewModel;
                webBrowser.Navigate(new Uri(viewModel.Address), string.Empty, viewModel.GetPostData(), "Content-Type: application/x-www-form-urlencoded");
            }
            catch (Exception error)
            {
                throw new ApplicationException(error.Message);
            }
        }
        protected void WebBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Only the first Navigated event is examined; ResetPassword becomes true when that
            // page's path contains Login.aspx.
            if (!navigatedToOpenPage)
            {
                navigatedToOpenPage = true;
                if (e.Url.AbsolutePath.Contains("Login.aspx"))
                    ResetPassword = true;
            }
        }

        protected void Continue_Click(object sender, RoutedEventArgs e)
        {
            DeviceWebApplicationViewModel viewModel = this.DataContext as DeviceWebApplicationViewModel;
            // An empty or null UserCode, or a DataContext of another type, keeps the window open
            // and shows a prompt instead.
            if (viewModel != null && !string.IsNullOrEmpty(viewModel.UserCode))
            {
                this.DialogResult = true;
                this.Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Please give first user code.");
            }
        }

        protected void CancelB_Click(object sender, RoutedEventArgs e)
        {
            // No DialogResult is set here, so a ShowDialog caller gets false.
            this.Close();
        }

        protected void Window_Closing(object sender, CancelEventArgs e)
        {
            // The logout navigation uses webBrowser, so it must run before that field is cleared
            // below.
            LogOut();

            if (timer != null)
            {
                timer.Enabled = false;
                timer = null;
            }
            if (webBrowser != null)
            {
                webBrowser = null;
            }
        }
        private static void TimerEvent(object source, EventArgs e)
        {
            // Static handler: InvalidateRequerySuggested is a process-wide call and needs no
            // instance state.
            CommandManager.InvalidateRequerySuggested();
        }

        private void LogOut()
        {
            DeviceWebApplicationViewModel viewModel = this.DataContext as DeviceWebApplicationViewModel;
            if (viewModel != null && !string.IsNullOrEmpty(viewModel.LogOutAddress))
            {
                webBrowser.Navigate(new Uri(viewModel.LogOutAddress), string.Empty, viewModel.GetPostData(), "Content-Type: application/x-www-form-urlencoded");
            }
        }
    }
}
