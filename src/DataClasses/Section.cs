/*
 * Names one section of a test. New sections start checked, so section-based selection includes
 * them until they are unchecked.
 */
namespace Player.DataClasses {
public class Section {
     public int id { get; set; }
     public string name { get; set; }
     public bool isChecked { get; set; }
     public int Position { get; set; }
     public Section() {
          id = Position = 0;
          name = "";
          isChecked = true;
     }
}
}
