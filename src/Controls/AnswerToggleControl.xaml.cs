/*
 * Code-behind for an answer control that flips one of two inputs when a button inside it is
 * clicked. The clicked button's Tag must hold a Question, and that question's type picks the
 * input: the radio button for multiple choice, the check box for anything else. clear unchecks
 * both inputs. CurrentApp casts the running WPF application to App.
 */
using Player.DataClasses;
using Player.Properties;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
namespace Player.Controls
{
    public partial class AnswerToggleControl
    {
        public AnswerToggleControl()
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
        private void onClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            var button = sender as System.Windows.Controls.Button;
            if (button == null)
            {
                return;
            }
            // Clicks from a sender that is not a Button, or from a button whose Tag is not a
            // Question, are ignored.
            var tag = button.Tag as Question;
            if (tag == null)
            {
                return;
            }
            // IsChecked is a nullable bool, so negating a null value leaves it null rather than
            // checking the input.
            if ((tag.type == Player.DataClasses.QuestionType.MultipleChoice))
            {
                this.AnswerRadioButton.IsChecked = !this.AnswerRadioButton.IsChecked;
            }
            else
            {
                this.AnswerCheckBox.IsChecked = !this.AnswerCheckBox.IsChecked;
            }
        }
        public void clear()
        {
            AnswerRadioButton.IsChecked = false;
            AnswerCheckBox.IsChecked = false;
        }
    }
}
