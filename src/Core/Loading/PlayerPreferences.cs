namespace Core.Loading
{
    /// <summary>
    /// The player's stored progress and choices, kept for the whole session.
    /// </summary>
    public static class PlayerPreferences
    {
        public static int currentLevel;
        public static int completedLevel;
        public static int currentAgent;

        public static bool hordeMode;
        public static bool nightMode;
        public static bool eliteMode;
    }
}
