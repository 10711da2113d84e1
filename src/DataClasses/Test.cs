/*
 * Holds a loaded test: its descriptive fields, passing score and time limit, and the exams,
 * sections and content images that belong to it. The exam and section lists start empty and can be
 * replaced through their setters. FindExam searches whichever exam list is current.
 */
using System.Collections.ObjectModel;

namespace Player.DataClasses {
public class Test {
     public int id { get; set; }
     public string name { get; set; }
     public string number { get; set; }
     public int passingScore { get; set; }
     public int timeLimitMinutes { get; set; }
     public string description { get; set; }
     public string shortDescription { get; set; }
     public string fileName { get; set; }
     public DataClasses.TestType testType = TestType.Practice;
     private ObservableCollection<DataClasses.Exam> _exams = new ObservableCollection<DataClasses.Exam>();
     public ObservableCollection<DataClasses.Exam> exams {
          get { return _exams; }
          set { _exams = value; }
     }
     private ObservableCollection<DataClasses.Section> _sections = new ObservableCollection<DataClasses.Section>();
     public ObservableCollection<DataClasses.Section> sections {
          get { return _sections; }
          set { _sections = value; }
     }
     public ObservableCollection<DataClasses.ContentImage> contentImages = new ObservableCollection<DataClasses.ContentImage>();
     public Test() {
          id = passingScore = timeLimitMinutes = 0;
          // shortDescription is not set here and stays null.
          name = number = description = fileName = "";
     }
     /// <summary>
     /// Returns the first exam whose name matches exactly (a case-sensitive comparison), or null if
     /// none does. When two exams share a name, the later one is never returned.
     /// </summary>
     public DataClasses.Exam FindExam(string examName) {
          foreach (DataClasses.Exam exam in exams) {
               if (examName == exam.name) {
                    return exam;
               }
          }
          return null;
     }
}
}
