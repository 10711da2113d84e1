using System.Windows;
using System.Windows.Controls;

namespace Player.Controls {
/// <summary>
/// Interaction logic for NotePanel.xaml
/// </summary>
public partial class NotePanel : UserControl {
     public NotePanel() {
          InitializeComponent();
     }

     /// <summary>
     /// Tag has to hold the MainWindow. Any other value makes Close do nothing.
     /// </summary>
     private void CloseButton_Click(object sender, RoutedEventArgs e) {
          MainWindow mainWindow = Tag as MainWindow;
          if (mainWindow != null) {
               mainWindow.HideAnswerFeedback();
          }
     }
}
}
