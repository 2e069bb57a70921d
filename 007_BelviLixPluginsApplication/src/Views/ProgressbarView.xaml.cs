/*
 * Progress window that runs a job supplied by the caller once its content first renders, passing
 * itself so the job can report progress through UpdateStatus. The bar runs from 0 to the number of
 * steps, and with five steps UpdateStatus(2) shows "2/5".
 */
using System;
using System.Windows;

namespace BelviLix.Plugins.Application.Views
{
    /// <summary>
    /// Interaction logic for ProgressbarView.xaml
    /// </summary>
    public partial class ProgressbarView : Window
    {
        Func<ProgressbarView, bool> runProcess;
        int currentStep;
        int numberOfSteps;

        private delegate void ProgressBarDelegate();

        public ProgressbarView(string title, string operationDescription, int numberOfSteps, Func<ProgressbarView, bool> runProcess)
        {
            InitializeComponent();
            this.Title = title;
            OperationDesc.Content = operationDescription;

            this.runProcess = runProcess;
            ProgBar.Minimum = 0;
            currentStep = 0;
            ProgBar.Maximum = numberOfSteps;
            this.numberOfSteps = numberOfSteps;
            StatusText.Content = string.Format("{0}/{1}", currentStep, this.numberOfSteps);
       }

        public void UpdateStatus(int stepNumber)
        {
            currentStep = stepNumber;
            // A synchronous Invoke at Background priority lets pending higher-priority work such
            // as rendering run first, so the bar repaints even while the job keeps the UI thread
            // busy.
            this.Dispatcher.Invoke(new ProgressBarDelegate(DoEvents), System.Windows.Threading.DispatcherPriority.Background);
        }

        public void DoEvents()
        {
            ProgBar.Value = currentStep;
            StatusText.Content = string.Format("{0}/{1}", currentStep, numberOfSteps);
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // The job runs on the UI thread, and the bool it returns is not used here.
            runProcess(this);
        }
    }
}
