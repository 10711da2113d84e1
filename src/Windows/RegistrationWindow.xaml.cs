/*
 * Registers the user online and stores a license record. On load, a background worker downloads a
 * check page and enables Continue only if the reply matches an expected string. Continue sends the
 * trimmed name and email plus the current time to a web address, takes the last 32 characters of
 * the reply as a response code, and asks LicenseValidator.VerifyChecksum to judge the reply. If it
 * is accepted, a Base64 record built from the name, the code and MD5 hashes of the email and
 * machine properties is written under the application data folder, the main window's activate
 * button is hidden and the window closes.
 */
using Player.ServiceClasses;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Player.Windows
{
    public partial class RegistrationWindow : Window
    {
        public static App CurrentApp { get { return (App)Application.Current; } }
        public RegistrationWindow()
        {
            InitializeComponent();
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void ContinueButton_Click(object sender, RoutedEventArgs e)
        {
            // Clears any earlier error message and shows the loading indicator for this attempt.
            MessageText.Text = "";
            LoadingImage.Visibility = Visibility.Visible;

            string response = "";
            try
            {
                System.Net.WebClient oWebClient = new System.Net.WebClient();
                // Name, email and DateTime.Now.ToString() are joined into the request address; any
                // exception leaves response empty.
                response = oWebClient.DownloadString(Helpers.DecryptString("WJ3ozwwLeMGdHrWY8Sdb/Wm/mOZ6oGFzauNx+ohJ+jQ3aq5zgg9aY1kiZNw275x03hp9FFNiyhM=") + NameBox.Text.Trim() + Helpers.DecryptString("rddXuo/xuSMHbzrr9vkAiA==") + EmailBox.Text.Trim() + Helpers.DecryptString("rddXuo/xuSN/xQFxq+L8yr7/Sby1WzVIuDENB4y3KkU=") + DateTime.Now.ToString());
            }
            catch (Exception) { }

            // Only replies longer than 32 characters yield a code; e.g. a 40-character reply gives
            // characters 8 through 39, while a reply of 32 characters or fewer gives an empty
            // code.
            string responseCode = (32 < response.Length ? response.Substring(response.Length - 32, 32) : "");
            LicenseValidator objEncryptInterface = new LicenseValidator();
            int r = objEncryptInterface.VerifyChecksum(response);
            // An even result from VerifyChecksum counts as acceptance; an odd result shows the
            // invalid-code message and keeps the window open.
            if(r % 2 == 0)
            {
                string encodedName = Helpers.EncodeBase64(NameBox.Text.Trim(), System.Text.Encoding.Unicode);
                string emailHash = objEncryptInterface.ComputeMd5Hex(EmailBox.Text.Trim());
                // Hashes of the Documents folder path, the OS version string and the processor
                // count tie the record to this machine and user account.
                string documentsHash = objEncryptInterface.ComputeMd5Hex(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
                string osHash = objEncryptInterface.ComputeMd5Hex(System.Environment.OSVersion.VersionString);
                string processorHash = objEncryptInterface.ComputeMd5Hex(System.Environment.ProcessorCount.ToString());

                // The name is Base64-encoded on its own, then the name, code and concatenated
                // hashes (with the same separator after the name and after the code) are
                // Base64-encoded again as UTF-16.
                string licenseData = Helpers.EncodeBase64(encodedName + Helpers.DecryptString("J1KtX8Oo1Y4=") + responseCode + Helpers.DecryptString("J1KtX8Oo1Y4=") + emailHash + documentsHash + osHash + processorHash + LicenseValidator.GetPrimaryIdentifier(), System.Text.Encoding.Unicode);
                string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);

                // If the application data folder is missing, nothing is written, but the window
                // still closes.
                if (System.IO.Directory.Exists(path) == true)
                {
                    path += Helpers.DecryptString("I47lSoPMcQc2VampPh/HYA==");
                    if (System.IO.Directory.Exists(path) == false)
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }
                    path += Helpers.DecryptString("bYqQ15QIA96x5xtK/07r6Q==");
                    // Any existing file is deleted first so the new record fully replaces it.
                    if (System.IO.File.Exists(path) == true)
                    {
                        System.IO.File.Delete(path);
                    }
                    var writer = new System.IO.StreamWriter(path);
                    writer.Write(licenseData);
                    writer.Close();
                    MainWindow objMainWindow = (Application.Current.MainWindow as MainWindow);
                    objMainWindow.activateButton.Visibility = Visibility.Collapsed;
                    // Activation status goes back to -1, the same value App starts with.
                    CurrentApp.ActivationStatus = (-1);
                }
                Close();
            }
            else
            {
                MessageText.Text = Player.Properties.Resources.InvalidRegistrationCodeEntered;
            }
            // On the accepted path this runs just after Close; on the rejected path it hides the
            // indicator while the error message stays visible.
            LoadingImage.Visibility = Visibility.Hidden;
        }
        private void HelpButton_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(Helpers.DecryptString("R4adJMeDKaNITJ5Jy/QDmH6IpJwXKMovw8zYHPQFccZsCjJPLzpBqGeyh0yYR0f5"));
        }
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            NameBox.Focus();
            CheckInternetConnection();
        }
        private void CheckInternetConnection()
        {
            LoadingImage.Visibility = Visibility.Visible;
            StatusText.Text = Player.Properties.Resources.TextCheckingInternetConnection;
            StatusText.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
            // The check runs on a BackgroundWorker so the window stays responsive;
            // RunWorkerCompleted is raised on the UI thread, which lets the completion handler
            // update controls directly.
            System.ComponentModel.BackgroundWorker backgroundWorker = new System.ComponentModel.BackgroundWorker();
            backgroundWorker.DoWork += OnConnectionCheckDoWork;
            backgroundWorker.RunWorkerCompleted += OnConnectionCheckCompleted;
            backgroundWorker.RunWorkerAsync();
        }
        private void OnConnectionCheckCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            LoadingImage.Visibility = Visibility.Hidden;
            string r = e.Result as string;
            // Continue is enabled only on an exact match; a failed download leaves Result unset,
            // which shows the not-detected state.
            if (Helpers.DecryptString("rx+Z3R60U2w=") == r)
            {
                StatusText.Text = Player.Properties.Resources.TextCheckingInternetConnection_Detected;
                StatusText.Foreground = new SolidColorBrush(System.Windows.Media.Colors.DarkGreen);
                ContinueButton.IsEnabled = true;
            }
            else
            {
                StatusText.Text = Player.Properties.Resources.TextCheckingInternetConnection_NotDetected;
                StatusText.Foreground = new SolidColorBrush(System.Windows.Media.Colors.DarkRed);
                ContinueButton.IsEnabled = false;
            }
        }
        private void OnConnectionCheckDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                System.Net.WebClient webClient = new System.Net.WebClient();
                // Any exception is swallowed, leaving e.Result unset for the completion handler.
                e.Result = webClient.DownloadString(Helpers.DecryptString("WJ3ozwwLeMGdHrWY8Sdb/Wm/mOZ6oGFzO8brxD40CqU8hhzeA/4IhR9XeDLuP3EU"));
            }
            catch (Exception) { }
        }
        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
            if (e.Key == Key.Return)
            {
                // Enter runs the same path as the Continue button with null event args, regardless
                // of whether Continue is enabled.
                ContinueButton_Click(sender, null);
            }
        }
    }
}
