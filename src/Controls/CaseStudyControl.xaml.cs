/*
 * Code-behind for an overlay panel that hides itself when its close button is clicked; nothing in
 * this file shows it again.
 */
using Player.DataClasses;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
namespace Player.Controls
{
    public partial class CaseStudyControl
    {
        public CaseStudyControl()
        {
            this.InitializeComponent();
        }
        private void CloseButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Hidden, unlike Collapsed, keeps the panel's layout space while it is invisible.
            this.Visibility = System.Windows.Visibility.Hidden;
        }
    }
}
