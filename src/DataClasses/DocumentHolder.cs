/*
 * Keeps its own FlowDocument and copies content into it by saving the source's full range as a
 * XamlPackage stream and loading that stream at the end of the held document.
 */
using System.IO;
using System.Windows;
using System.Windows.Documents;

namespace Player.DataClasses {
public class DocumentHolder {
     private FlowDocument document = new FlowDocument();
     public void SetDocument(FlowDocument doc) {
          TextRange sourceRange = new TextRange(doc.ContentStart, doc.ContentEnd);
          MemoryStream stream = new MemoryStream();
          sourceRange.Save(stream, DataFormats.XamlPackage);
          // The stream is rewound after saving, so Load reads from its start.
          stream.Position = 0;
          // An empty range at ContentEnd appends the content, so each call adds to what is already
          // there instead of replacing it.
          TextRange targetRange = new TextRange(document.ContentEnd, document.ContentEnd);
          targetRange.Load(stream, DataFormats.XamlPackage);
     }
     public FlowDocument GetDocument() {
          return document;
     }
}
}
