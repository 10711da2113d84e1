/*
 * The main exam window. On load it may launch a previously downloaded update and exit; otherwise
 * it restores the saved window state, starts a background update check, checks the license, and
 * opens an exam file from the command line or a file dialog. After a test is loaded, questions are
 * navigated through _currentQuestion. Each move first copies the on-screen answer into that
 * question, then rebuilds the question view from it. Exam state (questions, loaded test, marked
 * list, one-second refresh timer) is shared through CurrentApp, and HideOverlays closes every
 * overlay before another one is shown.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Player.Controls;
using Player.DataClasses;
using Player.Properties;
using Player.ServiceClasses;
using Player.Windows;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Player {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window {
        /// <summary>
        /// The question whose content is on screen. It is null before the first load and right
        /// after ResetExam. captureCurrentQuestion writes the visible answer into it, so it must
        /// run before this field is replaced.
        /// </summary>
        private Question _currentQuestion;

        /// <summary>
        /// Hides every exam-phase button and panel until an exam is loaded, sets button captions
        /// from resources, and makes one decorative canvas part of each button visible.
        /// </summary>
        public MainWindow() {
            InitializeComponent();
            allQuestionsButton.Visibility = Visibility.Collapsed;
            retakeExamButton.Visibility = Visibility.Collapsed;
            endExamButton.Visibility = Visibility.Collapsed;
            activateButton.Visibility = Visibility.Collapsed;
            startPanel.Visibility = Visibility.Collapsed;
            examResultPanel.Visibility = Visibility.Collapsed;
            endExamButton.HoverRectangle.Visibility = Visibility.Visible;
            retakeExamButton.HoverRectangle.Visibility = Visibility.Visible;
            allQuestionsButton.CaptionText.Text = Properties.Resources.Button_AllQuestions;
            retakeExamButton.CaptionText.Text = Properties.Resources.Button_RetakeExam;
            endExamButton.CaptionText.Text = Properties.Resources.Button_EndExam;
            activateButton.CaptionText.Text = Properties.Resources.Button_ActivateIt;
            endExamButton.HeaderCanvas.Visibility = Visibility.Visible;
            allQuestionsButton.BodyCanvas.Visibility = Visibility.Visible;
            retakeExamButton.FooterCanvas.Visibility = Visibility.Visible;
            activateButton.SideCanvas.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Typed shortcut to the running App, through which exam data, the timer and launch
        /// settings are shared with the rest of the program.
        /// </summary>
        public static App CurrentApp {
            get { return (App)Application.Current; }
        }

        /// <summary>
        /// Startup sequence. A pending update can shut the program down before anything else runs,
        /// licensing is checked before the exam opens, and opening the exam comes last.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // Load app properties
            CurrentApp.RefreshTimer.Interval = new TimeSpan(0, 0, 1);
            // The tick handler is attached only here. ResetExam just starts the timer, so the
            // interval and handler must already be in place.
            CurrentApp.RefreshTimer.Tick += RefreshTimer_Tick;
            HideOverlays();
            loadingPanel.LabelText.Text = Properties.Resources.Text_LoadingExam;

            showLoading();

            // Stays empty unless the registry read below succeeds.
            string playerPath = "";

            // A downloaded update is applied only when this registry value exists and names a file
            // that exists. updatingThread_DoWork writes that value.
            if (Helpers.TryReadRegistryValue<string>(RegistryHive.CurrentUser,
                Helpers.DecryptString("Y7GmFcRqcz+W9Vh3en7h9uFro+Khfmwph9r1zEYZei9YVJXya9HNmM4qkwMx7GSu"),
                Helpers.DecryptString("4TTAK8TnJK0="),
                RegistryValueKind.String, out playerPath) && File.Exists(playerPath))
            {
                // Only the file name, not the full path, is passed on to the updater.
                string updateFileName = Path.GetFileName(playerPath);
                // The update path is taken only when the updater executable is present next to
                // this program.
                if (File.Exists(Helpers.ExecutableDirectory + Helpers.DecryptString("36cIhAO/H7/hT1RcZ1PNuQ==")))
                {
                    string updaterFolder = Environment.GetEnvironmentVariable(Helpers.DecryptString("5faC2IgIN4M=")) + Helpers.DecryptString("I47lSoPMcQflCeGppBeXft/TzcxuMzUC");
                    try
                    {
                        // Existing copies in the target folder are deleted first because File.Copy
                        // fails when the destination already exists.
                        if (File.Exists(updaterFolder + Helpers.DecryptString("xIHECpR3FJJ0htVSV2RVQg==")))
                        {
                            File.Delete(updaterFolder + Helpers.DecryptString("xIHECpR3FJJ0htVSV2RVQg=="));
                        }
                        if (File.Exists(updaterFolder + Helpers.DecryptString("Aq74lbZQ98cCRtiJ0U8nR1EBX0u1fYE2FP8vC9Km5SI=")))
                        {
                            File.Delete(updaterFolder + Helpers.DecryptString("Aq74lbZQ98cCRtiJ0U8nR1EBX0u1fYE2FP8vC9Km5SI="));
                        }
                        // Copies the updater and its companion file out of the executable
                        // directory. It then runs the copy with the executable directory, the
                        // registry key path and the update file name as arguments.
                        File.Copy(Helpers.ExecutableDirectory + Helpers.DecryptString("36cIhAO/H7/hT1RcZ1PNuQ=="), updaterFolder + Helpers.DecryptString("xIHECpR3FJJ0htVSV2RVQg=="));
                        File.Copy(Helpers.ExecutableDirectory + Helpers.DecryptString("AiDfK7JlJGMT5xh57BeuyQ2mWx7thC06qIxfNNxfmKo="), updaterFolder + Helpers.DecryptString("Aq74lbZQ98cCRtiJ0U8nR1EBX0u1fYE2FP8vC9Km5SI="));
                        System.Diagnostics.Process.Start(updaterFolder + Helpers.DecryptString("xIHECpR3FJJ0htVSV2RVQg=="),
                            "\"" + Helpers.ExecutableDirectory + "\" \"" +
                            Helpers.DecryptString("Y7GmFcRqcz+W9Vh3en7h9uFro+Khfmwph9r1zEYZei9YVJXya9HNmM4qkwMx7GSu") + "\"" +
                            Helpers.DecryptString("VF2cXRQK5y0wmrgsOXsq8g==") + updateFileName +
                            Helpers.DecryptString("pnbwiKQ6PeThT1RcZ1PNuQ=="));
                        // Exits right after the updater starts. Any exception in deleting, copying
                        // or starting falls through to a normal start.
                        Application.Current.Shutdown();
                        return;
                    }
                    catch (Exception)
                    { // No success, go on with the start
                    }
                }
            }

            // The window state is stored as an integer by Window_Closing and cast back to the
            // WindowState enum here. If the value is missing, the XAML default stays.
            int _windowState = 0;

            if (Helpers.TryReadRegistryValue<int>(RegistryHive.CurrentUser,
             Helpers.DecryptString("Y7GmFcRqcz+W9Vh3en7h9uFro+Khfmwph9r1zEYZei9YVJXya9HNmM4qkwMx7GSu"),
             Helpers.DecryptString("t3jCEck3R6k="),
             RegistryValueKind.DWord, out _windowState))
            {
                this.WindowState = (WindowState) _windowState;
            }

            // The update check runs on a worker thread. Its result is handled in
            // RunWorkerCompleted, so startup does not wait on the network.
            BackgroundWorker autoUpdateCheckThread = new BackgroundWorker();
            autoUpdateCheckThread.DoWork += autoUpdateCheckThread_DoWork;
            autoUpdateCheckThread.RunWorkerCompleted += autoUpdateCheckThread_RunWorkerCompleted;
            autoUpdateCheckThread.RunWorkerAsync();
            
            // An empty Licensee string is treated as no license.
            LicenseValidator lkm = new LicenseValidator();
            if ("" == lkm.Licensee)
            {
                // The prompt appears whenever the install date is not later than now. ts.Days is
                // negative only for an install date in the future.
                TimeSpan ts = DateTime.Now - CurrentApp.GetInstallDate();
                if (0 <= ts.Days)
                {
                    new PromptWindow {
                        Owner = this
                    }.ShowDialog();
                    // A fresh validator re-reads the license after the prompt, which may have
                    // registered one.
                    lkm = new LicenseValidator();
                    if ("" == lkm.Licensee)
                    {
                        // When still unlicensed, the end and retake buttons lose their hover
                        // rectangles, the activate button is shown, and ActivationStatus is set to
                        // 5.
                        endExamButton.HoverRectangle.Visibility = Visibility.Collapsed;
                        retakeExamButton.HoverRectangle.Visibility = Visibility.Collapsed;
                        activateButton.Visibility = Visibility.Visible;
                        activateButton.HoverRectangle.Visibility = Visibility.Visible;
                        CurrentApp.ActivationStatus = 5;
                    }
                    else
                        activateButton.Visibility = Visibility.Collapsed;
                }
            }
            else
                activateButton.Visibility = Visibility.Collapsed;

            // Uses the command-line path when it names an existing file. Otherwise the user picks
            // one, and cancelling the dialog closes the window.
            if (File.Exists(CurrentApp.CommandLine))
            {
                CurrentApp.TestManager.OpenExam(CurrentApp.CommandLine);
            }
            else
            {
                 OpenFileDialog ofd = new OpenFileDialog();
                 ofd.DefaultExt = Helpers.DecryptString("G95kTyuAi2c=");
                 ofd.Filter = Helpers.DecryptString("h1vQ0mGo53y5mNpgftLv5Q==") + ")" + Helpers.DecryptString("CwDcQrZZlh4=");
                 if (ofd.ShowDialog().GetValueOrDefault())
                 {
                     // The chosen path is stored back into CommandLine, so later readers of
                     // CommandLine see the file actually opened.
                     CurrentApp.CommandLine = ofd.FileName;
                     CurrentApp.TestManager.OpenExam(CurrentApp.CommandLine);
                 }
                 else
                     Close();
            }
        }

        /// <summary>
        /// Adds window command bindings: Ctrl+A toggles the explanation overlay and Ctrl+C toggles
        /// the case study overlay. Both handlers check themselves whether a test is running. Any
        /// failure while binding is ignored.
        /// </summary>
        private void HookKeyboardInterceptor() { 
            try 
            {
                RoutedCommand explanationCommand = new RoutedCommand();
                explanationCommand.InputGestures.Add(new KeyGesture(Key.A, ModifierKeys.Control));
                this.CommandBindings.Add(new CommandBinding(explanationCommand, OnExplanationCommand));

                RoutedCommand caseStudyCommand = new RoutedCommand();
                caseStudyCommand.InputGestures.Add(new KeyGesture(Key.C, ModifierKeys.Control));
                this.CommandBindings.Add(new CommandBinding(caseStudyCommand, OnCaseStudyCommand));
            }
            catch (Exception) { // No success
            }
        }
        
        /// <summary>
        /// Entry point once a test is in CurrentApp.LoadedTest. It hides the loading panel, binds
        /// the shortcuts and sets the title. It then shows the description when a short description
        /// exists, or goes straight to the exam list.
        /// </summary>
        public void LoadExam() {
            hideLoading();
            HookKeyboardInterceptor();
            // The title is number, separator and name. If the number is blank after trimming, for
            // example "  ", the title is the name alone.
            Title = ("" != CurrentApp.LoadedTest.number.Trim() ? CurrentApp.LoadedTest.number + Helpers.DecryptString("bJfqit/F66Q=") : "") + CurrentApp.LoadedTest.name;
            if ("" != CurrentApp.LoadedTest.shortDescription) {
                showDescription();
            }
            else {
                showExamList();
            }
        }

        /// <summary>
        /// Practice tests load the description as stored, with a null format. Other test types
        /// convert it from HTML to XAML and then swap image markers for real images.
        /// </summary>
        private void showDescription() {
            descriptionBorder.Visibility = Visibility.Visible;
            if (CurrentApp.LoadedTest.testType == TestType.Practice) {
                Helpers.LoadRichContent(introText, CurrentApp.LoadedTest.description, null);
            } else {
                Helpers.LoadRichContent(introText, Helpers.ConvertHtmlToXaml(CurrentApp.LoadedTest.description), DataFormats.Xaml);
                insertRichTextBoxImages(introText);
            }
        }

        private void hideDescription() {
            descriptionBorder.Visibility = Visibility.Collapsed;
        }

        private void hideExamList() {
            sectionPanel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Binds the exams to the combo box with the first one preselected, and binds the sections
        /// to the list.
        /// </summary>
        private void showExamList() {
            sectionPanel.Visibility = Visibility.Visible;
            sectionPanel.ExamComboBox.ItemsSource = CurrentApp.LoadedTest.exams;
            sectionPanel.ExamComboBox.SelectedIndex = 0;
            sectionPanel.SectionListBox.ItemsSource = CurrentApp.LoadedTest.sections;
        }

        /// <summary>
        /// Runs on the worker thread. The request URL is a base address followed by the assembly
        /// version, the license key and the hardware fingerprint, joined by a separator. The
        /// server's reply text becomes e.Result. Any exception leaves Result unset.
        /// </summary>
        private void autoUpdateCheckThread_DoWork(object sender, DoWorkEventArgs e) {
            try
            {
                LicenseValidator licMan = new LicenseValidator();
                WebClient wc = new WebClient();
                String AssemblyVersion = AssemblyName.GetAssemblyName(Assembly.GetExecutingAssembly().Location).Version.ToString();
                string _autoUpdateURL = Helpers.DecryptString("WJ3ozwwLeMGdHrWY8Sdb/Wm/mOZ6oGFzO8brxD40CqXgGpVqeHIetf/c6mQhF2mGGGjk6qho7PvqfEnF2f5AzInkwlyhRibCj3XfsBGsZMA=");
                _autoUpdateURL += AssemblyVersion + Helpers.DecryptString("rdiFbn/noWQEvgcp9exTgK==") + licMan.LicenseKey + Helpers.DecryptString("rdiFbn/noWQEvgcp9exTgK==") + LicenseValidator.GetHardwareFingerprint();
                e.Result = wc.DownloadString(_autoUpdateURL);
            }
            catch (Exception) { // No success, default nothing to do          
            }
        }

        /// <summary>
        /// Runs back on the UI thread. It parses the reply as JSON into UpdateInfo and hands it to
        /// a second worker for the download. A missing or unparsable reply throws, and the
        /// exception is swallowed, so nothing further happens.
        /// </summary>
        private void autoUpdateCheckThread_RunWorkerCompleted(object senderAutoUpdate, RunWorkerCompletedEventArgs eAutoUpdate) {
            try
            {
                UpdateInfo autoUpdateData = JsonConvert.DeserializeObject<UpdateInfo>(eAutoUpdate.Result as String);
                BackgroundWorker updatingThread = new BackgroundWorker();
                updatingThread.DoWork += updatingThread_DoWork;
                updatingThread.RunWorkerAsync(autoUpdateData);
            }
            catch (Exception)
            { // No success, default nothing to do          
            }
        }

        /// <summary>
        /// Runs on the worker thread and acts only when an update is available. It downloads to a
        /// temporary file and gives it the version-named final name only after a two-byte header
        /// check. It then records the final path in the registry, where Window_Loaded picks it up
        /// on the next start.
        /// </summary>
        private void updatingThread_DoWork(object senderAutoUpdateDownload, DoWorkEventArgs eAutoUpdateDownload) {
            UpdateInfo _autoUpdateData = eAutoUpdateDownload.Argument as UpdateInfo;
            if (_autoUpdateData != null && _autoUpdateData.IsUpdateAvailable())
            {
                string folderDownload = Environment.GetEnvironmentVariable(Helpers.DecryptString("5faC2IgIN4M=")) + Helpers.DecryptString("I47lSoPMcQflCeGppBeXfjCauCw5eyry");
                string fileNameTemp = Environment.GetEnvironmentVariable(Helpers.DecryptString("5faC2IgIN4M=")) + Helpers.DecryptString("I47lSoPMcQflCeGppBeXfulDmYAWmDOtY+AZRQa2lzQ=");
                string fileNameDownload = Environment.GetEnvironmentVariable(Helpers.DecryptString("5faC2IgIN4M=")) + Helpers.DecryptString("I47lSoPMcQflCeGppBeXfulDmYAWmDOtMJq4LDl7KvI=") + _autoUpdateData.version + Helpers.DecryptString("CLCCZBHEQ7s=");

                // If this version's file already exists, the download is skipped, but the path is
                // still recorded in the registry below.
                if (!File.Exists(fileNameDownload))
                {
                    try
                    {
                        if (!Directory.Exists(folderDownload))
                        {
                            Directory.CreateDirectory(folderDownload);
                        }
                        // Removes any leftover temporary file from an earlier attempt. A download
                        // that failed the header check stays behind and is cleared here.
                        File.Delete(fileNameTemp);
                        WebClient wc = new WebClient();
                        wc.DownloadFile(Helpers.DecryptString("R4adJMeDKaMih6BmEzncrYmG2nczeFfVfzTYwg9SW1Zbl/3ypnmugw==") + _autoUpdateData.version + Helpers.DecryptString("01OcfebWTUY="), fileNameTemp);
                        byte[] buffer = new byte[2];
                        FileStream fs = File.OpenRead(fileNameTemp);
                        // Reads the first two bytes. A file shorter than two bytes leaves zeros in
                        // the buffer and fails the check.
                        fs.Read(buffer, 0, 2);
                        fs.Close();
                        fs.Dispose();
                        // The file is renamed only when the first byte is 80 and the second is 75.
                        // Otherwise it keeps the temporary name and is never recorded.
                        if (80 == buffer[0] && 75 == buffer[1])
                        {
                            File.Move(fileNameTemp, fileNameDownload);
                        }
                    }
                    catch (Exception)
                    { // No success, default nothing to do          
                    }
                }
                if (File.Exists(fileNameDownload))
                {
                    // Opens the key for writing and creates it when OpenSubKey returns null
                    // because the key is missing.
                    RegistryKey rkApp = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Helpers.DecryptString("Y7GmFcRqcz+W9Vh3en7h9uFro+Khfmwph9r1zEYZei9YVJXya9HNmM4qkwMx7GSu"), true);
                    if (rkApp == null)
                    {
                        rkApp = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Helpers.DecryptString("Y7GmFcRqcz+W9Vh3en7h9uFro+Khfmwph9r1zEYZei9YVJXya9HNmM4qkwMx7GSu"), RegistryKeyPermissionCheck.ReadWriteSubTree);
                    }
                    rkApp.SetValue(Helpers.DecryptString("4TTAK8TnJK0="), fileNameDownload);
                    rkApp.Close();
                }
            }
        }

        /// <summary>
        /// Starts or restarts a run. _currentQuestion is nulled first so loadQuestion's capture
        /// step writes nothing from the old screen into a question. Every question's answer,
        /// number, result and mark are then cleared before question 0 is shown.
        /// </summary>
        public void ResetExam() {
            hideExamList();
            _currentQuestion = null;
            loadingPanel.Visibility = Visibility.Collapsed;
            allQuestionsButton.Visibility = Visibility.Visible;
            endExamButton.Visibility = Visibility.Visible;
            startPanel.Visibility = Visibility.Visible;
            retakeExamButton.Visibility = Visibility.Collapsed;
            examResultPanel.Visibility = Visibility.Collapsed;
            questionListBorder.Visibility = Visibility.Collapsed;
            foreach (var question in CurrentApp.Questions) {
                question.userAnswer = "";
                question.number = "";
                question.result = "";
                question.isMarked = false;
            }
            loadQuestion(0);
            // The countdown starts only for a positive limit. For example, 90 minutes gives 5400
            // seconds. A limit of zero or less leaves the exam untimed.
            if (0 < CurrentApp.LoadedTest.timeLimitMinutes) {
                examTimer.RemainingSeconds = CurrentApp.LoadedTest.timeLimitMinutes * 60;
                CurrentApp.RefreshTimer.Start();
            }
        }

        /// <summary>
        /// Called every second while the timer runs. At zero or below, overlays close and EndExam
        /// runs, which stops the timer.
        /// </summary>
        void RefreshTimer_Tick(object sender, EventArgs e) {
            examTimer.Tick();
            if (0 >= examTimer.RemainingSeconds) {
                HideOverlays();
                EndExam();
            }
        }

        /// <summary>
        /// Copies the visible answer into _currentQuestion. SingleChoice questions use checkboxes
        /// and join the letters of every checked box in panel order, so A and C checked stores
        /// "AC". MultipleChoice questions use radio buttons and keep the letter of the last checked
        /// one. FreeText copies the text box.
        /// </summary>
        private void captureCurrentQuestion() {
            if (_currentQuestion == null) {
                return;
            }
            if (_currentQuestion.type == QuestionType.SingleChoice ||
                _currentQuestion.type == QuestionType.MultipleChoice) {
                // Cleared first so that with nothing selected the stored answer becomes empty
                // rather than keeping an old value.
                _currentQuestion.userAnswer = "";
                if (_currentQuestion.type == QuestionType.SingleChoice) {
                    foreach (AnswerToggleControl answerCtrl in answerPanel.Children) {
                        if (answerCtrl.AnswerCheckBox.IsChecked.Value) {
                            _currentQuestion.userAnswer += answerCtrl.LetterText.Text;
                        }
                    }
                }
                if (_currentQuestion.type == QuestionType.MultipleChoice) {
                    foreach (AnswerToggleControl answerCtrl in answerPanel.Children) {
                        if (answerCtrl.AnswerRadioButton.IsChecked.Value) {
                            _currentQuestion.userAnswer = answerCtrl.LetterText.Text;
                        }
                    }
                }

            }
            if (_currentQuestion.type == QuestionType.FreeText)
                _currentQuestion.userAnswer = textAnswer.Text;
        }

        /// <summary>
        /// Saves the current answer and moves forward, wrapping around. With 10 questions and the
        /// current one at index 9, idx becomes 10, which is not below Count, so index 0 is shown.
        /// With no current question, it starts at the first one.
        /// </summary>
        private void restoreNextQuestion() {
            if (_currentQuestion != null) {
                captureCurrentQuestion();
                int idx = CurrentApp.Questions.IndexOf(_currentQuestion) + 1;
                if (idx < CurrentApp.Questions.Count) {
                    _currentQuestion = CurrentApp.Questions[idx];
                }
                else {
                    _currentQuestion = CurrentApp.Questions[0];
                }
            }
            else {
                _currentQuestion = CurrentApp.Questions[0];
            }
            loadCurrentQuestion();
        }

        /// <summary>
        /// Saves the current answer and moves back, wrapping around. At index 0, idx becomes -1, so
        /// the last question (Count - 1) is shown.
        /// </summary>
        private void restorePreviousQuestion() {
            if (_currentQuestion != null) {
                captureCurrentQuestion();
                int idx = CurrentApp.Questions.IndexOf(_currentQuestion) - 1;
                if (0 <= idx) {
                    _currentQuestion = CurrentApp.Questions[idx];
                }
                else {
                    _currentQuestion = CurrentApp.Questions[CurrentApp.Questions.Count - 1];
                }
            }
            else {
                _currentQuestion = CurrentApp.Questions[0];
            }
            loadCurrentQuestion();
        }

        /// <summary>
        /// Marks the test as running (the shortcut commands require this), clears right/wrong
        /// feedback and saves the current answer. An out-of-range index keeps _currentQuestion
        /// unchanged, so the same question is simply redrawn.
        /// </summary>
        private void loadQuestion(int index) {
            CurrentApp.IsTestLoadedAndRunning = true;
            HideAnswerFeedback();
            captureCurrentQuestion();
            if (0 <= index && index < CurrentApp.Questions.Count) {
                _currentQuestion = CurrentApp.Questions[index];
            }
            loadCurrentQuestion();
        }

        /// <summary>
        /// Rebuilds the whole question view from _currentQuestion, which must not be null. It fills
        /// the question text, the counter and selector, the answer controls, the free-text box, the
        /// mark box, the explanation (Extended mode only), the exhibit thumbnails and the case
        /// study tabs.
        /// </summary>
        private void loadCurrentQuestion() {
            HideOverlays();
            if (CurrentApp.LoadedTest.testType == TestType.Practice) {
                Helpers.LoadRichContent(questionText, _currentQuestion.question, null);
            }
            else {
                Helpers.LoadRichContent(questionText, Helpers.ConvertHtmlToXaml(_currentQuestion.question), DataFormats.Xaml);
                insertRichTextBoxImages(questionText);
            }
            // Shows the 1-based position. The third of 20 questions reads as Part1 + "3" + Part2 +
            // "20".
            questionCounter.Text = Properties.Resources.Label_QuestionFromTo_Part1 +
                ( CurrentApp.Questions.IndexOf(_currentQuestion) + 1).ToString() +
                Properties.Resources.Label_QuestionFromTo_Part2 + CurrentApp.Questions.Count.ToString();

            // The handler is detached while SelectedIndex is set in code, so the change does not
            // call back into loadQuestion.
            questionSelector.SelectionChanged -= QuestionSelector_SelectionChanged;
            questionSelector.SelectedIndex = CurrentApp.Questions.IndexOf(_currentQuestion);
            questionSelector.SelectionChanged += QuestionSelector_SelectionChanged;

            // Old answer controls are discarded here, so any answer they held must already have
            // been saved by captureCurrentQuestion.
            answerPanel.Children.Clear();
            AnswerToggleControl answerControl;
            if (_currentQuestion.type == QuestionType.SingleChoice ||
                _currentQuestion.type == QuestionType.MultipleChoice) {
                foreach (Answer ans in _currentQuestion.answers) {
                    answerControl = new AnswerToggleControl();
                    answerControl.Tag = ans;
                    answerControl.clear();
                    if (CurrentApp.LoadedTest.testType == TestType.Practice) {
                        Helpers.LoadRichContent(answerControl.AnswerBox, ans.answer, null);
                    }
                    else {
                        Helpers.LoadRichContent(answerControl.AnswerBox, Helpers.ConvertHtmlToXaml(ans.answer), DataFormats.Xaml);
                        insertRichTextBoxImages(answerControl.AnswerBox);
                    }
                    // Before Add, Children.Count equals this answer's zero-based position. The
                    // first answer gets QuestionAnswersLetters[0], the second gets [1], and so on.
                    answerControl.LetterText.Text = CurrentApp.QuestionAnswersLetters[answerPanel.Children.Count].ToString();
                    answerControl.SubmitButton.Tag = _currentQuestion;
                    if (_currentQuestion.type == QuestionType.SingleChoice) {
                        // A letter counts as chosen when it appears anywhere in the stored
                        // userAnswer, so "AC" checks both A and C.
                        if (-1 < _currentQuestion.userAnswer.IndexOf(answerControl.LetterText.Text)) {
                            answerControl.AnswerCheckBox.IsChecked = true;
                        } else {
                            answerControl.AnswerCheckBox.IsChecked = false;
                        }
                        answerControl.AnswerRadioButton.Visibility = Visibility.Collapsed;
                        answerControl.AnswerCheckBox.Visibility = Visibility.Visible;
                    }
                    else {
                        if (-1 < _currentQuestion.userAnswer.IndexOf(answerControl.LetterText.Text)) {
                            answerControl.AnswerRadioButton.IsChecked = true;
                        }
                        answerControl.AnswerCheckBox.Visibility = Visibility.Collapsed;
                        answerControl.AnswerRadioButton.Visibility = Visibility.Visible;
                    }
                    answerPanel.Children.Add(answerControl);
                }
            }
            textAnswerGrid.Visibility = Visibility.Collapsed;
            // Cleared on every load so free text from another question never shows. The box is
            // filled only for FreeText questions.
            textAnswer.Text = "";
            if (_currentQuestion.type == QuestionType.FreeText) {
                textAnswerGrid.Visibility = Visibility.Visible;
                textAnswer.Text = _currentQuestion.userAnswer;
            }
            // Both mark handlers are detached while the stored flag is applied. Otherwise setting
            // IsChecked would add to or remove from MarkedQuestions again.
            markCheckBox.Checked -= checkMarkedQuestion_Checked;
            markCheckBox.Unchecked -= checkMarkedQuestion_Unchecked;
            if (_currentQuestion.isMarked) {
                markCheckBox.IsChecked = true;
            }
            else {
                markCheckBox.IsChecked = false;
            }
            markCheckBox.Checked += checkMarkedQuestion_Checked;
            markCheckBox.Unchecked += checkMarkedQuestion_Unchecked;

            // Right answers and the explanation are prepared only in Extended launch mode. In
            // other modes the explanation button is hidden.
            if (CurrentApp.StartMode == App.LaunchMode.Extended) {
                if (_currentQuestion.type == QuestionType.SingleChoice &&
                    1 < _currentQuestion.rightAnswers.Length) {
                    // rightAnswers is treated as a string of letters. "AB" becomes "A and B". For
                    // "ABCD", the loop builds "A, B, C, ", the trailing ", " is cut off, and " and
                    // D" is appended, giving "A, B, C and D".
                    if (2 == _currentQuestion.rightAnswers.Length) {
                        explanationPanel.TitleText.Text = _currentQuestion.rightAnswers[0] + " and " +
                            _currentQuestion.rightAnswers[1];
                    }
                    if (2 < _currentQuestion.rightAnswers.Length) {
                        explanationPanel.TitleText.Text = "";
                        for (int i = 0; i < _currentQuestion.rightAnswers.Length - 1; i++) {
                            explanationPanel.TitleText.Text += _currentQuestion.rightAnswers[i] + ", ";
                        }
                        explanationPanel.TitleText.Text = explanationPanel.TitleText.Text.Substring( 0, explanationPanel.TitleText.Text.Length - 2) + " and " +
                            _currentQuestion.rightAnswers[_currentQuestion.rightAnswers.Length - 1];
                    }
                }
                else {
                    // A single right letter, or any non-SingleChoice question, shows rightAnswers
                    // exactly as stored.
                    explanationPanel.TitleText.Text = _currentQuestion.rightAnswers;
                }
                explanationButton.Visibility = Visibility.Visible;
                if (CurrentApp.LoadedTest.testType == TestType.Practice) {
                    // For practice tests, an empty explanation shows the no-answer resource text
                    // as plain text instead of an empty editor.
                    if ("" != _currentQuestion.explanation)
                        Helpers.LoadRichContent(explanationPanel.NoteEditor, _currentQuestion.explanation, null);
                    else
                        Helpers.LoadRichContent(explanationPanel.NoteEditor, Properties.Resources.Text_NoAnswer, DataFormats.Text);
                }
                else {
                    Helpers.LoadRichContent(explanationPanel.NoteEditor, Helpers.ConvertHtmlToXaml(_currentQuestion.explanation), DataFormats.Xaml);
                    insertRichTextBoxImages(explanationPanel.NoteEditor);
                }
            }
            else {
                explanationButton.Visibility = Visibility.Collapsed;
            }
            imageButtonsPanel.Children.Clear();

            // Adds one 44-unit-high thumbnail button per exhibit. Clicking a thumbnail toggles the
            // zoom overlay in buttonMedia_Click.
            if (0 < _currentQuestion.GetExhibitCount()) {
                for (int i = 0; i < _currentQuestion.GetExhibitCount(); i++) {
                    Button buttonMedia = new Button();
                    buttonMedia.Style = CurrentApp.Resources[Helpers.DecryptString("sFWx4ztBYl5bIHf/z7MF9A==")] as Style;
                    Image imageMedia = new Image();
                    imageMedia.Source = _currentQuestion.GetExhibit(i);
                    buttonMedia.Content = imageMedia;
                    buttonMedia.Height = 44;
                    buttonMedia.HorizontalAlignment = HorizontalAlignment.Center;
                    buttonMedia.Click += buttonMedia_Click;
                    imageButtonsPanel.Children.Add(buttonMedia);
                }
            }

            // Without a short case study, the button is Hidden (it keeps its layout space) and
            // both case study tabs are left as they were. OnCaseStudyCommand relies on this
            // visibility.
            if ("" == _currentQuestion.shortCaseStudy) {
                showCaseStudyButton.Visibility = Visibility.Hidden;
                return;
            }
            showCaseStudyButton.Visibility = Visibility.Visible;

            // Each case study is converted to plain text only to test for visible content. HTML
            // with markup but no text counts as empty.
            string caseStudy = Helpers.ConvertDocumentFormat(DataFormats.Xaml, DataFormats.Text, Helpers.ConvertHtmlToXaml(_currentQuestion.caseStudy));
            string examCaseStudy = Helpers.ConvertDocumentFormat(DataFormats.Xaml, DataFormats.Text, Helpers.ConvertHtmlToXaml(_currentQuestion.examCaseStudy));

            if ("" == caseStudy) {
                caseStudyPanel.tabItemQuestionCaseStudy.Visibility = Visibility.Collapsed;
            }
            else {
                // Stores the rewritten HTML back into the question. The rewrite disables the
                // browser context menu and embeds images. Reloading does not add the attribute
                // twice because the rewritten tag no longer contains the exact text "<BODY>".
                _currentQuestion.caseStudy = _currentQuestion.caseStudy.Replace("<BODY>", "<BODY oncontextmenu=\"return false;\">");
                caseStudyPanel.tabItemQuestionCaseStudy.Visibility = Visibility.Visible;
                _currentQuestion.caseStudy = insertHtmlImages(_currentQuestion.caseStudy);
                caseStudyPanel.wbCaseStudyQuestion.NavigateToString(_currentQuestion.caseStudy);
            }
            // An empty exam case study collapses its tab and ends the method, since it is the last
            // step.
            if ("" == examCaseStudy) {
                caseStudyPanel.tabItemExamCaseStudy.Visibility = Visibility.Collapsed;
                return;
            }
            _currentQuestion.examCaseStudy = _currentQuestion.examCaseStudy.Replace("<BODY>", "<BODY oncontextmenu=\"return false;\">");
            caseStudyPanel.tabItemExamCaseStudy.Visibility = Visibility.Visible;
            _currentQuestion.examCaseStudy = insertHtmlImages(_currentQuestion.examCaseStudy);
            caseStudyPanel.wbCaseStudyExam.NavigateToString(_currentQuestion.examCaseStudy);
        }

        private string insertHtmlImages(string content) {
            string strRet = content;
            int posBeg = strRet.IndexOf("[@_img_");
            while (0 <= posBeg) {
                int posEnd = strRet.IndexOf("_@]", posBeg);
                String imageChunk = strRet.Substring(posBeg, posEnd - posBeg + 3);
                String imageName = imageChunk.Replace("[@_", "").Replace("_@]", "");
                bool replaced = false;
                foreach (ContentImage ci in CurrentApp.LoadedTest.contentImages) {
                    if (ci.imageName == imageName) {
                        // String.Replace swaps every copy of the same marker at once, so repeated
                        // uses of one image are handled in a single pass.
                        strRet = strRet.Replace(imageChunk, "<img src='data:image/png;base64," + ci.imageDump + "' />");
                        replaced = true;
                        break;
                    }
                }
                // After a replacement, the search restarts at the same position because the marker
                // text is gone. An unknown name is left in place, and the search moves on from
                // posBeg + 1 so it does not find the same marker again.
                posBeg = strRet.IndexOf("[@_img_", replaced ? posBeg : posBeg + 1);
            }

            return strRet;
        }

        /// <summary>
        /// Replaces the same image markers inside a RichTextBox document with real Image elements.
        /// Blocks and inlines are walked from last to first, so inserting an image, which splits
        /// inlines, does not shift the indices not yet visited. Only top-level Paragraph blocks are
        /// searched.
        /// </summary>
        private void insertRichTextBoxImages(RichTextBox target) {
            for (int bIdx = target.Document.Blocks.Count - 1;
                 0 <= bIdx;
                 bIdx--) 
            {
                Block block = target.Document.Blocks.ElementAt(bIdx);
                // Handle the case when the content was declared as <Paragraph>
                if (block is Paragraph) { 
                    Paragraph paragraph = block as Paragraph;
                    TextRange fullParagraph = new TextRange(paragraph.ContentStart, paragraph.ContentEnd);
                    if (fullParagraph.Text.Contains("[@_img_")) {
                        for (int iIdx = paragraph.Inlines.Count - 1;
                            0 <= iIdx;
                            iIdx--)
                        {
                            // Takes each inline by index. The whole paragraph's text was checked
                            // above, and this checks each inline individually.
                            Inline inline = paragraph.Inlines.ElementAt( iIdx);
                            
                            TextRange tr = new TextRange(inline.ContentStart, inline.ContentEnd);
                            if (tr.Text.Contains("[@_img_")) {
                                // Move pointer to the start of the tag, past any text before it
                                TextPointer tpBegin = inline.ContentStart;
                                // Steps one insertion position at a time until the run text ahead
                                // begins with the opening marker.
                                while (!tpBegin.GetTextInRun(LogicalDirection.Forward).StartsWith("[@_img_")) {
                                    tpBegin = tpBegin.GetNextInsertionPosition(LogicalDirection.Forward);
                                }
                                // Move pointer to the end marker of the tag
                                TextPointer tpStart = tpBegin;
                                // Keeps stepping from there to the position where "_@]" begins.
                                while (!tpStart.GetTextInRun(LogicalDirection.Forward).StartsWith("_@]")) {
                                    tpStart = tpStart.GetNextInsertionPosition(LogicalDirection.Forward);
                                }
                                // Three more positions past the start of "_@]" cover its three
                                // characters, so the range spans the whole marker.
                                tr = new TextRange(tpBegin, tpStart.GetNextInsertionPosition(LogicalDirection.Forward)
                                                                               .GetNextInsertionPosition(LogicalDirection.Forward)
                                                                               .GetNextInsertionPosition(LogicalDirection.Forward));
                                String imageName = tr.Text.Replace("[@_", "").Replace("_@]", "");
                                bool replaced = false;
                                foreach (ContentImage ci in CurrentApp.LoadedTest.contentImages) {
                                    if (ci.imageName == imageName) {
                                        // Delete the text range of the inline and assing the image
                                        tr.Text = "";
                                        Image image = new Image();
                                        image.Source = Helpers.Base64ToBitmap(ci.imageDump);
                                        image.HorizontalAlignment = HorizontalAlignment.Left;
                                        image.VerticalAlignment = VerticalAlignment.Top;
                                        // Sizes the element to the bitmap's own width and height
                                        // so it is not stretched to fill the line.
                                        image.Width = ((BitmapImage)image.Source).Width;
                                        image.Height = ((BitmapImage)image.Source).Height;
                                        // The InlineUIContainer constructor that takes a
                                        // TextPointer inserts itself at that position, so no
                                        // separate Add call is needed.
                                        new InlineUIContainer(image, tpStart);
                                        replaced = true;
                                    }
                                }
                                // The image split the inlines, so the paragraph is searched again from its end
                                if (replaced) {
                                    // Set to Count so that after the loop's decrement, scanning
                                    // restarts from the new last inline and picks up any remaining
                                    // markers.
                                    iIdx = paragraph.Inlines.Count;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the zoom overlay. Clicking the thumbnail already being shown closes it. Any
        /// other thumbnail closes the other overlays and shows its own image.
        /// </summary>
        private void buttonMedia_Click(object sender, RoutedEventArgs e) {
            Button button = sender as Button;
            if (button == null)
                return;
            Image image = button.Content as Image;
            if (Visibility.Visible == zoomPanel.Visibility && image.Source == zoomPanel.PreviewImage.Source) {
                HideOverlays();
                return;
            }
            HideOverlays();
            zoomPanel.PreviewImage.Source = image.Source;
            zoomPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Keeps MarkedQuestions and the question's isMarked flag in step. Both handlers are
        /// detached while loadCurrentQuestion restores the checkbox.
        /// </summary>
        private void checkMarkedQuestion_Checked(object sender, RoutedEventArgs e) {
            CurrentApp.MarkedQuestions.Add(_currentQuestion);
            _currentQuestion.isMarked = true;
        }

        private void checkMarkedQuestion_Unchecked(object sender, RoutedEventArgs e) {
            CurrentApp.MarkedQuestions.Remove(_currentQuestion);
            _currentQuestion.isMarked = false;
        }

        /// <summary>
        /// Clears the running flag, which disables both shortcut commands, and stops the countdown.
        /// It saves the last on-screen answer before the results panel computes its results, then
        /// swaps the end and all-questions buttons for the retake button.
        /// </summary>
        public void EndExam() {
            CurrentApp.IsTestLoadedAndRunning = false;
            CurrentApp.RefreshTimer.Stop(); 
            captureCurrentQuestion();
            examTimer.RemainingSeconds = 1;
            examTimer.Tick();
            examResultPanel.Visibility = Visibility.Visible;
            examResultPanel.RefreshResults();
            retakeExamButton.Visibility = Visibility.Visible;
            endExamButton.Visibility = Visibility.Collapsed;
            allQuestionsButton.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Double-clicking an item in the question list closes the list and loads that question,
        /// using its index in CurrentApp.Questions.
        /// </summary>
        private void questionList_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            Question selectedQuestion = questionList.SelectedItem as Question;
            if (selectedQuestion == null) {
                return;
            }
            questionListBorder.Visibility = Visibility.Collapsed;
            int index = CurrentApp.Questions.IndexOf(selectedQuestion);
            loadQuestion(index);
        }

        /// <summary>
        /// Ctrl+A works only while a test runs, the question list is closed and the launch mode is
        /// Extended. If the explanation is open, it closes. Otherwise each answer is marked by
        /// whether its letter appears in rightAnswers, so "BD" marks B and D right and A and C
        /// wrong.
        /// </summary>
        private void OnExplanationCommand(object sender, RoutedEventArgs e) {
            if (CurrentApp.IsTestLoadedAndRunning &&
                questionListBorder.Visibility == Visibility.Collapsed &&
                CurrentApp.StartMode == App.LaunchMode.Extended) {
                if (explanationPanel.Visibility == Visibility.Visible) {
                    HideOverlays();
                    return;
                }
                HideOverlays();
                foreach (AnswerToggleControl answerControl in answerPanel.Children) {
                    if (-1 < _currentQuestion.rightAnswers.IndexOf(answerControl.LetterText.Text)) {
                        answerControl.RightAnswerBorder.Visibility = Visibility.Visible;
                    }
                    else {
                        answerControl.WrongAnswerBorder.Visibility = Visibility.Visible;
                    }
                }
                explanationPanel.Tag = this;
                explanationPanel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Removes the right/wrong borders from every answer control and hides the explanation. It
        /// runs before every question load and from the Back and Next buttons.
        /// </summary>
        public void HideAnswerFeedback() {
            foreach (AnswerToggleControl answerControl in answerPanel.Children) {
                answerControl.RightAnswerBorder.Visibility = Visibility.Collapsed;
                answerControl.WrongAnswerBorder.Visibility = Visibility.Collapsed;
            }
            explanationPanel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Selector items are ints read as 1-based numbers, so selecting item 3 loads index 2.
        /// loadCurrentQuestion detaches this handler while it sets the selection itself.
        /// </summary>
        public void QuestionSelector_SelectionChanged(object sender, RoutedEventArgs e) {
            questionListBorder.Visibility = Visibility.Collapsed;
            int index = (int)questionSelector.SelectedItem;
            loadQuestion(index - 1);
        }

        /// <summary>
        /// Freezes the countdown while the modal message box is open. The timer restarts only if it
        /// was running before, so an untimed or ended exam stays stopped.
        /// </summary>
        public void PauseExam(object sender, RoutedEventArgs e) {
            bool wasRunning = CurrentApp.RefreshTimer.IsEnabled;
            CurrentApp.RefreshTimer.Stop();
            pausedOverlay.Visibility = Visibility.Visible;
            MessageBox.Show(Properties.Resources.Text_ExamIsPaused,
                Properties.Resources.Text_Paused,
                MessageBoxButton.OK,
                MessageBoxImage.Asterisk);
            pausedOverlay.Visibility = Visibility.Collapsed;
            if (wasRunning)
                CurrentApp.RefreshTimer.Start();
        }

        /// <summary>
        /// Leaves the description screen and shows the exam and section choice.
        /// </summary>
        private void continueButton_Click(object sender, RoutedEventArgs e) {
            descriptionBorder.Visibility = Visibility.Collapsed;
            showExamList();
        }

        /// <summary>
        /// Page Down (Key.Next) and Page Up (Key.Prior) move through questions with wraparound, and
        /// F1 opens the About window. These keys are read on key-up.
        /// </summary>
        private void Window_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key == Key.Next) {
                restoreNextQuestion();
            }
            if (e.Key == Key.Prior) {
                restorePreviousQuestion();
            }
            if (e.Key == Key.F1) {
                new AboutWindow {
                    Owner = this
                }.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the decrypted address with the shell's default handler.
        /// </summary>
        private void websiteLink_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            System.Diagnostics.Process.Start(Helpers.DecryptString("B+tIIS6/hgtD8biNq6v0g9bEW1Yb3RqHL8cWbXk3e7Ipq+PeiZdwIw=="));
        }

        /// <summary>
        /// Ctrl+C works only while a test runs, the question list is closed and the current
        /// question has a case study. It toggles the panel, closing the other overlays before
        /// showing it.
        /// </summary>
        private void OnCaseStudyCommand(object sender, RoutedEventArgs e) { 
            if (CurrentApp.IsTestLoadedAndRunning &&
                questionListBorder.Visibility == Visibility.Collapsed &&
                showCaseStudyButton.Visibility == Visibility.Visible) {
                if (caseStudyPanel.Visibility == Visibility.Visible) {
                    caseStudyPanel.Visibility = Visibility.Collapsed;
                }
                else {
                    HideOverlays();
                    caseStudyPanel.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Closes the loading, exam list, description, case study and zoom overlays and the answer
        /// feedback. Show paths call this first, so at most one of these overlays is visible at a
        /// time.
        /// </summary>
        public void HideOverlays() {
            hideLoading();
            hideExamList();
            hideDescription();
            caseStudyPanel.Visibility = Visibility.Collapsed;
            zoomPanel.Visibility = Visibility.Collapsed;
            HideAnswerFeedback();
        }

        private void hideLoading() {
            loadingPanel.Visibility = Visibility.Collapsed;
        }

        private void showLoading() {
            loadingPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Saves the window state as an integer under the same key and value name that
        /// Window_Loaded reads, creating the key if it is missing. A minimized state is saved as
        /// well.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e) {
            RegistryKey rkApp = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Helpers.DecryptString("Y7GmFcRqcz+W9Vh3en7h9uFro+Khfmwph9r1zEYZei9YVJXya9HNmM4qkwMx7GSu"), true);
            if (rkApp == null)
            {
                rkApp = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Helpers.DecryptString("Y7GmFcRqcz+W9Vh3en7h9uFro+Khfmwph9r1zEYZei9YVJXya9HNmM4qkwMx7GSu"), RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            rkApp.SetValue(Helpers.DecryptString("t3jCEck3R6k="), (int)WindowState);
            rkApp.Close();
        }

        /// <summary>
        /// Toggles the question list. When opening it, the current answer is saved first so the
        /// list reflects it. Setting ItemsSource to null and back forces the list to re-read every
        /// question.
        /// </summary>
        private void allQuestionsButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            if (questionListBorder.Visibility == Visibility.Visible) {
                questionListBorder.Visibility = Visibility.Collapsed;
                return;
            }
            captureCurrentQuestion();
            HideOverlays();
            questionListBorder.Visibility = Visibility.Visible;
            questionList.ItemsSource = null;
            questionList.ItemsSource = CurrentApp.Questions;
        }

        /// <summary>
        /// Closes every overlay before ending so the results panel is not covered.
        /// </summary>
        private void endExamButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            HideOverlays();
            EndExam();
        }

        /// <summary>
        /// Hides the exam-phase buttons and start panel, clears the current answer controls, and
        /// shows the section panel so a new exam can be chosen.
        /// </summary>
        private void restartExam_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            allQuestionsButton.Visibility = Visibility.Collapsed;
            startPanel.Visibility = Visibility.Collapsed;
            retakeExamButton.Visibility = Visibility.Collapsed;
            foreach (AnswerToggleControl answerControl in answerPanel.Children) {
                answerControl.clear();
            }
            sectionPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the registration window modally, with this window as its owner.
        /// </summary>
        public void menuButtonActivateExam_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            new RegistrationWindow {
                Owner = this
            }.ShowDialog();
        }

        /// <summary>
        /// Clears right/wrong feedback, then steps to the previous question, wrapping from the
        /// first to the last.
        /// </summary>
        private void buttonBack_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            HideAnswerFeedback();
            restorePreviousQuestion();
        }

        /// <summary>
        /// Clears right/wrong feedback, then steps to the next question, wrapping from the last to
        /// the first.
        /// </summary>
        private void buttonNext_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            HideAnswerFeedback();
            restoreNextQuestion();
        }
    }
}
