/*
 * Hosts a Windows Forms WebBrowser inside a modal WPF window and links it to a
 * DalviviaWebApplicationViewModel. The constructor connects the view model to the view, creates
 * the browser with script errors suppressed, hands the browser to the view model, sizes the window
 * and asks the view model to start navigating. Each finished page load passes the browser to the
 * view model again and enables the continue button. Continue downloads the project and closes with
 * DialogResult true, any other close reverts AHU changes, and every close stops the view model's
 * loading tasks.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.Eventing.Reader;
using System.Windows;
using BelviLix.Plugins.Application.ConnectionModule;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Forms;

namespace BelviLix.Plugins.Dalvivia.ConnectionModule
{
    public partial class DalviviaWebApplicationView : Window, IWebApplicationView 
    {
        private System.Windows.Forms.WebBrowser webBrowser;
        private DalviviaWebApplicationViewModel dalviviaVM;

        /// <summary>
        /// The view model is cast with as, so any other type leads to a NullReferenceException
        /// here, before the try block and without being wrapped.
        /// </summary>
        public DalviviaWebApplicationView(object webApplicationViewModel) 
        {
            // The view model must be a DalviviaWebApplicationViewModel; it receives this view
            // before the browser exists.
            DataContext = webApplicationViewModel;
            (DataContext as DalviviaWebApplicationViewModel).DalviviaWebApplicationView = this;
            InitializeComponent();
            try
            {
                FormHost.Child = webBrowser;
                webBrowser = new System.Windows.Forms.WebBrowser()
                {
                    ScriptErrorsSuppressed = true
                };
                FormHost.Child = webBrowser;

                webBrowser.DocumentCompleted +=
                    new WebBrowserDocumentCompletedEventHandler(WebBrowser_DocumentCompleted);

                dalviviaVM = webApplicationViewModel as DalviviaWebApplicationViewModel;
                dalviviaVM.Browser = webBrowser;
                SetWindowSize();
                dalviviaVM.StartToNavigate();
            }
            catch (Exception e)
            {
                // Any setup failure is thrown again as an ApplicationException that carries only
                // the message, so the original exception type and stack trace are lost.
                throw new ApplicationException(e.Message);
            }
        }

        public void NavigateToAddress()
        {
            // The empty target frame keeps navigation in this browser, and with null post data the
            // request has no body, only the extra Content-Type header.
            webBrowser.Navigate(new Uri(dalviviaVM.Address), "", null, "Content-Type: application/x-www-form-urlencoded");
        }

        private void Continue_Click(object sender, RoutedEventArgs e)
        {
            dalviviaVM.DownloadProject();
            // DialogResult is set before Close so that Window_Closing sees true and does not
            // revert the changes.
            DialogResult = true;
            Close();
        }

        private void CancelB_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // DialogResult is still null when the window is closed by Cancel or the title bar, so
            // both of those paths revert.
            if (DialogResult == null || !(bool)DialogResult)
            {
                dalviviaVM.RevertAhuChanges();
            }
            if (webBrowser != null)
                webBrowser = null;

            // Loading tasks are terminated when the window is closed.
            dalviviaVM.TerminateTasks();
        }

        private void WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The browser reference is refreshed after every completed document, and WebBrowser
            // can raise this event more than once for a page that has frames.
            dalviviaVM.Browser = webBrowser;
            dalviviaVM.EnableContinueButton();
        }

        /// <summary>
        /// Maximizes the window when any connected screen is narrower or shorter than the window;
        /// every screen is checked, not only the one showing the window.
        /// </summary>
        private void SetWindowSize()
        {
            WindowInteropHelper windowHelper = new WindowInteropHelper(this);
            Screen myScreen = Screen.FromHandle(windowHelper.Handle);
            foreach (Screen screen in Screen.AllScreens)
            {
                if ((screen.Bounds.Width < this.window.Width) || (screen.Bounds.Height < this.window.Height))
                {
                    this.window.WindowState = WindowState.Maximized;
                }
            }
        }

    }
}
