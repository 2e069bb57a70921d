/*
 * Dialog that hosts a Windows Forms WebBrowser inside WPF and opens the view model's Address with
 * a form-encoded POST body. It accepts either a WebApplicationViewModel or a
 * DeviceWebApplicationViewModel. A two-second timer keeps WPF command states refreshed while the
 * page is shown, and the first Navigated event decides ResetPassword. On closing, a logout
 * navigation runs first, then the timer is stopped and the fields are cleared.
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
    /// Interaction logic for WebApplicationView.xaml
    /// </summary>
    public partial class WebApplicationView : Window
    {
        private System.Windows.Forms.Timer timer;
        private WebBrowser webBrowser;
        /// <summary>
        /// Becomes true on the first Navigated event, so only the opening page is checked for
        /// ResetPassword.
        /// </summary>
        private bool navigatedToOpenPage;
        /// <summary>
        /// Set only when the first page reached has a path containing Login.aspx; later navigations
        /// never change it.
        /// </summary>
        public bool ResetPassword { get; set; }

        public WebApplicationView(object webApplicationViewModel)
        {
            DataContext = webApplicationViewModel;
            InitializeComponent();

            //Timer to update command managers
            timer = new System.Windows.Forms.Timer();
            // A System.Windows.Forms timer ticks on the UI thread, here every 2000 ms, so
            // TimerEvent can ask WPF to re-query CanExecute for all commands.
            timer.Interval = 2000;
            timer.Tick += new System.EventHandler(TimerEvent);
            timer.Enabled = true;

            try
            {
                webBrowser = new WebBrowser();
                webBrowser.ScriptErrorsSuppressed = true;
                FormHost.Child = webBrowser;
                webBrowser.Navigated += new WebBrowserNavigatedEventHandler(WebBrowser_Navigated);

                // Any other DataContext type gets no navigation, and the browser stays blank.
                if (webApplicationViewModel is WebApplicationViewModel)
                {
                    WebApplicationViewModel viewModel = webApplicationViewModel as WebApplicationViewModel;
                    webBrowser.Navigate(new Uri(viewModel.Address), string.Empty, viewModel.GetPostData(), "Content-Type: application/x-www-form-urlencoded");
                }
                else if (webApplicationViewModel is DeviceWebApplicationViewModel)
                {
                    DeviceWebApplicationViewModel viewModel = webApplicationViewModel as DeviceWebApplicationViewModel;
                    webBrowser.Navigate(new Uri(viewModel.Address), string.Empty, viewModel.GetPostData(), "Content-Type: application/x-www-form-urlencoded");
                }
            }
            catch (Exception error)
            {
                // Failures are rethrown as ApplicationException carrying only the message, so the
                // original exception type and stack trace are not kept.
                throw new ApplicationException(error.Message);
            }
        }

        protected void WebBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            if (!navigatedToOpenPage)
            {
                navigatedToOpenPage = true;
                if (e.Url.AbsolutePath.Contains("Login.aspx"))
                    ResetPassword = true;
            }
        }

        protected void Continue_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        protected void CancelB_Click(object sender, RoutedEventArgs e)
        {
            // No DialogResult is set here, so ShowDialog returns false.
            this.Close();
        }

        protected void Window_Closing(object sender, CancelEventArgs e)
        {
            // LogOut runs on every close, whether by Continue, Cancel or the window frame, and it
            // needs webBrowser before that field is cleared below.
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
            CommandManager.InvalidateRequerySuggested();
        }

        private void LogOut()
        {
            // Only a WebApplicationViewModel with a LogOutAddress is logged out; a
            // DeviceWebApplicationViewModel skips this step.
            WebApplicationViewModel viewModel = this.DataContext as WebApplicationViewModel;
            if (viewModel != null && !string.IsNullOrEmpty(viewModel.LogOutAddress))
            {
                webBrowser.Navigate(new Uri(viewModel.LogOutAddress), string.Empty, viewModel.GetPostData(), "Content-Type: application/x-www-form-urlencoded");
            }
        }
    }
}
