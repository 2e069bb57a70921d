/*
 * Dialog that asks for a room height: OK stores the parsed number in RoomHeightLevel and closes
 * with true, and Cancel closes with false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace BelviLix.Plugins.Application.Views
{
    /// <summary>
    /// Interaction logic for RoomHeightView.xaml
    /// </summary>
    public partial class RoomHeightView : Window
    {
        public double RoomHeightLevel { get; set; }
        public RoomHeightView()
        {
            InitializeComponent();
            Icon = Converters.BitmapToImageSource.Convert(Properties.Resources.belvilixLogo);
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            double height;
            // Text that fails to parse leaves the dialog open and RoomHeightLevel unchanged.
            if (!double.TryParse(HeightLevel.Text, out height))
                return;
            RoomHeightLevel = height;
            DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void HeightLevel_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var regex = new Regex("[^0-9]+");
            // Only digits can be typed, and a rejected keystroke resets the box to "0". A decimal
            // point therefore can't be entered, so heights are whole numbers, with "25" giving 25.
            e.Handled = regex.IsMatch(e.Text);
            if (e.Handled)
                ((TextBox)sender).Text = "0";
        }

        private void HeightLevel_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (((TextBox)sender).Text == string.Empty)
                ((TextBox)sender).Text = "0";
        }
    }
}
