/*
 * Holds one exam of a test: its ids, name, case study and question list, starting with zero ids,
 * empty strings and an empty list.
 */
using System.Collections.ObjectModel;

namespace Player.DataClasses {
public class Exam {
     public int id { get; set; }
     public string name { get; set; }
     public int testId { get; set; }
     public string caseStudy { get; set; }
     /// <summary>
     /// The setter can swap in a different list; the field initializer ensures a new Exam never has
     /// a null one.
     /// </summary>
     public ObservableCollection<DataClasses.Question> questions {
          get { return _questions; }
          set { _questions = value; }
     }
     private ObservableCollection<DataClasses.Question> _questions = new ObservableCollection<DataClasses.Question>();
     public Exam() {
          id = testId = 0;
          name = caseStudy = "";
          questions.Clear();
     }
}
}
