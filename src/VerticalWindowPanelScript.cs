/// <summary>
/// Gives the vertical window panel the inherited SetOrientation rotation, with no members of its
/// own.
/// </summary>
public class VerticalWindowPanelScript : MainWindowPanelScript
{
}
