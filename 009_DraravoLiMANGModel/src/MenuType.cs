namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// Starts at 1, so a default value of 0 matches neither member.
    /// </summary>
    public enum MenuType
    {
        MainMenu= 1,
        SubMenu=2,
        // The kinds of home screen tiles besides the ones above: a text tile and a row of the
        // user's menu.
        Text,
        UserMenuRow,
        // The names the home screen uses for the members above (a home tile is a main menu item:
        // one with sub-menus and no flow is a folder).
        SingleActivity = MainMenu,
        menu = MainMenu,
        folder = SubMenu
    }
}
