/*
 * Code-behind for a single-device insert dialog. Each text box's TextChanged handler recomputes a
 * validity flag, and ButtonOkHandler enables OK from a platform-specific pair: air flow and user
 * code on AutoCAD, air flow and offset on Revit. Pressing Enter in any box acts like OK, but only
 * while OK is enabled. On OK, the air flow and offset are normalised to rounded, culture-invariant
 * text, and the dialog closes with a true result.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelviLix.Plugins.Application.ViewModels;

namespace BelviLix.Plugins.Application.Ventilation
{
    public partial class InsertView
    {
        public InsertView(InsertViewModel viewModel)
        {
            DataContext = viewModel;
            InsertViewModel = viewModel;

            InitializeComponent();
            InitializeVisibilityAndSize();
            Title = viewModel.DialogTitle;
        }

        /// <summary>
        /// Typed reference to the same object as DataContext, so the handlers don't need to cast.
        /// </summary>
        private InsertViewModel InsertViewModel { get; }

        /// <summary>
        /// The three flags start false and are only changed by the TextChanged handlers.
        /// </summary>
        private bool AirFlowOk { get; set; }

        private bool OffsetOk { get; set; }

        private bool UserCodeOk { get; set; }

        private void InitializeVisibilityAndSize()
        {
            if (InsertViewModel.AutoCadPlatform)
            {
                // These controls are hidden rather than collapsed, so they still occupy their
                // layout space.
                OffsetLabel.Visibility = Visibility.Hidden;
                OffsetTextBox.Visibility = Visibility.Hidden;
                OffsetUnitLabel.Visibility = Visibility.Hidden;
            }

            if (InsertViewModel.RevitPlatform)
            {
                UserCodeLabel.Visibility = Visibility.Hidden;
                UserCodeTextBox.Visibility = Visibility.Hidden;
            }

            // This 20-unit reduction is applied on every platform.
            Height -= 20.0;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            ExitDialogWithOk();
        }

        private void AirFlowTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The flag is reset first, so text that fails to parse leaves it false.
            // NumberStyles.Float accepts exponents, so "1e3" becomes 1000. The value must be
            // strictly positive, so "0" is rejected.
            AirFlowOk = false;
            if (decimal.TryParse(AirFlowTextBox.Text, NumberStyles.Float | NumberStyles.AllowThousands,
                    CultureInfo.CurrentCulture, out var result))
                if (result > 0)
                    AirFlowOk = true;

            ButtonOkHandler();
        }

        private void OffsetTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Unlike air flow, an offset of zero is accepted.
            OffsetOk = false;
            if (decimal.TryParse(OffsetTextBox.Text, NumberStyles.Float | NumberStyles.AllowThousands,
                    CultureInfo.CurrentCulture, out var result))
                if (result >= 0)
                    OffsetOk = true;

            ButtonOkHandler();
        }

        private void UserCodeTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var reg = new Regex("^[a-zA-Z0-9_]+$");

            // A code needs 1 to 10 ASCII letters, digits or underscores. "AB_12" passes, while
            // "AB-12" and an 11-character code fail.
            if (UserCodeTextBox.Text.Length > 0 && UserCodeTextBox.Text.Length <= 10 &&
                reg.IsMatch(UserCodeTextBox.Text))
                UserCodeOk = true;
            else UserCodeOk = false;

            ButtonOkHandler();
        }


        private void AirFlowTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBoxKeyDownHandler(e);
        }

        private void OffsetTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBoxKeyDownHandler(e);
        }

        private void UserCodeTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBoxKeyDownHandler(e);
        }

        private void ButtonOkHandler()
        {
            // When neither platform flag is set, the button state is left untouched. If both are
            // set, the Revit check runs last and decides.
            if (InsertViewModel.AutoCadPlatform)
            {
                if (AirFlowOk && UserCodeOk)
                    OkButton.IsEnabled = true;
                else OkButton.IsEnabled = false;
            }

            if (InsertViewModel.RevitPlatform)
            {
                if (AirFlowOk && OffsetOk)
                    OkButton.IsEnabled = true;
                else OkButton.IsEnabled = false;
            }
        }

        private void TextBoxKeyDownHandler(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                if (OkButton.IsEnabled)
                    ExitDialogWithOk();
        }

        private void ExitDialogWithOk()
        {
            // Parsing uses the current culture, matching the TextChanged checks. Math.Round rounds
            // to even, so 12.34567 becomes 12.3457 and an offset of 2.25 becomes 2.2. The text is
            // written back with the invariant culture, and each assignment fires TextChanged
            // again.
            var Flowinput = decimal.Parse(AirFlowTextBox.Text, NumberStyles.Float | NumberStyles.AllowThousands);
            AirFlowTextBox.Text = Math.Round(Flowinput, 4).ToString(CultureInfo.InvariantCulture);
            var Offsetinput = decimal.Parse(OffsetTextBox.Text, NumberStyles.Float | NumberStyles.AllowThousands);
            OffsetTextBox.Text = Math.Round(Offsetinput, 1).ToString(CultureInfo.InvariantCulture);

            DialogResult = true;
            Close();
        }
    }
}
