/*
 * Login dialog bound to a login view model; it puts the cursor in the user name box and always
 * closes with a true result.
 */
using System.Windows;
using System.Windows.Input;

namespace BelviLix.Plugins.Application.Views
{
    /// <summary>
    /// Interaction logic for LoginView.xaml
    /// </summary>
    public partial class LoginView : Window
    {
        public LoginView(ViewModels.LoginViewModel viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
            
            FocusManager.SetFocusedElement(this, TxtBxUserName);
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as ViewModels.LoginViewModel;
            if (viewModel != null)
            {
                // The password is copied by hand because PasswordBox.Password cannot be
                // data-bound.
                viewModel.Password = PasswrdBx.Password;
            }
            DialogResult = true;
            Close();
        }
    }
}
