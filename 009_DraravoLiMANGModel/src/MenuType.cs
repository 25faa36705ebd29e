namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// Starts at 1, so a default value of 0 matches neither member.
    /// </summary>
    public enum MenuType
    {
        MainMenu= 1,
        SubMenu=2,
        // The kinds of home screen tiles besides the ones above: a tile of the home screen's main
        // menu (MenuIdentifier reads its sub-menus, so it is a MainMenu tile), a text tile and a
        // row of the user's menu.
        SingleActivity = MainMenu,
        Text = 3,
        UserMenuRow,
        // The names the home screen uses for the members above.
        menu = MainMenu,
        folder = SubMenu
    }
}
