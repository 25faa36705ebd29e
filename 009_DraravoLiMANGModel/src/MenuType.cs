namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// Starts at 1, so a default value of 0 matches neither member.
    /// </summary>
    public enum MenuType
    {
        MainMenu= 1,
        SubMenu=2
    }
}
