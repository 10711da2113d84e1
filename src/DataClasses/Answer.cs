/*
 * Holds one answer option's text and the ids linking it to a question, starting with zero ids and
 * empty text.
 */
namespace Player.DataClasses {
public class Answer {
     public int id { get; set; }
     public string answer { get; set; }
     public int questionId { get; set; }
     public Answer() {
          id = questionId = 0;
          answer = "";
     }
}
}
