/*
 * Runs one game session as a state machine (Menu, Game, Pause, Lose, Win), driven by taps, keys
 * and callbacks from the spawn and sphere controllers. Play resets the board and derives the shot
 * count, timing, speed and pre-spawned pieces from the current level. TapToTapImage fires one
 * connector, and CorrectConnection re-arms firing, counts score and calls Win when shots run out
 * in level mode. Win and Lose run camera coroutines that end by saving progress and opening result
 * panels. Progress is the SimpleMode score in PrefsController, which holds the last completed
 * level, so the playable level is that value plus one.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Core.InternalControllers;
using Assets.Scripts.Core;
using UnityEngine.UI;
using System.Linq;
using System;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Single shared instance, set in Awake. A second GameManager removes its own component and
    /// leaves the first in place.
    /// </summary>
    public static GameManager Initiates;

    public Text TextViewHelp;
    public Text TextViewCurrentLevelInChoose;
    public Text TextViewCurrentLevel;

    public GameObject MainSphere;
    public GameObject LentCount;
    public GameObject LentScore;

    public int ConstantPick = 15;

    private int _score;
    private int _levelCurrent = 1;
    private CONSTANTS.GameType gameType = CONSTANTS.GameType.SimpleMode;
    /// <summary>
    /// Connector queued by SetCurrentActiveConnector and consumed by Connect.
    /// </summary>
    private GameObject CurrentActiveConnector;

    /// <summary>
    /// Shots left in the current level. Play recomputes it and CorrectConnection decrements it.
    /// </summary>
    public int CountToShoot = 15;

    public State state = State.Menu;
    /// <summary>
    /// Allows one shot until CorrectConnection or Play sets it true again.
    /// </summary>
    private bool readyToFire = true;
    private GameObject _camera;
    private float fieldOfViewPref = 104;
    /// <summary>
    /// Saved color shared by both animations. WinAnimation stores the sphere color here and
    /// LoseAnimation the camera background, and Play restores the sphere from it while the sphere
    /// is still green.
    /// </summary>
    private Color colorPrev;
    /// <summary>
    /// Mode of the last Play or SwitchMode. SwitchMode toggles on this field, not on gameType.
    /// </summary>
    public CONSTANTS.GameType lastGameType;
    public Button ButtonChooseLevel;

    public Text TextViewZenModeSwitchButton;

    public void Awake()
    {
        if (Initiates == null)
        {
            Initiates = this;
        }
        else if (!Equals(Initiates))
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// Задает уровень в зависимости от него определяется количество трешевин.
    /// </summary>
    public void ChooseLevel(Text textViewLevel)
    {
        // Empty text becomes level 1. Any other non-numeric text gives 0, which is ignored.
        if (textViewLevel.text.Equals(string.Empty))
        {
            textViewLevel.text = "1";
        }
        int.TryParse(textViewLevel.text, out int level);
        ChooseLevel(level);
    }

    /// <summary>
    /// Задает уровень в зависимости от него определяется количество трешевин.
    /// </summary>
    public void ChooseLevel(int level = 1)
    {
        // Only levels from 1 up to the last completed level plus one are accepted, and others are
        // ignored without feedback. Example: with 4 saved, 5 is allowed and 6 is not.
        if (level > PrefsController.GetScoreForGameType(CONSTANTS.GameType.SimpleMode) + 1)
        {
            return;
        }
        if (level < 1)
        {
            return;
        }
        // SwitchMode chooses its direction from lastGameType rather than gameType.
        if (gameType.Equals(CONSTANTS.GameType.ZenMode))
        {
            SwitchMode(); //Переключаемся на SimpleMode.
        }
        _levelCurrent = level;
        TextViewCurrentLevel.text = "Level " + _levelCurrent;
    }

    public void CurrentLevel()
    {
        ChooseLevel(PrefsController.GetScoreForGameType(CONSTANTS.GameType.SimpleMode) + 1);
    }

    public void ChangeMode(int mode = 0)
    {
        // 0 selects level mode, and every other value selects Zen mode.
        if (mode == 0)
        {
            gameType = CONSTANTS.GameType.SimpleMode;
        }
        else
        {
            gameType = CONSTANTS.GameType.ZenMode;
        }
    }

    public int GetCurrentLevel()
    {
        return _levelCurrent;
    }

    public void SetCurrentActiveConnector(GameObject go)
    {
        // The first connector set stays until Connect consumes it, and later calls are ignored.
        if (CurrentActiveConnector == null)
        {
            CurrentActiveConnector = go;
        }
        else
        {
            return;
        }
    }

    public void Connect()
    {
        // Without a queued connector, SpawnController.Spawn is called instead of starting a
        // connection.
        if (CurrentActiveConnector != null)
        {
            CurrentActiveConnector.GetComponent<SphereSpawnController>().StartConnection();
            CurrentActiveConnector = null;
        }
        else
        {
            Debug.Log("Currect Active Controller = null. Can't start to connect.");
            SpawnController.Initiates.Spawn();
        }
    }

    void Start()
    {
        _camera = GameObject.Find("Main Camera");
        fieldOfViewPref = _camera.GetComponent<Camera>().fieldOfView;

        // Saved values of 1 or less are rewritten as 0, so such a save opens at level 1.
        if (PrefsController.GetScoreForGameType(CONSTANTS.GameType.SimpleMode) <= 1)
        {
            PrefsController.SetScoreForGameType(CONSTANTS.GameType.SimpleMode, 0);
        }

        _levelCurrent = PrefsController.GetScoreForGameType(CONSTANTS.GameType.SimpleMode) + 1;
        TextViewCurrentLevel.text = "Level " + _levelCurrent;
        TextViewCurrentLevelInChoose.text = "Choose a level you would kile to replay. You can replay any level between 1 & your current level " + TextViewCurrentLevel.text;
    }

    public void TapToTapImage()
    {
        // The first tap from the menu starts play, and the same tap then fires.
        if (state.Equals(State.Menu))
        {
            ///Если это первый запуск, то запускаем game.
            state = State.Game;
        }
        Debug.Log("state = " + state + " | readyToFire = " + readyToFire);
        if (state.Equals(State.Game))
        {
            // readyToFire stays false until CorrectConnection or Play runs, so repeated taps
            // before a correct hit do nothing.
            if (readyToFire)
            {
                PanelCountLentController.Initiates.UpdateCount(CountToShoot);
                Connect();
                readyToFire = false;
            }
        }
    }

    void Update()
    {
        if (state.Equals(State.Game))
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                TapToTapImage();
            }
            // Escape during play pauses and opens the result panel for the current mode, reusing
            // the lose panels.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Pause();
                if (gameType.Equals(CONSTANTS.GameType.SimpleMode))
                {
                    InfoPanelController.Initiates.LoseInSimpleMode(_levelCurrent);
                }
                else if (!gameType.Equals(CONSTANTS.GameType.SimpleMode))
                {
                    InfoPanelController.Initiates.LoseInZenMode(_score);
                }
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                MainRandomController.Initiates.Slow();
            }
        }
        // Runs in the same frame as the block above, whose Escape has already set Pause. A single
        // Escape in Zen mode therefore also calls ChangeMode(0) and SwitchMode.
        if (!state.Equals(State.Menu))
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (gameType.Equals(CONSTANTS.GameType.ZenMode))
                {
                    ChangeMode(0);
                    SwitchMode();
                }
            }
        }
    }

    public void Pause()
    {
        state = State.Pause;
    }

    /// <summary>
    /// Moves to Lose only from Pause and leaves other states unchanged.
    /// </summary>
    public void UnpauseToLose()
    {
        if (state.Equals(State.Pause))
        {
            state = State.Lose;
        }
    }

    public IEnumerator LoseAnimation()
    {
        Debug.Log("1");
        MainSphere = MainRandomController.Initiates.gameObject;
        Color colorPrefAnimation = _camera.GetComponent<Camera>().backgroundColor;

        colorPrev = colorPrefAnimation;

        MainRandomController.Initiates.SlowOnLose();
        _camera.GetComponent<Animation>().Play();
        yield return new WaitForSeconds(1);
        Debug.Log("2");
        SoundController.Initiates.Play("Lose");

        // Frees every tagged connector body from its joint and constraints, then pushes it with
        // force 100 against its forward axis.
        foreach (var connector in MainRandomController.Initiates.GetComponentsInChildren<Rigidbody>())
        {
            if (connector.tag.Equals("Connector") || connector.tag.Equals("SphereConnector"))
            {
                if (connector.GetComponent<FixedJoint>() != null)
                {
                    Destroy(connector.GetComponent<FixedJoint>());
                }
                connector.constraints = RigidbodyConstraints.None;
                connector.AddForce(connector.transform.forward * -100);
            }
        }
        yield return new WaitForSeconds(1);
        Debug.Log("3");
        // After two one-second waits, the camera field of view and background are restored and the
        // sphere speed is reset before the panel opens. Only Zen mode saves its score here.
        _camera.GetComponent<Camera>().fieldOfView = fieldOfViewPref;
        _camera.GetComponent<Camera>().backgroundColor = colorPrefAnimation;
        MainRandomController.Initiates.NormalSpeed();
        if (gameType.Equals(CONSTANTS.GameType.SimpleMode))
        {
            InfoPanelController.Initiates.LoseInSimpleMode(_levelCurrent);
        }
        else
        {
            PrefsController.SetScoreForGameType(CONSTANTS.GameType.ZenMode, _score);
            InfoPanelController.Initiates.LoseInZenMode(_score);
        }
    }

    public IEnumerator WinAnimation()
    {
        MainSphere = MainRandomController.Initiates.gameObject;
        GameObject camera = GameObject.Find("Main Camera");
        camera.GetComponent<Camera>().fieldOfView = fieldOfViewPref + 15;
        Debug.Log("camera.GetComponent<Animation>().Play()");
        camera.GetComponent<Animation>().Play();

        Color colorMainSphere = MainSphere.GetComponent<Renderer>().material.color;
        colorPrev = colorMainSphere;
        MainSphere.GetComponent<Renderer>().material.color = Color.green;
        // GetComponentsInChildren includes the sphere itself and untagged children, but only
        // tagged connectors wait, so coloring takes at most 1.5 seconds. Example: 30 transforms
        // give 0.05 s per connector.
        float step = 1.5f / MainSphere.GetComponentsInChildren<Transform>().Count();
        foreach (var connector in MainSphere.GetComponentsInChildren<Transform>())
        {
            if (connector.tag.Equals("SphereConnector") || connector.tag.Equals("Connector"))
            {
                yield return new WaitForSeconds(step);
                // If the state leaves Win during a wait, the sphere color is put back instead of
                // the next connector turning green. The loop still runs to its end.
                if (!state.Equals(State.Win))
                {
                    MainSphere.GetComponent<Renderer>().material.color = colorMainSphere;
                }
                else
                {
                    connector.GetComponent<Renderer>().material.color = Color.green;
                }
            }
        }
        SoundController.Initiates.Play("Win");
        yield return new WaitForSeconds(1);
        camera.GetComponent<Camera>().fieldOfView = fieldOfViewPref;
        MainRandomController.Initiates.NormalSpeed();
        // Progress is saved only if the state is still Win after the animation. The finished level
        // becomes the saved score, and the current level moves to the next one.
        if (state.Equals(State.Win))
        {
            PrefsController.SetScoreForGameType(CONSTANTS.GameType.SimpleMode, _levelCurrent);
            _levelCurrent++;
            if (lastGameType.Equals(CONSTANTS.GameType.ZenMode))
            {
                TextViewCurrentLevel.text = string.Empty;
            }
            else
            {
                TextViewCurrentLevel.text = "Level " + _levelCurrent;
            }
            TextViewCurrentLevelInChoose.text = "Choose a level you would kile to replay. You can replay any level between 1 & your current level " + TextViewCurrentLevel.text;
            InfoPanelController.Initiates.WinInSimpleMode(_levelCurrent);
        }
    }

    public void Lose()
    {
        // Prevents a second lose animation from starting. Win has no such guard.
        if (state.Equals(State.Lose))
        {
            return;
        }
        state = State.Lose;
        SocialController.Initiates.ShowIntersitial();
        StartCoroutine(LoseAnimation());
    }

    public void SwitchMode()
    {
        // Toggles between the modes based on lastGameType. Entering Zen mode shows the stored Zen
        // best score through the Zen lose panel, and leaving it shows the logo panel.
        if (lastGameType == CONSTANTS.GameType.ZenMode)
        {
            lastGameType = CONSTANTS.GameType.SimpleMode;
            ChangeMode(0);
            TextViewCurrentLevel.text = "Level " + _levelCurrent;
            TextViewZenModeSwitchButton.text = "ZEN MODE";
            InfoPanelController.Initiates.ShowLogoPanel();
        }
        else
        {
            lastGameType = CONSTANTS.GameType.ZenMode;
            ChangeMode(1);
            TextViewZenModeSwitchButton.text = "LEVEL MODE";
            TextViewCurrentLevel.text = string.Empty;
            InfoPanelController.Initiates.LoseInZenMode(PrefsController.GetScoreForGameType(lastGameType));
        }
    }

    public void Play()
    {
        if (lastGameType == CONSTANTS.GameType.ZenMode)
        {
            gameType = lastGameType;
        }
        // Destroys every connector under every sphere controller. Destroy takes effect at the end
        // of the frame.
        foreach (var random in MainRandomController.InitiatesList)
        {
            foreach (Transform connector in random.GetComponentsInChildren<Transform>())
            {
                if (connector.tag.Equals("SphereConnector") || connector.tag.Equals("Connector"))
                {
                    Destroy(connector.gameObject);
                }
            }
        }

        _score = 0;
        readyToFire = true;
        state = State.Game;
        Debug.Log("_levelCurrent = " + _levelCurrent);

        if (gameType.Equals(CONSTANTS.GameType.ZenMode))
        {
            // The shot counter strip shows in level mode and the score strip in Zen mode, and the
            // hidden one is scaled to zero.
            LentCount.transform.localScale = Vector3.zero;
            LentScore.transform.localScale = Vector3.one;
        }
        else
        {
            LentScore.transform.localScale = Vector3.zero;
            LentCount.transform.localScale = Vector3.one;
        }

        if (MainSphere.GetComponent<Renderer>().material.color == Color.green)
        {
            MainSphere.GetComponent<Renderer>().material.color = colorPrev;
        }
        // Example with ConstantPick 15 at level 12: 12 % 5 = 2, plus 15, plus (int)1.2 = 1, gives
        // 18 shots. Zen mode uses the same formula but never wins on it.
        CountToShoot = (_levelCurrent % 5) + ConstantPick + (int)(_levelCurrent / 10f);
        if (_levelCurrent > 0 && !gameType.Equals(CONSTANTS.GameType.ZenMode))
        {
            // At level 12, 2 / 10 and 12 / 50 (0.44 in all) are subtracted from the start
            // interval, with a floor of 0.5. Speed gains 12 / 100 + 12 / 100 = 0.24.
            MainRandomController.Initiates.TimeForChange = MainRandomController.Initiates.GetStartTimeForChange() - _levelCurrent % 10 / 10f - _levelCurrent / 50f;
            if (MainRandomController.Initiates.TimeForChange < 0.5f)
            {
                MainRandomController.Initiates.TimeForChange = 0.5f;
            }
            MainRandomController.Initiates.SpeedForCurrentLevel = MainRandomController.Initiates.GetStartSpeed() + (_levelCurrent % 50) / 100f + (_levelCurrent) / 100f;

            if (_levelCurrent > 1)
            {
                // Level 12 pre-spawns 12 % 15 + (int)2.4 = 14 pieces, and level 1 pre-spawns none.
                SpawnController.Initiates.PreSpawn((_levelCurrent % 15) + (int)(_levelCurrent / 5f));
            }
            else { SpawnController.Initiates.PreSpawn(0); }

        }
        // Applies in both modes: level 1 or below shows the help text and pre-spawns nothing.
        if (_levelCurrent <= 1)
        {
            SpawnController.Initiates.PreSpawn(0);
            TextViewHelp.enabled = true;
        }
        else
        {
            TextViewHelp.enabled = false;
        }


        PanelCountLentController.Initiates.UpdateCount(CountToShoot);
        PanelScoreLentController.Initiates.UpdateScore(_score);
        // Remembered so that SwitchMode and the next Play know which mode was last used.
        lastGameType = gameType;
    }

    /// <summary>
    /// Makes the same progress update as the end of WinAnimation, without the animation or the
    /// check that the state is still Win.
    /// </summary>
    public void SkipLevel()
    {
        SoundController.Initiates.Play("Win");
        state = State.Win;
        PrefsController.SetScoreForGameType(CONSTANTS.GameType.SimpleMode, _levelCurrent);
        _levelCurrent++;
        if (lastGameType.Equals(CONSTANTS.GameType.ZenMode))
        {
            TextViewCurrentLevel.text = string.Empty;
        }
        else
        {
            TextViewCurrentLevel.text = "Level " + _levelCurrent;
        }
        TextViewCurrentLevelInChoose.text = "Choose a level you would kile to replay. You can replay any level between 1 & your current level " + TextViewCurrentLevel.text;
        InfoPanelController.Initiates.WinInSimpleMode(_levelCurrent);
    }

    public void Win()
    {
        SoundController.Initiates.Play("Win");
        // Has no guard against repeats: each call plays the sound, calls ShowIntersitial and
        // starts another animation.
        state = State.Win;
        SocialController.Initiates.ShowIntersitial();
        StartCoroutine(WinAnimation());
    }

    public void CorrectConnection()
    {
        MainRandomController.Initiates.NormalSpeed();
        SoundController.Initiates.Play("CorrectPick");
        ///Увеличиваем счет.
        _score++;
        // Zen mode keeps decrementing the count without winning, and its counter strip is hidden.
        CountToShoot--;
        PanelCountLentController.Initiates.UpdateCount(CountToShoot);
        PanelScoreLentController.Initiates.UpdateScore(_score);
        // Spawn and the re-arming below still run after Win, within the same call.
        if (CountToShoot <= 0 && gameType.Equals(CONSTANTS.GameType.SimpleMode))
        {
            Win();
        }
        SpawnController.Initiates.Spawn();
        readyToFire = true;
        Debug.Log("Score: " + _score);
    }

    public enum State
    {
        Menu,
        Game,
        Pause,
        Lose,
        Win
    }

}
