/*
 * Switches the panel's background between an opaque dark grey and an opaque red as the pointer
 * enters and leaves a rectangle.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Player.Controls {
public partial class HoverPanel : UserControl {
     public HoverPanel() {
            InitializeComponent();
        }
     private System.Windows.Media.Color normalColor = new System.Windows.Media.Color() { A = 0xff, R = 33, G = 33, B = 33 };
     private System.Windows.Media.Color hoverColor = new System.Windows.Media.Color() { A = 0xff, R = 190, G = 0, B = 0 };
     /// <summary>
     /// This sets the whole control's Background, not the rectangle's, and creates a new brush on
     /// every enter and leave.
     /// </summary>
     private void Rectangle_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) {
          Background = new SolidColorBrush(hoverColor);
     }
     private void Rectangle_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e) {
          Background = new SolidColorBrush(normalColor);
     }
    }
}
