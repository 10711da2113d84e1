/*
 * Static utilities for the player: Base64 text and image conversion, typed registry reads,
 * rich-text loading and format conversion through a WPF FlowDocument, and an HTML-to-XAML
 * converter. ConvertHtmlToXaml walks the HtmlAgilityPack tree recursively through AppendHtmlNodes,
 * which shares a stack of open inline formats and a by-reference current paragraph across calls.
 * LoadRichContent and ConvertDocumentFormat both go through LoadDocument, which encodes the text
 * as UTF-8 before reading it. ReportAndShutdown shows a diagnostic box and then ends the
 * application.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using HtmlAgilityPack;
using Microsoft.Win32;

namespace Player.ServiceClasses
{
    public static class Helpers
    {
        /// <summary>
        /// Every XAML element is created in the WPF presentation namespace so the output parses as
        /// a XAML Section, and the tests check names against the same URI.
        /// </summary>
        private static readonly XNamespace XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        /// <summary>
        /// Entering or leaving any of these tags closes the current paragraph, so the next text
        /// starts a new Paragraph.
        /// </summary>
        private static readonly string[] BlockTags = { "p", "div", "li", "h1", "h2", "h3", "h4", "h5", "h6", "tr" };

        /// <summary>
        /// Maps lower-cased tag names to XAML inline element names, so synonyms such as b and
        /// strong give the same Bold wrapper.
        /// </summary>
        private static readonly Dictionary<string, string> InlineTags = new Dictionary<string, string>
        {
            { "b", "Bold" }, { "strong", "Bold" }, { "i", "Italic" }, { "em", "Italic" }, { "u", "Underline" }
        };

        /// <summary>
        /// Stand-in: the strings passed here are hidden on purpose and no decoder is written.
        /// It returns its argument unchanged.
        /// </summary>
        public static string DecryptString(string value)
        {
            return value;
        }

        public static string DecodeBase64(string value, Encoding encoding)
        {
            // Throws FormatException on invalid Base64, and the encoding must match the one used
            // by EncodeBase64 for the text to come back unchanged.
            return encoding.GetString(Convert.FromBase64String(value));
        }

        public static string EncodeBase64(string value, Encoding encoding)
        {
            return Convert.ToBase64String(encoding.GetBytes(value));
        }

        /// <summary>
        /// True with the value when the key and value exist and the value is of the given kind;
        /// otherwise false and the default.
        /// </summary>
        public static bool TryReadRegistryValue<T>(RegistryHive hive, string keyPath, string valueName, RegistryValueKind kind, out T value)
        {
            // Set first so that every false return leaves the out value at its default, which the
            // test checks as 0.
            value = default(T);
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (RegistryKey key = baseKey.OpenSubKey(keyPath))
            {
                // A missing subkey gives null here, which the next check turns into false; because
                // of the short-circuit, GetValueKind runs only when both the key and the value
                // exist.
                object stored = (key == null) ? null : key.GetValue(valueName);
                if (stored == null || key.GetValueKind(valueName) != kind)
                {
                    return false;
                }
                // This is an unboxing cast, so T must be the exact stored type, for example int
                // for DWord; any other T throws InvalidCastException.
                value = (T)stored;
                return true;
            }
        }

        /// <summary>
        /// The executable's folder, ending with a separator.
        /// </summary>
        public static string ExecutableDirectory
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static void ReportAndShutdown(SystemInfo info)
        {
            StringBuilder report = new StringBuilder();
            report.AppendLine(info.OsDescription);
            report.AppendLine(info.AssemblyVersion);
            report.AppendLine(string.Join(", ", info.FrameworkVersions));
            report.AppendLine(info.CultureName);
            report.AppendLine(info.Licensee);
            // Walks from RootNode up through Parent links until a null parent, writing each node's
            // Value line before its Name line.
            for (KeyValueNode node = info.RootNode; node != null; node = node.Parent)
            {
                report.AppendLine(node.Value);
                report.AppendLine(node.Name);
            }
            MessageBox.Show(report.ToString(), "", MessageBoxButton.OK, MessageBoxImage.Error);
            // MessageBox.Show is modal, so shutdown starts only after the user closes the box.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Replaces the box's document with the content read in the given format; null means RTF.
        /// </summary>
        public static void LoadRichContent(RichTextBox box, string content, string dataFormat)
        {
            box.Document = LoadDocument(content, dataFormat ?? DataFormats.Rtf);
        }

        public static string ConvertDocumentFormat(string fromFormat, string toFormat, string content)
        {
            FlowDocument document = LoadDocument(content, fromFormat);
            using (MemoryStream stream = new MemoryStream())
            {
                // Save writes the whole document in the target format, and the stream must be
                // rewound to the start before it can be read back.
                new TextRange(document.ContentStart, document.ContentEnd).Save(stream, toFormat);
                stream.Position = 0;
                // Trim removes surrounding whitespace and line breaks from the serialized result.
                return new StreamReader(stream).ReadToEnd().Trim();
            }
        }

        private static FlowDocument LoadDocument(string content, string dataFormat)
        {
            FlowDocument document = new FlowDocument();
            // Null or empty content skips loading and yields an empty document, so
            // ConvertDocumentFormat still returns the target format's form of empty text.
            if (!string.IsNullOrEmpty(content))
            {
                using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(content)))
                {
                    new TextRange(document.ContentStart, document.ContentEnd).Load(stream, dataFormat);
                }
            }
            return document;
        }

        /// <summary>
        /// Turns HTML into a XAML Section: a Paragraph per block, b, i and u as Bold, Italic and
        /// Underline, and the text of any other tag kept. Image markers stay as text.
        /// </summary>
        public static string ConvertHtmlToXaml(string html)
        {
            // xml:space="preserve" keeps the spaces at Run edges, such as "Hello " and " & ", when
            // the XAML is parsed.
            XElement section = new XElement(XamlNamespace + "Section", new XAttribute(XNamespace.Xml + "space", "preserve"));
            if (!string.IsNullOrEmpty(html))
            {
                HtmlDocument document = new HtmlDocument();
                document.LoadHtml(html);
                // No paragraph is open at the start; the first text that is not blank creates one.
                XElement paragraph = null;
                AppendHtmlNodes(document.DocumentNode, section, new List<string>(), ref paragraph);
            }
            return section.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// formats works as a stack of wrapper names for the current nesting depth, and paragraph
        /// is passed by reference so a paragraph opened inside a child tag stays open for following
        /// siblings until a br or a block tag clears it.
        /// </summary>
        private static void AppendHtmlNodes(HtmlNode parent, XElement section, List<string> formats, ref XElement paragraph)
        {
            foreach (HtmlNode node in parent.ChildNodes)
            {
                string name = node.Name.ToLowerInvariant();
                string format;
                if (node.NodeType == HtmlNodeType.Text)
                {
                    // DeEntitize turns &amp; into & before the text is stored, and XElement
                    // escapes it again on output.
                    string text = HtmlEntity.DeEntitize(node.InnerText);
                    // Whitespace-only text is dropped when no paragraph is open; once a paragraph
                    // is open, such text is kept as a Run.
                    if (paragraph == null && text.Trim() == "")
                    {
                        continue;
                    }
                    if (paragraph == null)
                    {
                        paragraph = new XElement(XamlNamespace + "Paragraph");
                        section.Add(paragraph);
                    }
                    // Each text node gets its own new wrapper chain, so text inside <b><i> becomes
                    // Paragraph > Bold > Italic > Run, and sibling texts never share a Bold
                    // element.
                    XElement target = paragraph;
                    foreach (string inline in formats)
                    {
                        XElement element = new XElement(XamlNamespace + inline);
                        target.Add(element);
                        target = element;
                    }
                    target.Add(new XElement(XamlNamespace + "Run", text));
                }
                else if (name == "br")
                {
                    // A br only closes the paragraph; the text after it opens a new one, so
                    // "one<br>two" gives two paragraphs.
                    paragraph = null;
                }
                else if (InlineTags.TryGetValue(name, out format))
                {
                    formats.Add(format);
                    AppendHtmlNodes(node, section, formats, ref paragraph);
                    // Popping after the recursive call keeps the stack balanced, so formatting
                    // does not leak into siblings.
                    formats.RemoveAt(formats.Count - 1);
                }
                else if (Array.IndexOf(BlockTags, name) >= 0)
                {
                    paragraph = null;
                    AppendHtmlNodes(node, section, formats, ref paragraph);
                    // Clearing before and after the block makes its text start its own paragraph
                    // and keeps the text that follows out of it.
                    paragraph = null;
                }
                else if (node.NodeType == HtmlNodeType.Element)
                {
                    // Other elements such as span are unwrapped, and their text joins the current
                    // paragraph; comments and other non-element nodes match no branch and are
                    // dropped.
                    AppendHtmlNodes(node, section, formats, ref paragraph);
                }
            }
        }

        public static BitmapImage Base64ToBitmap(string base64)
        {
            BitmapImage bitmap = new BitmapImage();
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(base64)))
            {
                bitmap.BeginInit();
                // OnLoad decodes the whole image during EndInit, which lets the stream be disposed
                // right afterwards.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
            }
            return bitmap;
        }

        public static string BitmapToBase64Png(BitmapImage bitmap)
        {
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            // Whatever the source format, the frame is re-encoded as PNG.
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (MemoryStream stream = new MemoryStream())
            {
                encoder.Save(stream);
                return Convert.ToBase64String(stream.ToArray());
            }
        }
    }
}
