/*
 * xUnit tests that run the game through Program.Build and Program.Command, the same path standard
 * input takes, and check the scene index, object state, console output and saved keys. Begin
 * resets the shared static state (scenes, keys, time scale, tilt, quit flag), then loads a scene
 * and runs one frame, so its behaviours have run Awake and Start. Game time passes only through
 * wait, tap or direct Engine.Frame calls at 1/60 s each, so the timings below are frame counts.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the start's own scenes with the start's own commands.
public class GameTests
{
    /// <summary>
    /// Begin sends the console here; AudioSource.Play prints its object's name, so sounds can be
    /// asserted as text.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    static int Scene => SceneManager.GetActiveScene().buildIndex;

    void Begin(int scene)
    {
        Console.SetOut(output);
        Program.Build();
        // Drops keys left by earlier tests or read from the file.
        PlayerPrefs.DeleteAll();
        // An earlier paused test would otherwise leave time stopped.
        Time.timeScale = 1;
        Input.acceleration = default;
        Application.quitRequested = false;
        SceneManager.LoadScene(scene);
        // The queued load happens in this frame, so the scene's objects exist and have started
        // when Begin returns.
        Engine.Frame();
    }

    static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command);
        }
    }

    static GameObject Find(string name) => GameObject.Find(name);

    [Fact]
    public void PlayClicksThenLoadsLevelOneBehindAFullLoadingBar()
    {
        Begin(0);
        GameObject loading = Find("LoadingScreen");
        // 27 frames after the click only its sound has happened: still scene 0, and the loading
        // screen is still off.
        Do("click MainMenu.LoadGame 2", "wait 0.45");
        Assert.Equal("MainMenu plays", output.ToString().Trim());
        Assert.Equal(0, Scene);
        Assert.False(loading.activeSelf);
        // Nine more frames, 36 in all, and level 1 is active; the old loading screen, held here
        // after its removal, was switched on with its bar full.
        Do("wait 0.15");
        Assert.Equal(2, Scene);
        Assert.True(loading.activeSelf);
        Assert.Equal(1, loading.GetComponent<Image>().fillAmount);
        // A tap and 12 frames raise the ball about 2.2 from -4.
        Do("tap", "wait 0.2");
        Assert.True(Find("Ball").transform.position.y > -3);
    }

    [Fact]
    public void QuitEndsTheStart()
    {
        Begin(0);
        // The second line is still unread after Run, so the quit ended the loop before it.
        StringReader input = new StringReader("click MainMenu.QuitGame\nshow\n");
        Program.Run(input);
        Assert.Equal("show", input.ReadLine());
    }

    [Fact]
    public void OneMusicObjectLivesThroughEveryLoad()
    {
        Begin(0);
        Do("click MainMenu.LoadGame 2", "wait 1");
        Assert.Single(GameObject.all, o => o.name == "Music");
        // Scene 0 builds a Music object again, yet only one is found afterwards.
        Do("click PauseMenu.LoadMainMenu 0", "wait 0.1");
        Assert.Equal(0, Scene);
        Assert.Single(GameObject.all, o => o.name == "Music");
    }

    [Fact]
    public void LockedLevelFlashesItsTextUntilItsKeyIsSaved()
    {
        Begin(1);
        TMP_Text locked = Find("Locked").GetComponent<TMP_Text>();
        Assert.False(locked.enabled);
        // Level2 names no object and no saved key, so the scene stays 1 and the Locked text is on
        // after 30 frames.
        Do("click LevelManager.LoadLevel Level2", "wait 0.5");
        Assert.True(locked.enabled);
        // By 66 frames the text has gone off again.
        Do("wait 0.6");
        Assert.False(locked.enabled);
        Assert.Equal(1, Scene);
        // Once the key holds 3, the same click loads build index 3 within six frames.
        PlayerPrefs.SetInt("Level2", 3);
        Do("click LevelManager.LoadLevel Level2", "wait 0.1");
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void LevelSelectionMainMenuButtonLoadsTheMenu()
    {
        Begin(1);
        Do("click LevelManager.MainMenu 0", "wait 0.1");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void ClearDataDialogKeepsTheKeysOnNoAndLocksEveryLevelOnYes()
    {
        Begin(1);
        PlayerPrefs.SetInt("Level2", 3);
        GameObject panel = Find("ClearData");
        // The word names an object, so the method receives the panel itself.
        Do("click LevelManager.ClearAllData ClearData");
        Assert.True(panel.activeSelf);
        Do("click LevelManager.ClearAllDataNoButton ClearData");
        Assert.False(panel.activeSelf);
        Assert.True(PlayerPrefs.HasKey("Level2"));
        Do("click LevelManager.ClearAllData ClearData", "click LevelManager.ClearAllDataYesButton ClearData");
        Assert.False(panel.activeSelf);
        // After Yes the key is gone, so Level2 is locked again.
        Do("click LevelManager.LoadLevel Level2", "wait 0.1");
        Assert.Equal(1, Scene);
        Assert.True(Find("Locked").GetComponent<TMP_Text>().enabled);
    }

    [Fact]
    public void TapSetsTheBallClimbingAndTiltSteersItWithinBounds()
    {
        Begin(2);
        Transform ball = Find("Ball").transform;
        Do("wait 0.5");
        Assert.Equal(-4, ball.position.y);
        Assert.True(Find("PlayText").activeSelf);
        Do("tap", "wait 0.1");
        // Seven frames have moved the ball since the tap, its own and six from the wait, at 10
        // units a second: 70/60.
        Assert.Equal(-4 + 10 * 7 / 60f, ball.position.y, 3);
        Assert.False(Find("PlayText").activeSelf || Find("RestartText").activeSelf);
        Do("tilt 1", "wait 0.2");
        // Twelve frames of full tilt push x to the bound, where it is held at 3.
        Assert.Equal(3, ball.position.x);
    }

    [Fact]
    public void PlatformKillsTheBallAndOnlyALaterTapRestartsIt()
    {
        Begin(2);
        GameObject ball = Find("Ball");
        // The ball's 0.25 circle meets the platform's lower edge at y -0.25 once its centre
        // reaches -0.5, 3.5 above Start, which at 10/60 a frame takes 21 of these 25 frames.
        Do("tap", "wait 0.4");
        Assert.Equal("Ball plays", output.ToString().Trim());
        Assert.Equal(0, ball.GetComponent<SpriteRenderer>().color.a);
        Assert.False(ball.GetComponent<TrailRenderer>().enabled);
        Assert.True(Find("RestartText").activeSelf);
        // The death shake has moved the camera off x 0.
        Assert.NotEqual(0, Find("Camera").transform.position.x);
        GameObject particle = GameObject.all.Single(o => o.name == "Particle(Clone)" && o.activeSelf);
        Assert.Equal(ball.transform.position, particle.transform.position);
        // Even with the platform gone, a tap within the cooldown leaves the ball where it died.
        Find("Platform").transform.position = new Vector2(-1, -10);
        Do("tap");
        Assert.Equal(particle.transform.position, ball.transform.position);
        // After 36 more frames a tap does return the ball to Start and makes it visible again.
        Do("wait 0.6", "tap");
        Assert.Equal(-4, ball.transform.position.y);
        Assert.True(ball.GetComponent<SpriteRenderer>().color.a > 0);
        Assert.True(ball.GetComponent<TrailRenderer>().enabled);
    }

    [Fact]
    public void CameraFollowsTheBallAndEndsAShakeWhereItBegan()
    {
        Begin(2);
        Transform camera = Find("Camera").transform;
        Do("tap", "wait 0.3");
        // After 19 frames the camera has moved up from -4 but still lags below the ball.
        Assert.InRange(camera.position.y, -3.5f, Find("Ball").transform.position.y);
        Do("wait 1");
        // The ball dies at the platform during this wait; once the 0.5 s shake is over the
        // camera's x is exactly 0 again.
        Assert.Equal(0, camera.position.x);
    }

    [Fact]
    public void OrbiterGoesRoundItsCentreWithoutAJumpPastThreeMinutes()
    {
        Begin(2);
        Transform orbiter = Find("Orbiter").transform;
        Vector3 centre = Find("OrbitCenter").transform.position, last = orbiter.position;
        // 2 × 2 / 60 ≈ 0.067, the arc a radius-2 orbit covers per frame at 2 radians a second; the
        // chord actually measured is a hair shorter, inside the 0.001 slack.
        float step = 2 * 2 / 60f;
        // 10,860 frames, one second past three minutes.
        for (int frame = 0; frame < 181 * 60; frame++)
        {
            Engine.Frame();
            Assert.InRange(Distance(orbiter.position, centre), 1.999f, 2.001f);
            // During the first second a step may be shorter, down to none; after it, each frame
            // must move close to one full step.
            Assert.InRange(Distance(orbiter.position, last), frame < 60 ? step - 0.001f : 0, step + 0.001f);
            last = orbiter.position;
        }
    }

    static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

    [Fact]
    public void PulseScaleFollowsItsCurve()
    {
        Begin(2);
        Transform pulse = Find("Pulse").transform;
        // The curve rises from 0 to 1 over a second: after the load frame and 30 more, time is 31 frames.
        Do("wait 0.5");
        // At 31/60 ≈ 0.517 s the rising keys give curve 0.517 and scale 1.517.
        Assert.Equal(1 + 31 / 60f, pulse.localScale.x, 3);
        Do("wait 2");
        // 151 frames is past the curve's last key at 2 s, where it holds 0, so the scale is back
        // to 1.
        Assert.Equal(1, pulse.localScale.x);
    }

    [Fact]
    public void FinishSavesTheUnlockAndLoadsTheNextLevel()
    {
        Begin(2);
        // Held at x 3 the ball misses every obstacle; its box meets the finish once its centre
        // reaches 10.5, 14.5 above Start, about 87 frames at 10 a second.
        Do("tilt 1", "tap", "wait 2");
        Assert.Equal(3, Scene);
        Assert.Equal(3, PlayerPrefs.GetInt("Level2"));
    }

    [Fact]
    public void PauseStopsTheBallUntilResumeAndItsMenuButtonRestartsTime()
    {
        Begin(2);
        Transform ball = Find("Ball").transform;
        GameObject panel = Find("PausePanel");
        // Pause comes right after the tap's frame, so the ball has just begun to climb.
        Do("tap", "click PauseMenu.PauseMenuButton");
        float y = ball.position.y;
        Do("wait 0.5");
        Assert.True(panel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(y, ball.position.y);
        Do("click PauseMenu.ResumeGame", "wait 0.1");
        Assert.False(panel.activeSelf);
        Assert.True(ball.position.y > y);
        // The menu button is clicked while paused; back at scene 0 the time scale is 1 again.
        Do("click PauseMenu.PauseMenuButton", "click PauseMenu.LoadMainMenu 0", "wait 0.1");
        Assert.Equal(0, Scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ThanksMenuButtonLoadsTheMenuAfterHalfASecond()
    {
        Begin(4);
        // 27 frames are too few; by 33 the menu has loaded.
        Do("click Thanks.MainMenu 0", "wait 0.45");
        Assert.Equal(4, Scene);
        Do("wait 0.1");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void PoolGivesNullForAnUnknownTagAndReusesItsOldestObject()
    {
        Begin(2);
        ObjectPool pool = ObjectPool.Instance();
        // An unknown tag gives null.
        Assert.Null(pool.SpawnFromPool("Unknown", Vector3.one, Quaternion.identity));
        // Four spawns from a pool of three: the fourth hands back the first object again.
        GameObject[] spawned = Enumerable.Range(0, 4).Select(i => pool.SpawnFromPool("Particle", Vector3.one, Quaternion.identity)).ToArray();
        Assert.Equal(3, spawned.Distinct().Count());
        Assert.Same(spawned[0], spawned[3]);
    }
}
