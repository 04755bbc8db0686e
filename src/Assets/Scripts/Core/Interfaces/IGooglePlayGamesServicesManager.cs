/*
 * Contract for a games-services manager: sign in and out, unlock or advance achievements, post a
 * leaderboard score, and open the achievement and leaderboard screens.
 */
using UnityEngine;

namespace Assets.Scripts.Core.Interfaces
{
    public interface IGooglePlayGamesServicesManager
    {
        void LogIn();
        void SignOut();

        void UnlockAchivment(string achivment);
        void IncrementalAchivment(string achivment, int count);
        void ReportAchivmentProgress(string achivment, int percent);

        void ReportLeaderboardScore(int score);
        void ShowLeaderBoardUI();
        void ShowAchivmentsUI();
        void ShowSpecificLeaderBoardUI();
    }
}
