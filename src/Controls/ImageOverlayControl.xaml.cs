/*
 * Code-behind for an image overlay that hides itself when its close button is clicked; nothing in
 * this file shows it again.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
namespace Player.Controls
{
    public partial class ImageOverlayControl
    {
        public ImageOverlayControl()
        {
            this.InitializeComponent();
        }
        private void CloseButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Hidden, unlike Collapsed, keeps the overlay's layout space while it is invisible.
            this.Visibility = System.Windows.Visibility.Hidden;
        }
    }
}
