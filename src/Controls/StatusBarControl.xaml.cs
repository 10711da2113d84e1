/*
 * Code-behind for a status bar whose constructor only loads its XAML layout through
 * InitializeComponent.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
namespace Player.Controls
{
    public partial class StatusBarControl
    {
        public StatusBarControl()
        {
            this.InitializeComponent();
        }
    }
}
