/*
 * Describes one question with its answers and the per-session state (user answer, number, result
 * and mark) that a new session resets. Exhibits are held twice at matching indexes: as base64 PNG
 * strings in the public list and as bitmaps in a private cache. AddExhibit and RemoveExhibit keep
 * both lists aligned. ResetExhibitCache sets every cached bitmap to null, and GetExhibit rebuilds
 * an entry from its string the first time it is requested.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Player.ServiceClasses;

namespace Player.DataClasses {
public class Question {
     public int id { get; set; }
     public string name { get; set; }
     public string questionAsText { get; set; }
     public string question { get; set; }
     public string caseStudy { get; set; }
     public string shortCaseStudy { get; set; }
     public string examCaseStudy { get; set; }
     public string explanation { get; set; }
     public string rightAnswers { get; set; }
     public int examId { get; set; }
     public int testletId { get; set; }
     public DataClasses.QuestionType type { get; set; }
     public DataClasses.Section section { get; set; }
     public string userAnswer { get; set; }
     public bool isMarked { get; set; }
     public string number { get; set; }
     public string result { get; set; }
     public Color resultColor { get; set; }
     public ObservableCollection<DataClasses.Answer> _answers = new ObservableCollection<DataClasses.Answer>();
     public ObservableCollection<DataClasses.Answer> answers {
          get { return _answers; }
          set { _answers = value; }
     }
     private ObservableCollection<BitmapImage> _exhibits = new ObservableCollection<BitmapImage>();
     public ObservableCollection<string> exhibits = new ObservableCollection<string>();
     public void AddExhibit(BitmapImage img) {
          _exhibits.Add(img);
          // The encoded string is what GetExhibit rebuilds from after the cache is reset.
          exhibits.Add(Helpers.BitmapToBase64Png(img));
     }
     public BitmapImage GetExhibit(int index) {
          // An index at or past the cache's count returns null rather than throwing.
          if (index < _exhibits.Count) {
               if (_exhibits[index] == null) {
                    _exhibits[index] = Helpers.Base64ToBitmap(exhibits[index]);
               }
               return _exhibits[index];
          }
          return null;
     }
     public int GetExhibitCount() {
          return _exhibits.Count;
     }
     public void RemoveExhibit(int index) {
          // Both lists are trimmed at the same index to keep them aligned; an out-of-range index
          // throws at the first call, before either list changes.
          _exhibits.RemoveAt(index);
          exhibits.RemoveAt(index);
     }
     public void ResetExhibitCache() {
          // Afterwards the cache has one null entry for each stored string, so every exhibit is
          // decoded again on demand.
          _exhibits.Clear();
          foreach (string exhibit in exhibits) {
               _exhibits.Add(null);
          }
     }

     public Question() {
          id = examId = testletId = 0;
          // shortCaseStudy, examCaseStudy and section are not set here and stay null.
          userAnswer = name = question = caseStudy = explanation = rightAnswers = result = number = questionAsText = "";
          type = QuestionType.None;
          isMarked = false;
          answers.Clear();
     }
}
}
