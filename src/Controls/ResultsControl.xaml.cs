/*
 * Builds the results page for CurrentApp.Questions. RefreshResults numbers each question and marks
 * it correct when userAnswer equals rightAnswers. It rounds the share correct to a whole
 * percentage and compares that with LoadedTest.passingScore to pick the pass or fail texts and a
 * score bar brush. It then fills the labels, sizes both bars and binds ResultsList. Choosing a
 * filter item clears the list and rebinds it to the questions only for one matching item.
 */
using Player.DataClasses;
using Player.Properties;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Player.Controls
{
    public partial class ResultsControl
    {
        public ResultsControl()
        {
            this.InitializeComponent();
        }
        public static App CurrentApp
        {
            get
            {
                return (App)System.Windows.Application.Current;
            }
        }
        public void RefreshResults()
        {
            // The handler is detached while the index resets to 0, so the reset does not run
            // FilterComboBox_SelectionChanged; it is reattached for later user choices.
            this.FilterComboBox.SelectionChanged -= FilterComboBox_SelectionChanged;
            FilterComboBox.SelectedIndex = 0;
            this.FilterComboBox.SelectionChanged += FilterComboBox_SelectionChanged;
            int correctCount = 0;
            int number = 1;
            foreach (Player.DataClasses.Question question in CurrentApp.Questions)
            {
                // Numbering restarts at 1 on every refresh and follows the collection's order.
                question.number = (number++).ToString();
                if (question.userAnswer == question.rightAnswers)
                {
                    correctCount++;
                    question.result = Player.Properties.Resources.Text_Correct;
                    question.resultColor = System.Windows.Media.Colors.DarkGreen;
                }
                else
                {
                    question.result = Player.Properties.Resources.Text_Incorrect;
                    question.resultColor = System.Windows.Media.Colors.DarkRed;
                }
            }
            // Multiplying before dividing keeps the fraction: 7 of 9 correct gives 700/9 = 77.78,
            // rounded to 78. Math.Round rounds halves to even by default, so 12.5 becomes 12. With
            // no questions the double division 0/0 gives NaN instead of throwing.
            double percents = System.Math.Round((double)(correctCount*100) / CurrentApp.Questions.Count);
            // A score equal to passingScore passes, so 78 against a passing score of 78 takes this
            // branch.
            if (CurrentApp.LoadedTest.passingScore <= (int)percents)
            {
                this.FailMessage.Visibility = System.Windows.Visibility.Hidden;
                this.PassMessage.Visibility = System.Windows.Visibility.Visible;
                this.PassTitle.Visibility = System.Windows.Visibility.Visible;
                this.FailTitle.Visibility = System.Windows.Visibility.Hidden;
                // The brush key comes from Helpers.DecryptString and is looked up in this
                // control's own resources; as gives null if the resource is not a
                // LinearGradientBrush.
                this.ScoreBar.Background = this.Resources[Player.ServiceClasses.Helpers.DecryptString("UN0MxcT/xM/+PgYW/BwuyA==")] as System.Windows.Media.LinearGradientBrush;
            }
            else
            {
                this.FailMessage.Visibility = System.Windows.Visibility.Visible;
                this.PassMessage.Visibility = System.Windows.Visibility.Hidden;
                this.PassTitle.Visibility = System.Windows.Visibility.Hidden;
                this.FailTitle.Visibility = System.Windows.Visibility.Visible;
                this.ScoreBar.Background = this.Resources[Player.ServiceClasses.Helpers.DecryptString("UN0MxcT/xM9+ugwgGjQDvg==")] as System.Windows.Media.LinearGradientBrush;
            }
            this.DateText.Text = System.DateTime.Now.ToShortDateString();
            this.TotalQuestionsText.Text = CurrentApp.Questions.Count.ToString();
            // The four score labels share one decrypted suffix after the number.
            ScorePercentDetailText.Text = percents.ToString() + Player.ServiceClasses.Helpers.DecryptString("Anov0kobrns=");
            PassingScoreDetailText.Text = CurrentApp.LoadedTest.passingScore.ToString() + Player.ServiceClasses.Helpers.DecryptString("Anov0kobrns=");
            CorrectCountText.Text = correctCount.ToString();
            PassingScoreText.Text = CurrentApp.LoadedTest.passingScore.ToString() + Player.ServiceClasses.Helpers.DecryptString("Anov0kobrns=");
            ScorePercentText.Text = percents.ToString() + Player.ServiceClasses.Helpers.DecryptString("Anov0kobrns=");
            // Widths scale linearly, with 100 percent mapping to 452. A passing score of 70 gives
            // 31640/100 = 316 in integer math. ScoreBar uses the double percents, so a score of 78
            // gives 352.56.
            PassingScoreMarker.Width = CurrentApp.LoadedTest.passingScore*452/100;
            ScoreBar.Width = percents*452/100;
            // Assigning the same collection again would not refresh the list; clearing it first
            // makes the list regenerate items with the new number and result values.
            ResultsList.ItemsSource = null;
            ResultsList.ItemsSource = CurrentApp.Questions;
        }
        private void FilterComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (FilterComboBox.SelectedItem != null)
            {
                // Any selection empties the list first; only the item whose content matches the
                // decrypted string puts all questions back, otherwise the list stays empty.
                ResultsList.ItemsSource = null;
                if (Player.ServiceClasses.Helpers.DecryptString("y6/lLM+71oCGMixTOOkOzQ==") == ((System.Windows.Controls.ComboBoxItem)FilterComboBox.SelectedItem).Content.ToString())
                {
                    ResultsList.ItemsSource = CurrentApp.Questions;
                }
            }
        }
    }
}
