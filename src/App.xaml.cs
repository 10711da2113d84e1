/*
 * Holds application-wide state for the player (launch mode, activation status, the loaded test,
 * its question lists and a refresh timer) as public fields that windows reach through
 * Application.Current. At startup the command-line arguments are joined into one string, and a
 * handler for unhandled dispatcher exceptions is registered. That handler copies the exception and
 * up to three inner exceptions into a SystemInfo report, passes it to Helpers.ReportAndShutdown
 * and then shuts the application down.
 */
using System;
using System.Windows;
using Player.DataClasses;
using Player.Properties;
using Player.ServiceClasses;
using System.Windows.Threading;
using System.Diagnostics;
using System.IO;
using System.Collections.ObjectModel;

namespace Player
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public enum LaunchMode
        {
            Standard,
            Extended
        }
        public LaunchMode StartMode = LaunchMode.Extended;
        /// <summary>
        /// Starts at -1; the registration window sets it back to -1 after writing license data.
        /// </summary>
        public int ActivationStatus = (-1);
        public Test LoadedTest = new Test();
        public TestManager TestManager = new TestManager();
        public string QuestionAnswersLetters = Helpers.DecryptString("FPm9nqa6XHjrn/NfFwzIxWZRXIDzBxI0+WQv558lMmM=");
        public DispatcherTimer RefreshTimer = new DispatcherTimer();
        public bool IsTestLoadedAndRunning = false;
        public string CommandLine = "";
        public ObservableCollection<Question> Questions = new ObservableCollection<Question>();
        public ObservableCollection<Question> MarkedQuestions = new ObservableCollection<Question>();
        private void App_Startup(object sender, StartupEventArgs e)
        {
            // Subscribed before the arguments are processed, so any later exception on the UI
            // dispatcher reaches the report handler.
            Current.DispatcherUnhandledException += App_DispatcherUnhandledException;
            if (0 < e.Args.Length)
            {
                foreach (var arg in e.Args)
                {
                    // Example: args "a" and "b c" build "a b c " and then trim to "a b c"; the
                    // original argument boundaries are not kept.
                    CommandLine = CommandLine + arg + " ";
                }
                CommandLine = CommandLine.Trim();
            }
        }
        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            SystemInfo objSystemInfo = new SystemInfo();
            // Message goes in Value and the stack trace in Name; each deeper inner exception
            // becomes the Parent of the node above it, so Parent links run from outermost to
            // innermost.
            objSystemInfo.RootNode = new KeyValueNode() { Value = e.Exception.Message, Name = e.Exception.StackTrace };
            if(e.Exception.InnerException != null)
            {
                KeyValueNode innerNode = new KeyValueNode() { Value = e.Exception.InnerException.Message, Name = e.Exception.InnerException.StackTrace };
                objSystemInfo.RootNode.Parent = innerNode;
                if (e.Exception.InnerException.InnerException != null)
                {
                    KeyValueNode secondInnerNode = new KeyValueNode() { Value = e.Exception.InnerException.InnerException.Message, Name = e.Exception.InnerException.InnerException.StackTrace };
                    innerNode.Parent = secondInnerNode;
                    // Only three inner levels are captured; any exception nested deeper is dropped
                    // from the report.
                    if (e.Exception.InnerException.InnerException.InnerException != null)
                    {
                        KeyValueNode deepestNode = new KeyValueNode() { Value = e.Exception.InnerException.InnerException.InnerException.Message, Name = e.Exception.InnerException.InnerException.InnerException.StackTrace };
                        secondInnerNode.Parent = deepestNode;
                    }
                }
            }

            Helpers.ReportAndShutdown(objSystemInfo);
            // Shutdown is requested here as well, after the report call returns.
            Application.Current.Shutdown();
        }
        public DateTime GetInstallDate()
        {
            // Falls back to the current time, so callers get today's date when the directory does
            // not exist.
            DateTime dt = DateTime.Now;

            string path = System.Environment.GetEnvironmentVariable(Helpers.DecryptString("5faC2IgIN4M=")) + Helpers.DecryptString("gr1xf40RxcCnJyOd53/8MA==");
            if (Directory.Exists(path) == true)
            {
                dt = Directory.GetCreationTime(path);
            }
            return (dt);
        }
    }
}
