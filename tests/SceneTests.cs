/*
 * Unit tests that build small scenes of the game's components in-process and check what those
 * components produce, plus two tests that drive the full example process through Start's Play
 * helpers. Scene registers a build callback under the scene name "test", loads that scene, steps
 * the engine the given number of times and returns everything written to the console meanwhile, so
 * tests can assert on printed errors. With creates a named GameObject holding one component and
 * lets the caller set that component first. Objects captured inside a build callback are read
 * after Scene returns, so the tests rely on the callback having run by then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Start;

/// <summary>The scene's pieces; most are built here as the scene would hold them, without the whole start.</summary>
public class SceneTests
{
    /// <summary>
    /// Console output goes to a StringWriter for the registration, load and steps, and the finally
    /// block puts the original writer back even if one of them throws, so later output still
    /// reaches the real console. With frames set to 0 the scene is only loaded and no step runs.
    /// </summary>
    private static string Scene(Action build, int frames = 1)
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try
        {
            Engine.RegisterScene("test", build);
            SceneManager.LoadScene("test");
            for (int i = 0; i < frames; i++) Engine.Step();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>
    /// The component comes from AddComponent, not from new; the new() constraint only narrows T.
    /// The setter runs right after AddComponent and before the object is returned, so its values
    /// are in place before the builder goes on.
    /// </summary>
    private static GameObject With<T>(string name, Action<T> set = null) where T : Component, new()
    {
        var o = new GameObject(name);
        var component = o.AddComponent<T>();
        set?.Invoke(component);
        return o;
    }

    /// <summary>
    /// Colour index 1 picks the second entry of CustomColors, so every coloured piece must take a
    /// field of that theme. The fog sprite keeps its own alpha of 0.3 while taking the theme's RGB,
    /// giving (0.4, 0.5, 0.6, 0.3), and the point colour is compared on RGB only.
    /// </summary>
    [Fact]
    public void TheThemeColoursTheSceneAndAnIdOutOfRangeKeepsTheColours()
    {
        var theme = new CustomColorController.CustomColor { SphereMain = new Color(0.1f, 0.2f, 0.3f), FogColor = new Color(0.4f, 0.5f, 0.6f) };
        CustomColorController colours = null;
        GameObject pin = null, point = null;
        var fogs = new List<GameObject>();
        Scene(() =>
        {
            colours = With<CustomColorController>("Colours").GetComponent<CustomColorController>();
            colours.CustomColors = new List<CustomColorController.CustomColor> { new CustomColorController.CustomColor(), theme };
            colours.IDColorList = 1;
            colours.SphereMain = With<Renderer>("Sphere");
            colours.SphereMain.AddComponent<MainRandomController>().enabled = false;
            colours.SphereBack = With<Renderer>("Back");
            colours.Background = With<SpriteRenderer>("Background");
            colours.FogBackgrounds = fogs;
            fogs.Add(With<SpriteRenderer>("Fog", r => r.color = new Color(1, 1, 1, 0.3f)));
            pin = With<SphereSpawnController>("Pin");
            pin.AddComponent<Renderer>();
            pin.AddComponent<SphereCollider>();
            var stick = With<ConnectorController>("Stick");
            stick.AddComponent<Renderer>();
            // The connector is parented under the pin so that GetComponentsInChildren on the pin
            // finds it in the assertion below.
            stick.transform.parent = pin.transform;
            point = With<Renderer>("Point");
            // The point template is kept out of the scene; the generator's copies are the ones
            // found below by the name "point 1".
            Engine.KeepOutOfScene(point);
            With<PointsGenerator>("Points", g => { g.Point = point; g.Count = 8; });
        });
        Assert.Equal(theme.SphereMain, colours.SphereMain.GetComponent<Renderer>().material.color);
        Assert.Equal(theme.SphereConnector, colours.SphereBack.GetComponent<Renderer>().material.color);
        Assert.Equal(theme.BackgroundColor, colours.Background.GetComponent<SpriteRenderer>().color);
        Assert.Equal(theme.FogColor, RenderSettings.fogColor);
        Assert.Equal(new Color(0.4f, 0.5f, 0.6f, 0.3f), fogs[0].GetComponent<SpriteRenderer>().color);
        Assert.Equal(theme.SphereConnector, pin.GetComponent<Renderer>().material.color);
        Assert.Equal(theme.CapsuleConnector, pin.transform.GetComponentsInChildren<ConnectorController>()[0].GetComponent<Renderer>().material.color);
        var pointColour = GameObject.Find("point 1").GetComponent<Renderer>().material.color;
        Assert.Equal(theme.ParticleColor, new Color(pointColour.r, pointColour.g, pointColour.b));

        // This scene lists only one theme, so index 1 is out of range: the error must be logged,
        // and the preset red SphereMainColor must stay and still be applied to the sphere.
        var log = Scene(() =>
        {
            colours = With<CustomColorController>("Colours").GetComponent<CustomColorController>();
            colours.CustomColors = new List<CustomColorController.CustomColor> { theme };
            colours.IDColorList = 1;
            colours.SphereMainColor = Color.red;
            colours.SphereMain = With<Renderer>("Sphere");
            colours.SphereBack = With<Renderer>("Back");
            colours.Background = With<SpriteRenderer>("Background");
            colours.FogBackgrounds = new List<GameObject>();
        });
        Assert.Contains("Error: Incorrect IDColorList.", log);
        Assert.Equal(Color.red, colours.SphereMainColor);
        Assert.Equal(Color.red, colours.SphereMain.GetComponent<Renderer>().material.color);
    }

    /// <summary>
    /// Scene is loaded with 0 frames and the generator disabled, so nothing is placed until the
    /// test calls the generator itself. Distances are measured from the sphere at (3,0,0), not from
    /// the generator at the origin.
    /// </summary>
    [Fact]
    public void PointsLieWithinTheirBoundsAndTurnAroundTheFocusedSphere()
    {
        PointsGenerator points = null;
        Transform sphere = null;
        Scene(() =>
        {
            With<CustomColorController>("Colours");
            sphere = With<MainRandomController>("Sphere", m => m.enabled = false).transform;
            sphere.position = new Vector3(3, 0, 0);
            var point = With<Renderer>("Point");
            Engine.KeepOutOfScene(point);
            points = With<PointsGenerator>("Points", g => { g.Point = point; g.enabled = false; g.MinDistance = 5; g.MaxDistance = 20; }).GetComponent<PointsGenerator>();
        }, 0);
        float Distance(Transform p) => Vector3.Distance(p.position, sphere.position);

        // The first entry's range of 12 to 15 lies inside MinDistance 5 to MaxDistance 20, and its
        // points must stay in it. The second entry's range of 1 to 50 reaches past both bounds,
        // and its points must come out within 5 to 20.
        points.PointPositions = new List<PointsGenerator.PointPosition>
        {
            new PointsGenerator.PointPosition { DistanceMin = 12, DistanceMax = 15, Count = 10 },
            new PointsGenerator.PointPosition { DistanceMin = 1, DistanceMax = 50, Count = 10 }
        };
        points.GenerateFromPointPositionList();
        // Children are read in creation order: the first ten come from the first entry and the
        // next ten from the second. The 0.1 below 12 is tolerance.
        var placed = points.transform.GetComponentsInChildren<Renderer>().Select(r => r.transform).ToList();
        Assert.Equal(20, placed.Count);
        Assert.All(placed.Take(10), p => Assert.InRange(Distance(p), 12 - 0.1f, 15));
        Assert.All(placed.Skip(10), p => Assert.InRange(Distance(p), 5, 20));

        // The new points come after the first 20, so Skip(20) takes only those. The accepted range
        // is 0.2 × 5 = 1 up to 5 + 20 + 0.8 × 5 + 0.2 = 29.2.
        points.GenerateRandomOnDistance();
        var generated = points.transform.GetComponentsInChildren<Renderer>().Select(r => r.transform).Skip(20).ToList();
        Assert.True(generated.Count > 50);
        Assert.All(generated, p => Assert.InRange(Distance(p), 5 * 0.2f, 5 + 20 + 5 * 0.8f + 0.2f));

        var rotation = points.gameObject.AddComponent<PointsRotationController>();
        rotation.SetVector3Rotation(new Vector3(0, 1, 0));
        rotation.SetSpeedRotation(10);
        // Positions and distances are recorded before a single FixedUpdate, which is called
        // directly rather than through an engine step.
        var before = placed.Select(p => (p.position, distance: Distance(p))).ToList();
        rotation.FixedUpdate();
        for (int i = 0; i < placed.Count; i++)
        {
            Assert.Equal(before[i].distance, Distance(placed[i]), 3);
            Assert.True(Vector3.Distance(before[i].position, placed[i].position) > 0.1f);
            // Turned once by the speed's angle: the parent itself stays put.
            var turned = sphere.position + Quaternion.AngleAxis(10, Vector3.up) * (before[i].position - sphere.position);
            Assert.True(Vector3.Distance(turned, placed[i].position) < 0.01f);
        }
        Assert.Equal(Vector3.zero, points.transform.position);
    }

    /// <summary>
    /// Each strip has five slots, with the value in the middle slot, index 2. For 1 the count strip
    /// reads downward 3, 2, 1, 0 and leaves the last slot empty where -1 would go. The score strip
    /// reads upward and leaves its first slot empty.
    /// </summary>
    [Fact]
    public void TheStripsHoldTheValueInTheMiddleSlot()
    {
        var count = new GameObject("Count").AddComponent<PanelCountLentController>();
        count.CountTexts = Enumerable.Range(0, 5).Select(i => new GameObject("t").AddComponent<Text>()).ToList();
        var score = new GameObject("Score").AddComponent<PanelScoreLentController>();
        score.ScoreTexts = Enumerable.Range(0, 5).Select(i => new GameObject("t").AddComponent<Text>()).ToList();
        count.UpdateCount(1);
        score.UpdateScore(1);
        Assert.Equal(new[] { "3", "2", "1", "0", "" }, count.CountTexts.Select(t => t.text));
        Assert.Equal(new[] { "", "0", "1", "2", "3" }, score.ScoreTexts.Select(t => t.text));
    }

    /// <summary>
    /// Lengths follow from the points: (0,0) to (3,4) is 5 long at atan2(4,3) ≈ 53.13°, and (3,4)
    /// to (3,10) is 6 long, pointing straight up at 90°. Each strip is anchored at its start point,
    /// so the second one sits at (3,4).
    /// </summary>
    [Fact]
    public void TheLineDrawsAStripFromEachPointToTheNext()
    {
        UILineRenderer line = null;
        Scene(() =>
        {
            var o = new GameObject("Line");
            o.AddComponent<RectTransform>();
            line = o.AddComponent<UILineRenderer>();
            line.anchoredPositions = new[] { new Vector3(0, 0, 0), new Vector3(3, 4, 0), new Vector3(3, 10, 0) };
        });
        RectTransform[] Strips() => line.GetComponentsInChildren<Image>().Select(i => i.rectTransform).ToArray();
        float Angle(RectTransform strip) { var d = strip.rotation * Vector3.right; return Mathf.Atan2(d.y, d.x) * 180 / Mathf.PI; }

        Assert.Equal(new[] { 5f, 6f }, Strips().Select(s => (float)Math.Round(s.sizeDelta.x, 3)));
        Assert.Equal(53.13, Angle(Strips()[0]), 2);
        Assert.Equal(90, Angle(Strips()[1]), 2);
        Assert.Equal(new Vector2(3, 4), Strips()[1].anchoredPosition);

        // Moving the last point to (3,6) shortens the second strip to 2 with no step in between.
        // The appended point (7,6) adds a third strip of length 4, checked after a step, and that
        // strip must also take the red colour set before it.
        line.SetPosition(2, new Vector2(3, 6));
        Assert.Equal(2, Strips()[1].sizeDelta.x, 3);
        line.SetDrawColor(Color.red);
        line.AddPosition(new Vector2(7, 6));
        Engine.Step();
        Assert.Equal(new[] { 5f, 2f, 4f }, Strips().Select(s => (float)Math.Round(s.sizeDelta.x, 3)));
        Assert.All(Strips(), s => Assert.Equal(Color.red, s.GetComponent<Image>().color));

        // Clear must leave no strip at all once a step has run.
        line.Clear();
        Engine.Step();
        Assert.Empty(Strips());
    }

    [Fact]
    public void TheRaycastFilterTakesOnlySolidPixels()
    {
        // Column 0 of the 4x4 texture is clear, the rest solid; a 1-pixel border for the sliced image.
        var texture = new Texture2D(4, 4);
        for (int x = 1; x < 4; x++)
            for (int y = 0; y < 4; y++) texture.SetPixel(x, y, Color.white);
        Image image = null;
        CustomRaycast filter = null;
        // The field spans x 0 to 100, and the 4-pixel texture stretched over it gives 25 units per
        // texel. Taps at x 10 and 20 therefore land in clear column 0 and must be rejected, while
        // x 50 lands in a solid column.
        Scene(() =>
        {
            var o = new GameObject("Field");
            o.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
            o.transform.position = new Vector3(50, 50, 0);
            image = o.AddComponent<Image>();
            image.sprite = Sprite.Create(texture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.FullRect, new Vector4(1, 1, 1, 1));
            filter = o.AddComponent<CustomRaycast>();
        });
        bool Tap(float x) => filter.IsRaycastLocationValid(new Vector2(x, 50), null);

        Assert.False(Tap(10));
        Assert.False(Tap(20));
        Assert.True(Tap(50));
        // Once the image is sliced, the 1-pixel border keeps column 0 only at the very left edge,
        // so x 0.5 is still rejected while x 20 is now solid.
        image.type = Image.Type.Sliced;
        Assert.False(Tap(0.5f));
        Assert.True(Tap(20));

        // Apply with makeNoLongerReadable set to true makes the pixels unreadable from the CPU.
        // The next tap must fail and log the error, and after a step the filter component must be
        // gone. The console is swapped here by hand because Scene is not used.
        texture.Apply(false, true);
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        Assert.False(Tap(50));
        Console.SetOut(console);
        Engine.Step();
        Assert.Contains("Error: Mask texture not readable", log.ToString());
        Assert.Null(image.GetComponent<CustomRaycast>());
    }

    [Fact]
    public void SwipeBringsAnotherSphereToTheMiddleAndPinsFlyAtIt()
    {
        // In the indices below, seen[n] follows the n-th command, with seen[0] coming before the
        // first. Two right swipes from sphere 1 give sphere 2 and then sphere 0.
        var seen = SeenAll(Play("click play", "swipe left", "tap", "wait 1", "swipe right", "swipe right"));
        Assert.Contains("| sphere 1 speed 1 #FFFFFF | pins 0", seen[2]);
        Assert.Contains("| sphere 1 speed 1 #FFFFFF | pins 1 ", seen[4]);
        Assert.Contains("| sphere 2 ", seen[5]);
        Assert.Contains("| sphere 0 ", seen[6]);

        // After the scene is loaded again, one swipe changes the focus once.
        Action build = () =>
        {
            With<GameManager>("Game", g => g.enabled = false);
            var rotation = With<PointsRotationController>("Points", r => r.enabled = false).GetComponent<PointsRotationController>();
            for (int i = 0; i < 3; i++) With<MainRandomController>("Sphere" + i, m => m.PointsRotationController = rotation);
            With<UnityEngine.EventSystems.EventTrigger>("Field").AddComponent<SwipeController>();
        };
        // The same build is loaded twice. A touch then moves 40 left on each of three steps, and
        // the focus must change exactly once, ending at index 1.
        Scene(build);
        Scene(build);
        foreach (var x in new[] { 0, -40, -80 })
        {
            Engine.Touch(new Touch { phase = TouchPhase.Moved, position = new Vector2(x, 0), deltaPosition = new Vector2(-40, 0) });
            Engine.Step();
        }
        Assert.Equal(1, MainRandomController.Initiates.IndexInList);
    }

    [Fact]
    public void SlowHalvesTheFocusedSpheresSpeedUntilPressedAgain()
    {
        // The first A halves the focused sphere's speed from 1 to 0.5, and the second A restores
        // 1.
        var seen = SeenAll(Play("click play", "key A", "key A"));
        Assert.Contains("| sphere 2 speed 0.5 ", seen[2]);
        Assert.Contains("| sphere 2 speed 1 ", seen[3]);
    }
}
