/*
 * Code-behind for a control that gives mouse feedback with two ellipses. HoverEllipse shows while
 * the pointer is over the border. PressEllipse shows from a left-button press on the border until
 * a left-button release on it.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace Player.Controls
{
    public partial class HoverIndicatorControl
    {
        public HoverIndicatorControl()
        {
            this.InitializeComponent();
        }
        private void Border_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.HoverEllipse.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Leaving hides only the hover ellipse; PressEllipse keeps its state until a button-up
        /// arrives here.
        /// </summary>
        private void Border_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hidden rather than Collapsed keeps the ellipse's layout slot, so toggling it does
            // not resize the border's contents.
            this.HoverEllipse.Visibility = System.Windows.Visibility.Hidden;
        }
        private void Border_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.PressEllipse.Visibility = System.Windows.Visibility.Hidden;
        }
        private void Border_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.PressEllipse.Visibility = System.Windows.Visibility.Visible;
        }
    }
}
