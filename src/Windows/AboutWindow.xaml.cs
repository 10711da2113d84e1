/*
 * Shows the about dialog: it closes on Escape or its button, opens the product website on a link
 * click, and fills in the version number when loaded.
 */
using Player.ServiceClasses;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Player.Windows
{
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
        }
        private void OnWebsiteLinkClick(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.product-site.example/");
        }
        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The version is read from the assembly file at its on-disk location, using
            // AssemblyName.GetAssemblyName, rather than from the loaded assembly object.
            VersionText.Text = System.Reflection.AssemblyName.GetAssemblyName(System.Reflection.Assembly.GetExecutingAssembly().Location).Version.ToString();
        }
    }
}
