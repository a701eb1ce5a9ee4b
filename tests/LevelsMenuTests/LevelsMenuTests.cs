using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The screen joined as the engine joins it: a GameObject with an AudioSource and the script, Start,
/// then frames. One class, so that the tests, which share the engine's state, run one at a time.
/// </summary>
public class LevelsMenuTests
{
    private readonly AudioSource audio;
    private readonly LevelsMenuScript menu;

    public LevelsMenuTests()
    {
        // DeleteAll only replaces the in-memory dictionary, so the file is deleted too; otherwise
        // the saved line checked in the first test could come from an earlier test.
        File.Delete("PlayerPrefs.txt");
        PlayerPrefs.DeleteAll();
        // LoadLevel only sets this name and nothing clears it, so a value left by an earlier test
        // would make the scene checks pass without a click.
        Application.loadedLevelName = null;
        MainMenuNew.IsSound = true;
        // At 800x480 the scaling returns its input unchanged, as LayoutScalesFromReferenceToScreen
        // checks, so the other tests can use reference coordinates.
        Screen.SetResolution(800, 480, true);
        GameObject scene = new GameObject("LevelsMenu");
        audio = scene.AddComponent<AudioSource>();
        menu = scene.AddComponent<LevelsMenuScript>();
        menu.Start();
    }

    /// <summary>
    /// Follows the start program's order of steps. End clears the input and advances loads and
    /// coroutines, and the list is copied because the next frame clears Drawn.
    /// </summary>
    private List<(Rect rect, Texture texture)> DrawFrame(KeyCode? key = null, (float, float)? click = null)
    {
        Frame.Drawn.Clear();
        Frame.Key = key;
        Frame.Click = click;
        menu.Update();
        menu.OnGUI();
        Frame.End();
        return Frame.Drawn.ToList();
    }

    /// <summary>
    /// Returns the x of each item drawn with that texture, in draw order; items with a null texture
    /// are skipped.
    /// </summary>
    private static float[] X(List<(Rect rect, Texture texture)> drawn, string texture) =>
        drawn.Where(item => item.texture?.name == texture).Select(item => item.rect.x).ToArray();

    [Fact]
    public void OpeningUnlocksAndSavesLevel1AndPlaysMusicBySoundSetting()
    {
        Assert.Equal(1, PlayerPrefs.GetInt("LockedLevel1"));
        Assert.Contains("LockedLevel1=1", File.ReadAllLines("PlayerPrefs.txt"));
        Assert.True(audio.isPlaying);
        MainMenuNew.IsSound = false;
        menu.Start();
        Assert.False(audio.isPlaying);
    }

    [Fact]
    public void Page1DrawsEightLevelsWithLocksOverLockedOnesAndBackButton_OtherPagesOnlyBackButton()
    {
        PlayerPrefs.SetInt("LockedLevel2", 1);
        var drawn = DrawFrame();
        for (int level = 1; level <= 8; level++)
            Assert.Equal(new float[] { 140 * ((level - 1) % 4 + 1) }, X(drawn, "LevelsMenu/level" + level));
        // Levels 1 and 2 are unlocked, so locks cover levels 3 to 8 at one pixel right of each
        // button; level 3 gives 140*3+1 = 421.
        Assert.Equal(new float[] { 421, 561, 141, 281, 421, 561 }, X(drawn, "LevelsMenu/locked"));
        Assert.Equal(new float[] { 40 }, X(drawn, "LevelsMenu/back"));
        menu.Page = 2;
        Assert.Equal(new[] { "bg-frame", "LevelsMenu/LevelScreen", "LevelsMenu/back" }, DrawFrame().Select(item => item.texture.name));
    }

    [Fact]
    public void StarsLightByScore()
    {
        int[] scores = { 50, 30, 10, 9 };
        for (int level = 1; level <= 4; level++)
        {
            PlayerPrefs.SetInt("LockedLevel" + level, 1);
            PlayerPrefs.SetInt("level" + level, scores[level - 1]);
        }
        var drawn = DrawFrame();
        // Counts the lit stars whose x falls between this level's button x and 90 pixels past it.
        int Lit(int level) => X(drawn, "on-stars").Count(x => x > 140 * level && x < 140 * level + 90);
        Assert.Equal(new[] { 3, 2, 1, 0 }, Enumerable.Range(1, 4).Select(Lit));
        Assert.Equal(12, X(drawn, "on-stars").Length + X(drawn, "off-stars").Length);
        // Under their own button, clear of the second row, and on the 480-high screen for it too.
        Assert.All(drawn.Where(item => item.texture.name.EndsWith("-stars")), item => Assert.InRange(item.rect.y, 280, 290));
        PlayerPrefs.SetInt("LockedLevel5", 1);
        Assert.All(DrawFrame().Where(item => item.texture.name.EndsWith("-stars") && item.rect.x < 280),
            item => Assert.InRange(item.rect.y, 280, 480 - 30));
    }

    [Fact]
    public void ClickOnUnlockedLevelStartsItAndStoresItsNumber_OnLockedOneDoesNothing()
    {
        PlayerPrefs.SetInt("LockedLevel2", 1);
        // (440, 220) falls on level 3, which is still locked; (300, 220) falls on the unlocked
        // level 2.
        DrawFrame(click: (440, 220));
        Assert.Null(Application.loadedLevelName);
        DrawFrame(click: (300, 220));
        Assert.Equal("GamePlay", Application.loadedLevelName);
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void EscapeAndBackButtonGoToMainMenu()
    {
        DrawFrame(key: KeyCode.Escape);
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
        Application.loadedLevelName = null;
        DrawFrame(click: (60, 100));
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
    }

    [Fact]
    public void LayoutScalesFromReferenceToScreen()
    {
        foreach (int value in new[] { 1, 33, 50, 80, 90, 150, 190, 320, 410, 480 })
            Assert.Equal(value, menu.GetHeight(value));
        foreach (int value in new[] { 1, 3, 33, 40, 63, 90, 140, 560, 600, 800 })
            Assert.Equal(value, menu.GetWidth(value));
        Screen.SetResolution(1920, 1080, true);
        // 140*1920/800 = 336; 190*1080/480 = 427.5, which the test expects as 427.
        Assert.Equal(336, menu.GetWidth(140));
        Assert.Equal(427, menu.GetHeight(190));
        Assert.Equal(72, menu.GetFontSize(15));
    }

    [Fact]
    public void StartLevelLoadsInBackgroundWithProgressBarAndLoadingImage()
    {
        Material bar = new GameObject("ProgressBar").AddComponent<Renderer>().material;
        menu.StartCoroutine(menu.startLevel(2));
        var progress = new List<float>();
        // The 100-frame cap ends the loop if the bar never reaches 1.
        for (int frame = 0; frame < 100 && progress.LastOrDefault() < 1; frame++)
        {
            Assert.Single(X(DrawFrame(), "loading"));
            progress.Add(bar.GetFloat("_Progress"));
        }
        Assert.True(progress.Count > 1);
        // Equal to its sorted distinct values only if the bar rose in every frame.
        Assert.Equal(progress.Distinct().OrderBy(value => value), progress);
        Assert.Equal(1, progress.Last());
        Assert.Equal(2, Application.loadedLevel);
    }
}
