namespace WP7_Framework
{
    /// <summary>
    /// What CMainMenuState returns from Update; the values are those of CStateManager.EStateSelection that Game1 switches on
    /// </summary>
    public enum EStateReturn
    {
        /// <summary>
        /// STILL_ALIVE is the only value not listed in EStateSelection, so Game1's switch ignores
        /// it.
        /// </summary>
        STILL_ALIVE = 0,
        EXIT_TO_MENU = 2,
        START_GAME = 4,
        EXIT_GAME = 6,
        RELOAD_LEVEL = 7
    }
}
