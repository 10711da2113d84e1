namespace Player.DataClasses {
/// <summary>
/// SingleChoice shows check boxes and MultipleChoice shows radio buttons; FreeText takes typed text.
/// </summary>
public enum QuestionType {
     None,
     SingleChoice,
     MultipleChoice,
     FreeText
}
}
