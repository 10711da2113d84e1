/*
 * Lets the user start a session from one chosen exam or from the checked sections of every exam in
 * the loaded test, and then loads those questions into the main window. The radio button's Checked
 * and Unchecked handlers switch which of the two selectors is enabled. Both start buttons set the
 * case study panel margin and the app's start mode, then call PrepareQuestions. PrepareQuestions
 * clears the app's question lists, resets and adds the chosen questions up to a limit, and rebinds
 * the main window's question selector to the numbers 1 to n before calling ResetExam.
 */
using System.Windows;
using System.Windows.Controls;

namespace Player.Controls {
/// <summary>
/// Interaction logic for ExamSelectionControl.xaml
/// </summary>
public partial class ExamSelectionControl : UserControl {
     public static App CurrentApp {
          get { return Application.Current as App; }
     }
     public ExamSelectionControl() {
          InitializeComponent();
     }

     private void ExamModeRadio_Checked(object sender, RoutedEventArgs e) {
          // The handler can run before the named controls have been assigned, so each control is
          // checked for null first.
          if (ExamComboBox != null) {
               ExamComboBox.IsEnabled = true;
          }
          if (SectionListBox != null) {
               SectionListBox.IsEnabled = false;
          }
     }

     private void ExamModeRadio_Unchecked(object sender, RoutedEventArgs e) {
          if (ExamComboBox != null) {
               ExamComboBox.IsEnabled = false;
          }
          if (SectionListBox != null) {
               SectionListBox.IsEnabled = true;
          }
     }

     /// <summary>
     /// Start picks examination mode with a right margin of 30; Start learning picks learning
     /// mode with 120. Both then gather questions the same way.
     /// </summary>
     private void StartButton_Click(object sender, RoutedEventArgs e) {
          MainWindow mainWindow = CurrentApp.MainWindow as MainWindow;
          mainWindow.caseStudyPanel.Margin = new Thickness(50, 50, 30, 14);
          // The mode is set before PrepareQuestions, so it is already in place when ResetExam runs
          // at the end.
          CurrentApp.StartMode = App.LaunchMode.Standard;
          PrepareQuestions();
     }

     private void StartLearningButton_Click(object sender, RoutedEventArgs e) {
          MainWindow mainWindow = CurrentApp.MainWindow as MainWindow;
          mainWindow.caseStudyPanel.Margin = new Thickness(50, 50, 120, 14);
          CurrentApp.StartMode = App.LaunchMode.Extended;
          PrepareQuestions();
     }

     private void PrepareQuestions() {
          // The cap is 5 questions unless ActivationStatus is -1. In that case it becomes the
          // total number of questions across all exams, so nothing can be skipped; for example,
          // exams of 40 and 60 questions give a limit of 100.
          int questionLimit = 5;
          if (-1 == CurrentApp.ActivationStatus) {
               questionLimit = 0;
               foreach (DataClasses.Exam exam in CurrentApp.LoadedTest.exams) {
                    questionLimit += exam.questions.Count;
               }
          }
          // Both lists are emptied before anything else. An early return below therefore leaves
          // them empty while the selector keeps its old numbers.
          CurrentApp.MarkedQuestions.Clear();
          CurrentApp.Questions.Clear();
          // This holds the 1-based position of each added question and becomes the question
          // selector's item source.
          System.Collections.ObjectModel.ObservableCollection<int> numbers = new System.Collections.ObjectModel.ObservableCollection<int>();
          int count = 0;
          if (ExamModeRadio.IsChecked == true) {
               DataClasses.Exam selectedExam = ExamComboBox.SelectedItem as DataClasses.Exam;
               // With no exam picked nothing is added, and the main window is left as it was.
               if (selectedExam == null) {
                    return;
               }
               foreach (DataClasses.Question question in selectedExam.questions) {
                    // Every question in the exam is reset, including those past the cap, because
                    // the reset happens before the limit check.
                    question.userAnswer = "";
                    question.number = "";
                    question.result = "";
                    question.isMarked = false;
                    count++;
                    // The count goes up before the check, so with a limit of 5 the sixth question
                    // onward is skipped. The loop uses continue rather than break so that those
                    // questions are still reset.
                    if (count > questionLimit) {
                         continue;
                    }
                    // Only exam mode copies the exam's case study onto each question.
                    question.examCaseStudy = selectedExam.caseStudy;
                    CurrentApp.Questions.Add(question);
                    numbers.Add(numbers.Count + 1);
               }
          } else {
               int sectionCount = 0;
               foreach (DataClasses.Exam exam in CurrentApp.LoadedTest.exams) {
                    foreach (DataClasses.Question question in exam.questions) {
                         // A question matches a section by name, and only when that section is
                         // checked in the list box.
                         foreach (DataClasses.Section section in SectionListBox.Items) {
                              if (section.name == question.section.name && section.isChecked) {
                                   question.userAnswer = "";
                                   question.number = "";
                                   question.result = "";
                                   question.isMarked = false;
                                   sectionCount++;
                                   // One counter spans all exams, so the cap applies to the total
                                   // across the test, not to each exam.
                                   if (sectionCount > questionLimit) {
                                        continue;
                                   }
                                   CurrentApp.Questions.Add(question);
                                   numbers.Add(numbers.Count + 1);
                              }
                         }
                    }
               }
          }
          if (CurrentApp.Questions.Count == 0) {
               return;
          }
          MainWindow mainWindow = CurrentApp.MainWindow as MainWindow;
          // The handler is detached while the item source is swapped, so clearing and replacing
          // the items does not run it, and it is reattached afterwards.
          mainWindow.questionSelector.SelectionChanged -= mainWindow.QuestionSelector_SelectionChanged;
          mainWindow.questionSelector.ItemsSource = null;
          mainWindow.questionSelector.ItemsSource = numbers;
          mainWindow.questionSelector.SelectionChanged += mainWindow.QuestionSelector_SelectionChanged;
          // This runs last, once the question list and the selector are both in place.
          mainWindow.ResetExam();
     }
}
}
