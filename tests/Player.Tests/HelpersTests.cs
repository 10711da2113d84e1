/*
 * Checks the HTML-to-XAML converter on mixed block, inline and unknown tags and on null input, and
 * checks the typed registry read against a throwaway current-user key that is deleted afterwards.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;
using Player.ServiceClasses;
using Xunit;

namespace Player.Tests
{
    public class HelpersTests
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        [Fact]
        public void ConvertHtmlToXamlMapsBlocksAndInlines()
        {
            XElement section = XDocument.Parse(Helpers.ConvertHtmlToXaml(
                "<p>Hello <b>bold</b> &amp; <i>italic</i></p><div>one<br>two <span>kept</span> [@_img_pic_@]</div>")).Root;

            Assert.Equal(Xaml + "Section", section.Name);
            var paragraphs = section.Elements(Xaml + "Paragraph").ToList();
            // There are three paragraphs: the p, the div text before the br, and the div text
            // after it.
            Assert.Equal(3, paragraphs.Count);
            Assert.Equal("bold", paragraphs[0].Element(Xaml + "Bold").Value);
            Assert.Equal("italic", paragraphs[0].Element(Xaml + "Italic").Value);
            // Value joins all descendant Runs, so the &amp; entity comes out as a plain ampersand.
            Assert.Equal("Hello bold & italic", paragraphs[0].Value);
            Assert.Equal("one", paragraphs[1].Value);
            // The span is unwrapped into plain Runs beside its siblings, and the image marker
            // stays as text.
            Assert.Equal(new[] { "two ", "kept", " [@_img_pic_@]" }, paragraphs[2].Elements(Xaml + "Run").Select(run => run.Value));
        }

        [Fact]
        public void ConvertHtmlToXamlOfNullIsAnEmptySection()
        {
            XElement section = XDocument.Parse(Helpers.ConvertHtmlToXaml(null)).Root;

            Assert.Equal(Xaml + "Section", section.Name);
            Assert.Empty(section.Elements());
        }

        [Fact]
        public void TryReadRegistryValueReadsOnlyAnExistingValueOfTheKind()
        {
            // A GUID in the key name keeps test runs from colliding with each other or with
            // existing keys.
            string keyPath = @"Software\Player.Tests." + Guid.NewGuid().ToString("N");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath))
            {
                key.SetValue("WindowState", 2, RegistryValueKind.DWord);
                key.SetValue("Name", "text", RegistryValueKind.String);
            }
            try
            {
                int state;
                Assert.True(Helpers.TryReadRegistryValue(RegistryHive.CurrentUser, keyPath, "WindowState", RegistryValueKind.DWord, out state));
                Assert.Equal(2, state);
                // A String value requested as DWord fails the kind check and resets state to 0.
                Assert.False(Helpers.TryReadRegistryValue(RegistryHive.CurrentUser, keyPath, "Name", RegistryValueKind.DWord, out state));
                Assert.Equal(0, state);
                // A missing subkey also returns false rather than throwing.
                Assert.False(Helpers.TryReadRegistryValue(RegistryHive.CurrentUser, keyPath + @"\Missing", "WindowState", RegistryValueKind.DWord, out state));
            }
            finally
            {
                // Removes the key even when an assertion fails.
                Registry.CurrentUser.DeleteSubKeyTree(keyPath);
            }
        }
    }
}
