/*
 * Covers the splash scene, the main menu's settings and exit, scene loading, and two helpers:
 * screen bounds from the camera and stored numbers. Each test restarts through Play.Start, and
 * passing an earlier folder back in brings its stored settings along.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashLoadsMainAfterItsTimeWithMusicAndLeaderboard()
    {
        Play.Start("Instance");
        // Main is loaded between frames 99 and 101 of the splash, about 2 seconds at 50 frames a
        // second.
        Play.Run("frames 98");
        Assert.Equal("Instance", SceneManager.GetActiveScene().name);
        Play.Run("frames 3");
        Assert.Equal("main", SceneManager.GetActiveScene().name);
        Assert.Equal("analytics: What_Scene_Enter main\nmusic: african_son\nleaderboard shown\n", Play.Output);
    }

    [Fact]
    public void SettingsPanelOpensAndClosesAndMutesAreKeptAcrossRuns()
    {
        string folder = Play.Start("main");
        var panel = Play.Find<Animator>("PanelSetting");
        // Each OpenSetting click toggles the panel's animator between open and close and plays a
        // click sound.
        Play.Run("click MainController OpenSetting");
        Assert.Equal("openSetting", Engine.AnimatorState(panel));
        Play.Run("click MainController OpenSetting");
        Assert.Equal("closeSetting", Engine.AnimatorState(panel));
        Assert.Equal("sound: impact-apple\nsound: impact-apple\n", Play.Output);

        // With music and sound muted, the third click adds no sound line, and the buttons show
        // their off sprites.
        Play.Run("click MainController OnMusic", "click MainController OnSound", "click MainController OpenSetting");
        Assert.Equal("music_off", Play.Find<Image>("MusicButton").sprite.name);
        Assert.Equal("sound_off", Play.Find<Image>("SoundButton").sprite.name);
        Assert.Equal("sound: impact-apple\nsound: impact-apple\n", Play.Output);

        // Restarting with the same folder keeps both mutes, so the splash plays no music.
        Play.Start("Instance", folder);
        Play.Run("frames 102");
        Assert.Equal("music_off", Play.Find<Image>("MusicButton").sprite.name);
        Assert.Equal("sound_off", Play.Find<Image>("SoundButton").sprite.name);
        Assert.DoesNotContain("music:", Play.Output);
        Play.Run("click MainController OnMusic");
        Assert.Equal("music_on", Play.Find<Image>("MusicButton").sprite.name);
        Assert.False(SoundManager.GetMusicMuted());
    }

    [Fact]
    public void GoToLoadsTheSceneAndEscapeInMainAsksThenQuits()
    {
        Play.Start("main");
        bool quit = false;
        Application.quitting += () => quit = true;
        // Time stopped beforehand must run again once GoTo loads the scene.
        Time.timeScale = 0;
        Play.Run("click GoToScene GoTo OnePlayer", "frames 1");
        Assert.Equal("OnePlayer", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        Play.Run("click GoToScene GoTo main", "frames 1");
        Assert.Equal("analytics: What_Scene_Enter OnePlayer\nanalytics: What_Scene_Enter main\nads: Exit_In_Main\n", Play.Output);

        // In main, the first Escape only shows the exit panel; the second quits.
        Play.Run("key Escape", "frames 1");
        Assert.True(Play.Shown("PanelExit"));
        Assert.False(Play.Shown("MainPanel"));
        Assert.False(quit);
        Play.Run("key Escape", "frames 1");
        Assert.True(quit);

        quit = false;
        Play.Run("click GoToScene ExitGame");
        Assert.True(quit);
        Assert.EndsWith("analytics: Button_Stop_Session\n", Play.Output);
    }

    [Fact]
    public void ScreenBoundsComeFromAnEnabledGuiCameraElseTheMainOne()
    {
        Play.Start("main");
        // A top of 5 and a 1280 × 720 screen make the half-width 5 × 16/9 ≈ 8.89.
        Assert.Equal(-8.89, GetScreen.left, 2);
        Assert.Equal(8.89, GetScreen.right, 2);
        Assert.Equal(5, GetScreen.top, 2);
        Assert.Equal(-5, GetScreen.bottom, 2);
        Assert.Equal(17.78, GetScreen.width, 2);
        Assert.Equal(10, GetScreen.height, 2);

        // An enabled camera named GUI Camera takes over: at x 100 its left edge is 100 − 8.89 =
        // 91.11. Once it is disabled, the main camera counts again.
        var gui = new GameObject("GUI Camera").AddComponent<Camera>();
        gui.transform.position = new Vector3(100, 0, -10);
        Assert.Equal(91.11, GetScreen.left, 2);
        gui.enabled = false;
        Assert.Equal(-8.89, GetScreen.left, 2);
    }

    [Fact]
    public void StoredNumbersAreKeptAndAMissingNameReadsZero()
    {
        Play.Start("main");
        InstanceScene.WriteReg("bestScore", 7);
        Assert.Equal(7, InstanceScene.ReadReg("bestScore"));
        Assert.Equal(0, InstanceScene.ReadReg("never written"));
    }
}
