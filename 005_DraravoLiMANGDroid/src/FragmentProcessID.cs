namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Sender ids the material entry dialogs pass to their owner's ProcessFragmentResult, in the
    /// direct delivery main screen's block of codes.
    /// </summary>
    public enum FragmentProcessID
    {
        EnterMaterialNumber = 4310,
        EnterNonIccManually = 4320,
        EnterIccManually = 4330
    }
}
