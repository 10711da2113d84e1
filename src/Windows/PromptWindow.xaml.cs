/*
 * Prompts the user to activate the product. The activate button runs the main window's activation
 * handler and then closes this prompt only if a licensee is now present; the other buttons open a
 * website or close the prompt.
 */
using System.Windows.Controls;
using System.Windows;
using System.Diagnostics;
using Player.ServiceClasses;

namespace Player.Windows
{
    public partial class PromptWindow
    {
        public static App CurrentApp { get { return (App)Application.Current; } }
        public PromptWindow()
        {
            InitializeComponent();
        }
        private void ActivateButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            MainWindow objMainWindow = (Application.Current.MainWindow as MainWindow);
            // Both arguments are null, so the called handler gets no sender or event data.
            objMainWindow.menuButtonActivateExam_MouseLeftButtonUp(null, null);

            LicenseValidator objEncryptInterface = new LicenseValidator();
            // An empty Licensee keeps the prompt open so the user can try activating again.
            if("" != objEncryptInterface.Licensee)
            {
                Close();
            }
        }
        private void WebsiteButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Process.Start(Helpers.DecryptString("B+tIIS6/hgtD8biNq6v0g9bEW1Yb3RqHL8cWbXk3e7Ipq+PeiZdwIw=="));
        }
        private void CloseButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }
    }
}
