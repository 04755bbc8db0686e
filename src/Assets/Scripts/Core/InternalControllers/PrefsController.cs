using UnityEngine;

namespace Assets.Scripts.Core.InternalControllers
{
    /// <summary>
    /// Keeps one score per game type in PlayerPrefs: for SimpleMode the highest completed level, for
    /// ZenMode the best score.
    /// </summary>
    public static class PrefsController
    {
        public static int GetScoreForGameType(CONSTANTS.GameType gameType)
        {
            return PlayerPrefs.GetInt(gameType.ToString(), 0);
        }

        /// <summary>
        /// A lower value never overwrites a higher one, so replaying a lower level keeps the progress.
        /// </summary>
        public static void SetScoreForGameType(CONSTANTS.GameType gameType, int score)
        {
            if (score > GetScoreForGameType(gameType))
            {
                PlayerPrefs.SetInt(gameType.ToString(), score);
            }
        }
    }
}
