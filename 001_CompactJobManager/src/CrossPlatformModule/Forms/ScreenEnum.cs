namespace CrossPlatformModule.Forms
{
    /// <summary>
    /// Screens whose name is also their title key (SetTitle(screen.ToString())).
    /// </summary>
    public enum ScreenEnum
    {
        JobDone,
        TankingUp
    }
}
