/// <summary>
/// Menu screens that the menu scene can open on; see LoadingGUI.MenuToDisplay.
/// </summary>
public enum Menus
{
    MainMenu,
    GameMode,
    LevelSelection
}
