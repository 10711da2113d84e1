namespace Player.DataClasses {
/// <summary>
/// Practice tests keep their texts as RTF; Html tests keep them as HTML.
/// </summary>
public enum TestType {
     Practice,
     Html
}
}
