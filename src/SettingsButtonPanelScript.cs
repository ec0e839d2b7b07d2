/// <summary>
/// Gives the settings button panel the inherited SetOrientation rotation, with no members of its
/// own.
/// </summary>
public class SettingsButtonPanelScript : MainWindowPanelScript
{
}
