namespace Assets.Scripts.Core
{
    public static class CONSTANTS
    {
        /// <summary>
        /// SimpleMode (level mode) comes first, so it is the default.
        /// </summary>
        public enum GameType
        {
            SimpleMode,
            ZenMode
        }
    }
}
