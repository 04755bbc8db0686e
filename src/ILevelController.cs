/*
 * Contract for scene loading by index, by name, or relative to a given level index.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public interface ILevelController
{
    void LoadLevelById(int levelID = 0);
    void LoadLevelByName(string levelName = "MainMenu");
    void LoadNextLevel(int levelID = 0);
    void LoadPreviousLevel(int levelID = 0);
}
