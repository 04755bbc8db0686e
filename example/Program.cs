// Does Unity's part and no more: registers the "Loading" scene and the game scene, built in code as
// the Unity scenes hold them, starts with Loading, then reads a player's typed commands from
// standard input and prints after each one what the player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

internal static class Program
{
    private static readonly Vector2 ScreenSize = new Vector2(720, 1280);

    private static Image _progressBar;
    private static GameObject _mainPanel, _gamePanel;
    private static Text _levelField;
    private static GameObject _field;
    private static EventTrigger _trigger;

    private static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.RegisterScene("Loading", BuildLoading);
        Engine.RegisterScene(LoadingController.NextLoadingScene, BuildGame);
        SceneManager.LoadScene("Loading");
        while (Engine.SceneName == "Loading")
        {
            Engine.Step();
            if (Engine.SceneName == "Loading") Console.WriteLine("loading: bar " + _progressBar.fillAmount.ToString("0.00"));
        }
        Engine.Step();
        Console.WriteLine(Status());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
            Console.WriteLine(Status());
        }
    }

    #region Commands

    private static void Run(string[] words)
    {
        switch (words[0])
        {
            case "tap":
                var centre = (Vector2)_field.transform.position;
                var point = words.Length == 3 ? new Vector2(float.Parse(words[1]), float.Parse(words[2])) : centre;
                // The raycast filter is asked first; once it has removed itself, every tap passes.
                var filter = _field.GetComponent<CustomRaycast>();
                if ((filter == null || filter.IsRaycastLocationValid(point, null)) && _trigger.enabled)
                    GameManager.Initiates.TapToTapImage();
                Engine.Step();
                break;
            case "click":
                Click(words.Skip(1).ToArray());
                Engine.Step();
                break;
            case "key":
                Engine.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Engine.Step();
                break;
            case "swipe":
                Swipe(words[1] == "left" ? -1 : 1);
                break;
            case "wait":
                for (int i = 0; i < Math.Round(float.Parse(words[1]) / Engine.FrameTime); i++) Engine.Step();
                break;
            default:
                Console.WriteLine("commands: tap [X Y], click NAME, key KEY, swipe left|right, wait S");
                break;
        }
    }

    private static void Click(string[] button)
    {
        switch (button.FirstOrDefault())
        {
            case "play":
                GameManager.Initiates.Play();
                PanelsManager.Initiates.Close(_mainPanel);
                PanelsManager.Initiates.Show(_gamePanel);
                break;
            case "mode": GameManager.Initiates.SwitchMode(); break;
            case "level":
                _levelField.text = button.Length > 1 ? button[1] : string.Empty;
                GameManager.Initiates.ChooseLevel(_levelField);
                break;
            case "current": GameManager.Initiates.CurrentLevel(); break;
            case "skip": SocialController.Initiates.SkipLevel(); break;
            case "rate": SocialController.Initiates.Rate(); break;
            case "more": SocialController.Initiates.MoreApps(); break;
            case "share": SocialController.Initiates.Share(); break;
            default: Console.WriteLine("buttons: play, mode, level [N], current, skip, rate, more, share"); break;
        }
    }

    /// <summary>A finger dragged across the play field, one frame a touch.</summary>
    private static void Swipe(int direction)
    {
        var position = (Vector2)_field.transform.position;
        var step = new Vector2(40 * direction, 0);
        Engine.Touch(new Touch { phase = TouchPhase.Began, position = position });
        Engine.Step();
        for (int i = 0; i < 3; i++)
        {
            position += step;
            Engine.Touch(new Touch { phase = TouchPhase.Moved, position = position, deltaPosition = step });
            Engine.Step();
        }
        Engine.Touch(new Touch { phase = TouchPhase.Ended, position = position });
        Engine.Step();
    }

    #endregion

    #region What the player sees

    private static string Status()
    {
        var game = GameManager.Initiates;
        var info = InfoPanelController.Initiates;
        var social = SocialController.Initiates;
        var panel = _gamePanel.activeSelf ? "Game" : info.LogoPanel.activeSelf ? "Logo" : info.ZenModePanel.activeSelf ? "ZenMode"
            : info.LosePanel.activeSelf ? "Losing \"" + info.TextViewLoseLevel2.text + "\"" : info.SuccessPanel.activeSelf ? "Success \"" + info.TextViewNextLevel2.text + "\"" : "none";
        var sphere = MainRandomController.Initiates;
        var pins = sphere.GetComponentsInChildren<Rigidbody>().Count(body => body.constraints == RigidbodyConstraints.FreezeAll);
        var colours = sphere.GetComponentsInChildren<Renderer>().Where(r => r.gameObject != sphere.gameObject)
            .Select(r => Hex(r.material.color)).Distinct().OrderBy(c => c);
        return $"state {game.state} | \"{game.TextViewCurrentLevel.text}\" | mode \"{game.TextViewZenModeSwitchButton.text}\" | panel {panel}" +
               $" | count {Strip(game.LentCount, PanelCountLentController.Initiates.CountTexts)}" +
               $" | score {Strip(game.LentScore, PanelScoreLentController.Initiates.ScoreTexts)}" +
               $" | zen {info.TextViewZenScore.text} | skip {(social.ImageButtonFail.enabled ? "on" : "off")} \"{social.TextViewTimerForSkipLevelFail.text}\"/\"{social.TextViewTimerForSkipLevelWin.text}\"" +
               $" | help {(game.TextViewHelp.enabled ? "on" : "off")} | sphere {sphere.IndexInList} speed {sphere.SpeedRotation:0.##} {Hex(sphere.GetComponent<Renderer>().material.color)}" +
               $" | pins {pins} {string.Join(" ", colours)}";
    }

    private static string Strip(GameObject lent, List<Text> texts) =>
        lent.transform.localScale.x == 0 ? "hidden" : string.Join(" ", texts.Select(t => t.text.Length == 0 ? "_" : t.text));

    private static string Hex(Color c) => $"#{(int)Math.Round(c.r * 255):X2}{(int)Math.Round(c.g * 255):X2}{(int)Math.Round(c.b * 255):X2}";

    #endregion

    #region Scenes

    private static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent;
        return o;
    }

    private static Text MakeText(string name, Transform parent) => Make(name, parent).AddComponent<Text>();

    private static Image MakeImage(string name, Transform parent) => Make(name, parent).AddComponent<Image>();

    private static void BuildLoading()
    {
        _progressBar = MakeImage("ProgressBar", null);
        _progressBar.fillAmount = 0;
        Make("Loading").AddComponent<LoadingController>().ImageProgressBar = _progressBar;
    }

    private static void BuildGame()
    {
        var camera = Make("Main Camera");
        camera.AddComponent<Camera>().fieldOfView = 104;
        camera.AddComponent<Animation>();

        // Index 0 is on the left, 1 on the right, 2 in the middle and focused.
        var spheres = new[] { new Vector3(-10, 0, 0), new Vector3(10, 0, 0), Vector3.zero }.Select((position, i) =>
        {
            var sphere = Make("SphereMain" + i, null, "MainSphere");
            sphere.transform.position = position;
            sphere.AddComponent<SphereCollider>().radius = 2;
            sphere.AddComponent<Renderer>();
            sphere.AddComponent<Animation>();
            var random = sphere.AddComponent<MainRandomController>();
            random.SpeedRotation = 1;
            return random;
        }).ToList();
        var middle = spheres[2].gameObject;

        var sphereBack = Make("SphereBack");
        sphereBack.AddComponent<Renderer>();
        var background = Make("Background").AddComponent<SpriteRenderer>();
        var fogs = new[] { 0.6f, 0.3f }.Select(alpha =>
        {
            var fog = Make("Fog").AddComponent<SpriteRenderer>();
            fog.color = new Color(1, 1, 1, alpha);
            return fog.gameObject;
        }).ToList();

        // The pin: a head with a stick in front of it.
        var pin = Make("Pin", null, "SphereConnector");
        pin.AddComponent<SphereSpawnController>();
        pin.AddComponent<Rigidbody>();
        pin.AddComponent<SphereCollider>().radius = 0.4f;
        pin.AddComponent<Renderer>();
        var stick = Make("Stick", pin.transform, "Connector");
        stick.transform.localPosition = new Vector3(0, 0, 1.5f);
        stick.AddComponent<ConnectorController>();
        var capsule = stick.AddComponent<CapsuleCollider>();
        capsule.radius = 0.1f;
        capsule.isTrigger = true;
        stick.AddComponent<Renderer>();
        Engine.KeepOutOfScene(pin);

        var point = Make("Point");
        point.AddComponent<Renderer>();
        Engine.KeepOutOfScene(point);

        var colours = Make("CustomColorController").AddComponent<CustomColorController>();
        colours.SphereMain = middle;
        colours.SphereBack = sphereBack;
        colours.SphereConnector = pin;
        colours.CapsuleConnector = stick;
        colours.Background = background.gameObject;
        colours.FogBackgrounds = fogs;
        colours.CustomColors = new List<CustomColorController.CustomColor>
        {
            new CustomColorController.CustomColor
            {
                SphereMain = new Color(0.2f, 0.4f, 0.8f), SphereConnector = new Color(1, 0.6f, 0.2f), CapsuleConnector = new Color(0.8f, 0.8f, 0.8f),
                FogColor = new Color(0.4f, 0.2f, 0.6f), BackgroundColor = new Color(0.1f, 0.1f, 0.2f), ParticleColor = new Color(1, 1, 0.6f)
            },
            new CustomColorController.CustomColor()
        };

        var points = Make("Points");
        var rotation = points.AddComponent<PointsRotationController>();
        points.AddComponent<PointsGenerator>().Point = point;
        foreach (var sphere in spheres) sphere.PointsRotationController = rotation;

        var spawner = Make("Spawner");
        spawner.transform.position = new Vector3(0, 0, -6);
        spawner.AddComponent<SpawnController>().PrefabForSpawn = pin;

        // The canvas: the play field behind the main panel (logo, lose, success, zen) and the game panel.
        var canvas = Make("Canvas").AddComponent<RectTransform>();
        var field = MakeImage("PlayField", canvas);
        field.gameObject.AddComponent<RectTransform>().sizeDelta = ScreenSize;
        field.transform.position = new Vector3(ScreenSize.x / 2, ScreenSize.y / 2, 0);
        var texture = new Texture2D(1, 1);
        texture.SetPixel(0, 0, Color.white);
        field.sprite = Sprite.Create(texture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.FullRect, new Vector4());
        _field = field.gameObject;
        _field.AddComponent<CustomRaycast>();
        _trigger = field.gameObject.AddComponent<EventTrigger>();
        field.gameObject.AddComponent<SwipeController>();

        _mainPanel = Make("MainPanel", canvas);
        _mainPanel.AddComponent<PanelMovingParams>();
        GameObject logo = Make("Logo", _mainPanel.transform), lose = Make("Losing", _mainPanel.transform),
            success = Make("Success", _mainPanel.transform), zen = Make("ZenMode", _mainPanel.transform);
        _levelField = MakeText("LevelField", _mainPanel.transform);

        var social = Make("SocialController").AddComponent<SocialController>();
        social.ImageButtonFail = MakeImage("SkipFail", lose.transform);
        social.TextViewTimerForSkipLevelFail = MakeText("SkipFailTimer", lose.transform);
        social.ImageButtonWin = MakeImage("SkipWin", success.transform);
        social.TextViewTimerForSkipLevelWin = MakeText("SkipWinTimer", success.transform);

        _gamePanel = Make("GamePanel", canvas);
        _gamePanel.AddComponent<PanelMovingParams>();
        var lentCount = Make("LentCount", _gamePanel.transform);
        lentCount.AddComponent<PanelCountLentController>().CountTexts = Enumerable.Range(0, 5).Select(i => MakeText("Count" + i, lentCount.transform)).ToList();
        var lentScore = Make("LentScore", _gamePanel.transform);
        lentScore.AddComponent<PanelScoreLentController>().ScoreTexts = Enumerable.Range(0, 5).Select(i => MakeText("Score" + i, lentScore.transform)).ToList();

        var game = Make("GameManager").AddComponent<GameManager>();
        game.MainSphere = middle;
        game.LentCount = lentCount;
        game.LentScore = lentScore;
        game.TextViewHelp = MakeText("Help", _gamePanel.transform);
        game.TextViewCurrentLevel = MakeText("Level", _mainPanel.transform);
        game.TextViewCurrentLevelInChoose = MakeText("LevelInChoose", _mainPanel.transform);
        game.TextViewZenModeSwitchButton = MakeText("ModeButton", _mainPanel.transform);
        game.TextViewZenModeSwitchButton.text = "ZEN MODE";
        game.ButtonChooseLevel = Make("ChooseLevel", _mainPanel.transform).AddComponent<Button>();

        var line = Make("Line", canvas);
        line.AddComponent<RectTransform>();
        line.AddComponent<UILineRenderer>();

        var sound = Make("SoundController");
        var soundController = sound.AddComponent<SoundController>();
        soundController.AudioSource = sound.AddComponent<AudioSource>();
        soundController.AudioClips = new[] { "Win", "Lose", "CorrectPick", "Hint" }.Select(clip => new AudioClip { name = clip }).ToList();
        Make("PanelsManager").AddComponent<PanelsManager>();
        Make("ads").AddComponent<ads>();

        // The info panel last: its Start closes the game panel once the strips in it have started.
        var info = Make("InfoPanelController").AddComponent<InfoPanelController>();
        info.MainPanelMovingParams = _mainPanel.GetComponent<PanelMovingParams>();
        info.GamePanelMovingParams = _gamePanel.GetComponent<PanelMovingParams>();
        info.LogoPanel = logo;
        info.LosePanel = lose;
        info.SuccessPanel = success;
        info.ZenModePanel = zen;
        info.TextViewLoseLevel1 = MakeText("LoseLevel1", lose.transform);
        info.TextViewLoseLevel2 = MakeText("LoseLevel2", lose.transform);
        info.TextViewNextLevel1 = MakeText("NextLevel1", success.transform);
        info.TextViewNextLevel2 = MakeText("NextLevel2", success.transform);
        info.TextViewZenScore = MakeText("ZenScore", zen.transform);
    }

    #endregion
}
