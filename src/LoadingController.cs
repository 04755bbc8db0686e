/*
 * Drives a loading screen. Start copies the static NextLoadingScene (default "AAGame") into
 * LoadingScene and runs a coroutine. The coroutine first fakes progress, then loads that scene
 * asynchronously while filling an Image progress bar.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour 
{

    public static LoadingController Singlethone;
    public Image ImageProgressBar;
    private AsyncOperation async;

    public static string NextLoadingScene = "AAGame";

    [Header("Loading scene settings")]
    public string LoadingScene = "AAGame";
    private float fakeLoad = 0.2f;  //Fake load progress
    private int fakeIteration = 10; //Fake load count

    public void Awake()
    {
        if (Singlethone == null)
            Singlethone = this;

        else if (Singlethone != this)
            Destroy(this);
    }

    // Run a coroutine to load the scene specified previously
    void Start()
    {
        LoadingScene = NextLoadingScene;
        StartCoroutine(LoadALevel(LoadingScene));
    }

    IEnumerator LoadALevel(string levelName)
    {
        // Ten steps of 0.2/10 = 0.02 each add 0.2 to fillAmount, one short wait apart, before the
        // real load starts.
        for (int i = 0; i < fakeIteration; ++i)
        {
            yield return new WaitForSeconds(0.01f);
            ImageProgressBar.fillAmount += (fakeLoad / fakeIteration);
        }

        async = Application.LoadLevelAsync(levelName);

        float current = fakeLoad;
        while (!async.isDone)
        {
            yield return new WaitForSeconds(0.05f);
            current += (fakeLoad / fakeIteration);
            // current grows by 0.02 per pass, starting at 0.22 on the first, plus the real
            // progress. Image keeps fillAmount within 0..1, so a sum above 1 shows a full bar.
            ImageProgressBar.fillAmount = current + async.progress;

            yield return null;
        }
        yield return async;
    }
}
