using System.IO;
using System.Windows;
using Newtonsoft.Json;
using Player.DataClasses;

namespace Player.ServiceClasses
{
    public class TestManager
    {
        /// <summary>
        /// Reads the exam file (JSON of a Test), readies the exhibits of every question, stores the
        /// test in the App and lets the main window show it.
        /// </summary>
        public void OpenExam(string path)
        {
            Test test = JsonConvert.DeserializeObject<Test>(File.ReadAllText(path));
            foreach (Exam exam in test.exams)
            {
                foreach (Question question in exam.questions)
                {
                    question.ResetExhibitCache();
                }
            }
            App app = (App)Application.Current;
            app.LoadedTest = test;
            ((MainWindow)app.MainWindow).LoadExam();
        }
    }
}
