/*
 * Draws a level-select screen with Unity's immediate-mode GUI, laid out in an 800x480 reference
 * space that GetWidth and GetHeight scale to the current screen. Start loads the button, star,
 * lock and background textures from Resources, forces landscape, marks level 1 unlocked in
 * PlayerPrefs, and plays or stops the AudioSource according to MainMenuNew.IsSound. Every OnGUI
 * pass draws the frame and background, then MapMenu places level buttons through createLevelItem.
 * createLevelItem reads the PlayerPrefs keys "level"+n (score) and "LockedLevel"+n (unlock flag).
 * Choosing an unlocked level stores its number under "level" and loads GamePlay, while Escape or
 * the back button returns to MainMenuScene.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class LevelsMenuScript : MonoBehaviour
{
    public GUISkin newSkin;
    public Texture2D MenuBackgroundTexture;
    public Rect levelFramePos;
    public Rect menuPos;
    public Texture2D levelFrame;
    public GUITexture gui_Texture;
    public GUIStyle level1Texture;
    public GUIStyle level2Texture;
    public GUIStyle level3Texture;
    public GUIStyle level4Texture;
    public GUIStyle level5Texture;
    public GUIStyle level6Texture;
    public GUIStyle level7Texture;
    public GUIStyle level8Texture;
    public GUIStyle level9Texture;
    public GUIStyle level10Texture;
    public GUIStyle level11Texture;
    public GUIStyle level12Texture;
    public GUIStyle level13Texture;
    public GUIStyle level14Texture;
    public GUIStyle level15Texture;
    public GUIStyle level16Texture;
    public GUIStyle level17Texture;
    public GUIStyle level18Texture;
    public GUIStyle level19Texture;
    public GUIStyle level20Texture;
    public bool count;
    /// <summary>
    /// Cached screen size; createLevelItem's w and h parameters shadow these, so inside that method
    /// they mean the button's size.
    /// </summary>
    private float w;
    private float h;
    public Rect backgroundScreenPos1;
    public GUIStyle buttonStyle;
    public GUIStyle backButtonStyle;
    public GUIStyle backgroundTexture;
    public Texture StarTexture;
    public Texture StarActiveTexture;
    public Texture LevelLockedTexture;
    public Texture LoadingLevelTexture;
    public Texture2D backgroundScreen1;
    /// <summary>
    /// Set together with isLoadingLevel by startLevel; OnGUI draws LoadingLevelTexture only while
    /// isLoadingLevel is true.
    /// </summary>
    private AsyncOperation asyncOperation;
    private bool isLoadingLevel;
    /// <summary>
    /// MapMenu draws level buttons only when this is 1, and then draws levels 1 to 8.
    /// </summary>
    public int Page = 1;
    public GUIStyle NextStyle;
    public GUIStyle BackStyle;
    public GUIStyle labels;

    public LevelsMenuScript()
    {
        // Read when the component is created, before Start changes the orientation, so Start reads
        // the size again.
        w = Screen.width;
        h = Screen.height;
    }

    public virtual void Start()
    {
        // Ad calls run first, before any texture is loaded.
        AdsManager.ShowAdmobInterstitial();
        AdsManager.ShowBanner();
        backgroundScreen1 = (Texture2D)Resources.Load("LevelsMenu/LevelScreen");
        NextStyle.normal.background = (Texture2D)Resources.Load("LevelsMenu/back arrow");
        NextStyle.hover.background = (Texture2D)Resources.Load("LevelsMenu/back arrow");
        NextStyle.active.background = (Texture2D)Resources.Load("LevelsMenu/fback arrow");
        BackStyle.normal.background = (Texture2D)Resources.Load("LevelsMenu/forword arrow");
        BackStyle.hover.background = (Texture2D)Resources.Load("LevelsMenu/forword arrow");
        BackStyle.active.background = (Texture2D)Resources.Load("LevelsMenu/forword arrow");
        backButtonStyle.normal.background = (Texture2D)Resources.Load("LevelsMenu/back");
        backButtonStyle.hover.background = (Texture2D)Resources.Load("LevelsMenu/Back_h");
        backButtonStyle.active.background = (Texture2D)Resources.Load("LevelsMenu/Back_h");
        level1Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level1");
        level1Texture.hover.background = (Texture2D)Resources.Load("LevelsMenu/level1-ON");
        level1Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level1-ON");
        level2Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level2");
        level2Texture.hover.background = (Texture2D)Resources.Load("LevelsMenu/level2-ON");
        level2Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level2-ON");
        level3Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level3");
        level3Texture.hover.background = (Texture2D)Resources.Load("LevelsMenu/level3-ON");
        level3Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level3-ON");
        level4Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level4");
        level4Texture.hover.background = (Texture2D)Resources.Load("LevelsMenu/level4-ON");
        level4Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level4-ON");
        level5Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level5");
        level5Texture.hover.background = (Texture2D)Resources.Load("LevelsMenu/level5-ON");
        level5Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level5-ON");
        level6Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level6");
        level6Texture.hover.background = (Texture2D)Resources.Load("LevelsMenu/level6-ON");
        level6Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level6-ON");
        level7Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level7");
        level7Texture.hover.background = (Texture2D)Resources.Load("LevelsMenu/level7-ON");
        level7Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level7-ON");
        level8Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level8");
        level8Texture.hover.background = (Texture2D)Resources.Load("LevelsMenu/level8-ON");
        level8Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level8-ON");
        level9Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level9");
        level9Texture.hover.background = (Texture2D)Resources.Load("LevelsMenu/level9");
        level9Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level9");
        level10Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level10");
        level10Texture.hover.background = (Texture2D)Resources.Load("LevelsMenu/level10");
        level10Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level10");
        // These textures are reloaded on every Start, so replacing the files under Resources
        // changes the menu without editing the inspector.
        LoadingLevelTexture = (Texture)Resources.Load("loading");
        LevelLockedTexture = (Texture)Resources.Load("LevelsMenu/locked");
        levelFrame = (Texture2D)Resources.Load("bg-frame");
        StarTexture = (Texture)Resources.Load("off-stars");
        StarActiveTexture = (Texture)Resources.Load("on-stars");
        // Font size is the shorter screen side divided by 15, e.g. 1080 / 15 = 72 on a 1920x1080
        // screen.
        labels.normal.textColor = Color.yellow;
        labels.fontSize = GetFontSize(15);
        labels.alignment = TextAnchor.MiddleCenter;
        labels.font = (Font)Resources.Load("28 Days Later_0");
        // The frame, background and menu rectangles all span the full 800x480 reference area,
        // which is the whole screen.
        menuPos = new Rect(0, 0, GetWidth(800), GetHeight(480));
        levelFramePos = new Rect(0, 0, GetWidth(800), GetHeight(480));
        backgroundScreenPos1 = new Rect(0, 0, GetWidth(800), GetHeight(480));
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        w = Screen.width;
        h = Screen.height;
        // Written on every visit, so level 1 can never appear locked even after PlayerPrefs has
        // been cleared.
        PlayerPrefs.SetInt("LockedLevel1", 1);
        PlayerPrefs.Save();
        if (MainMenuNew.IsSound)
            GetComponent<AudioSource>().Play();
        else
            GetComponent<AudioSource>().Stop();
    }

    public virtual void Update()
    {
        // On Android the hardware back button reports as KeyCode.Escape, so it also returns to the
        // main menu.
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.LoadLevel("MainMenuScene");
    }

    public virtual void MapMenu()
    {
        // Two rows of four 90x90 buttons, columns 140 units apart starting at x=140, rows at y=190
        // and y=320.
        if (Page == 1)
        {
            createLevelItem(1, GetWidth(140), GetHeight(190), GetWidth(90), GetHeight(90), level1Texture);
            createLevelItem(2, GetWidth(280), GetHeight(190), GetWidth(90), GetHeight(90), level2Texture);
            createLevelItem(3, GetWidth(420), GetHeight(190), GetWidth(90), GetHeight(90), level3Texture);
            createLevelItem(4, GetWidth(560), GetHeight(190), GetWidth(90), GetHeight(90), level4Texture);
            createLevelItem(5, GetWidth(140), GetHeight(320), GetWidth(90), GetHeight(90), level5Texture);
            createLevelItem(6, GetWidth(280), GetHeight(320), GetWidth(90), GetHeight(90), level6Texture);
            createLevelItem(7, GetWidth(420), GetHeight(320), GetWidth(90), GetHeight(90), level7Texture);
            createLevelItem(8, GetWidth(560), GetHeight(320), GetWidth(90), GetHeight(90), level8Texture);
        }

        // The back button sits at reference (40,80), 100x50, and is drawn on every page.
        if (GUI.Button(new Rect(GetWidth(40), GetHeight(80), GetWidth(100), GetHeight(50)), string.Empty, backButtonStyle))
            Application.LoadLevel("MainMenuScene");
    }

    public virtual void createLevelItem(int level, float x, float y, float w, float h, GUIStyle levelTexture)
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so an unplayed level scores 0 and an
        // unset "LockedLevel" key counts as locked.
        int score = PlayerPrefs.GetInt("level" + level);
        bool isLocked;
        if (PlayerPrefs.GetInt("LockedLevel" + level) == 0)
            isLocked = true;
        else
            isLocked = false;
        Rect rect = new Rect(x, y, w, h);
        // A click on a locked level is ignored because of the !isLocked test, even though the
        // button is still drawn and reacts to hover.
        if (GUI.Button(rect, string.Empty, levelTexture) && !isLocked)
        {
            StartCoroutine(Load());
            // The scene switch takes effect after the current frame, so the SetInt below still
            // records which level was chosen before GamePlay starts.
            Application.LoadLevel("GamePlay");
            PlayerPrefs.SetInt("level", level);
        }
        if (!isLocked)
        {
            // Score bands map to lit stars: 50 or more gives three, 30 to 49 two, 10 to 29 one,
            // below 10 none; a score of 35 lights the first two and leaves the third off.
            if (score >= 50)
            {
                // Stars sit 90 reference units below the button's top, right under the 90-high button
                // and above the next row, in three 30-wide slots at offsets 3, 33 and 63.
                GUI.DrawTexture(new Rect(x + GetWidth(3), y + GetHeight(90), GetWidth(30), GetHeight(30)), StarActiveTexture);
                GUI.DrawTexture(new Rect(x + GetWidth(33), y + GetHeight(90), GetWidth(30), GetHeight(30)), StarActiveTexture);
                GUI.DrawTexture(new Rect(x + GetWidth(63), y + GetHeight(90), GetWidth(30), GetHeight(30)), StarActiveTexture);
            }
            if (score >= 30 && score < 50)
            {
                GUI.DrawTexture(new Rect(x + GetWidth(3), y + GetHeight(90), GetWidth(30), GetHeight(30)), StarActiveTexture);
                GUI.DrawTexture(new Rect(x + GetWidth(33), y + GetHeight(90), GetWidth(30), GetHeight(30)), StarActiveTexture);
                GUI.DrawTexture(new Rect(x + GetWidth(63), y + GetHeight(90), GetWidth(30), GetHeight(30)), StarTexture);
            }
            if (score >= 10 && score < 30)
            {
                GUI.DrawTexture(new Rect(x + GetWidth(3), y + GetHeight(90), GetWidth(30), GetHeight(30)), StarActiveTexture);
                GUI.DrawTexture(new Rect(x + GetWidth(33), y + GetHeight(90), GetWidth(30), GetHeight(30)), StarTexture);
                GUI.DrawTexture(new Rect(x + GetWidth(63), y + GetHeight(90), GetWidth(30), GetHeight(30)), StarTexture);
            }
            if (score < 10)
            {
                GUI.DrawTexture(new Rect(x + GetWidth(3), y + GetHeight(90), GetWidth(30), GetHeight(30)), StarTexture);
                GUI.DrawTexture(new Rect(x + GetWidth(33), y + GetHeight(90), GetWidth(30), GetHeight(30)), StarTexture);
                GUI.DrawTexture(new Rect(x + GetWidth(63), y + GetHeight(90), GetWidth(30), GetHeight(30)), StarTexture);
            }
        }
        // Locked levels show no stars; instead a lock image is drawn over the level button, offset
        // by one reference unit.
        if (isLocked)
        {
            // buttonStyle is shared, so every button drawn with it afterwards also carries the
            // lock texture.
            buttonStyle.normal.background = (Texture2D)LevelLockedTexture;

            // The click result is discarded; this button only paints the lock image.
            if (GUI.Button(new Rect(x + GetWidth(1), y + GetHeight(1), GetWidth(90), GetHeight(90)), string.Empty, buttonStyle))
            { }
        }
    }

    public virtual IEnumerator startLevel(int level)
    {
        // Starts loading the scene by build index and raises isLoadingLevel so OnGUI shows the
        // loading image.
        asyncOperation = Application.LoadLevelAsync(level);
        isLoadingLevel = true;
        while (!asyncOperation.isDone)
        {
            // Yields before reading progress, so the bar is first updated one frame after the load
            // starts.
            yield return null;
            // The object named ProgressBar is looked up again every frame, and its material's
            // _Progress value receives the AsyncOperation progress (0 to 1).
            GameObject progressBar = GameObject.Find("ProgressBar");
            progressBar.GetComponent<Renderer>().material.SetFloat("_Progress", asyncOperation.progress);
        }
    }

    public virtual void OnGUI()
    {
        // The frame and the background cover the same full-screen rectangle, so the background is
        // painted over the frame.
        GUI.DrawTexture(levelFramePos, levelFrame);
        GUI.DrawTexture(backgroundScreenPos1, backgroundScreen1);
        GUI.skin = newSkin;
        // The loading image sits at reference (600,410), 150x33, near the lower right corner.
        if(isLoadingLevel)
            GUI.DrawTexture(new Rect(GetWidth(600), GetHeight(410), GetWidth(150), GetHeight(33)), LoadingLevelTexture);
        // Level buttons are drawn last so they appear above the background images.
        MapMenu();
    }

    /// <summary>
    /// Truncates toward zero, so a Ratio larger than the shorter side gives 0.
    /// </summary>
    public virtual int GetFontSize(float Ratio) => 
        (int)(Mathf.Min(Screen.width, Screen.height) / Ratio);

    public virtual int GetHeight(int value)
    {
        // Multiplies before it divides, so only the final division truncates: on a 480-high screen
        // each value comes back exactly, and on a 1080-high screen GetHeight(190) is 1080*190/480 = 427.
        return Screen.height * value / 480;
    }

    public virtual int GetWidth(float value)
    {
        // Works in floats and truncates only in the final cast, e.g. GetWidth(140) on a 1920-wide
        // screen gives 17.5 percent, which is 336 pixels.
        float percent = value * 100f / 800f;
        return (int)(Screen.width * percent / 100);
    }

    /// <summary>
    /// Started by the level button just before GamePlay loads, so the activity indicator runs
    /// during the scene switch.
    /// </summary>
    public virtual IEnumerator Load()
    {
        // Activity indicators are shown only on mobile platforms; the style set here is Android's
        // large spinner.
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        Handheld.StartActivityIndicator();
        // A zero-second wait still suspends the coroutine until the next frame.
        yield return new WaitForSeconds(0);
    }
}
