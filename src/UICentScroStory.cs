/// <summary>
/// The centring of the story and trial lists: the grid under it keeps the selected row in the
/// middle, and onCenter tells the screen which row that is.
/// </summary>
public class UICentScroStory : UICenterOnChild
{
}
