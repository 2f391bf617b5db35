/*
 * Checks the menu flow and its settings; each test loads its own scene, drives buttons, toggles,
 * sliders and dropdowns through scripted Run commands, then asserts on what Find returns, scene
 * names, engine settings and printed sound lines. Persistence is tested by saving, loading the
 * Menu scene again and reading the controls or applied values, and graphics and audio choices are
 * followed into the Game scene. Panels and Tabs keep the names of a fixed list that Find returns,
 * so a one-element result means exactly one is showing.
 */
using System.Linq;
using BradeVio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests : SceneTest
    {
        [Fact]
        public void SplashMovesToTheMenuThroughTheLoadingScreenAfterTwelveSeconds()
        {
            Load("Splash");
            // The switch must come between 11.9 and 12.1 seconds; the Loading scene then needs
            // three seconds before space moves on.
            Run("wait 11.9");
            Assert.Equal("Splash", Engine.SceneName);

            Run("wait 0.2");
            Assert.Equal("Loading", Engine.SceneName);

            Run("wait 3", "key space");
            Assert.Equal("Menu", Engine.SceneName);
        }

        [Fact]
        public void LoadingScreenFillsTurnsAndListensForSpaceOnlyOnceFull()
        {
            Load("Menu");
            Run("click StartButton", "wait 0.2");
            float bar = Get<Slider>("LoadingBar").value;
            // After 0.2 s the bar is partway, between 0.01 and 0.5, the icon has turned and the
            // prompt still reads loading.
            Assert.InRange(bar, 0.01f, 0.5f);
            Assert.NotEqual(0f, Find("LoadingIcon").transform.localEulerAngles.z);
            Assert.Equal("loading", Text("LoadingText"));

            // Space before the bar is full is ignored, so the scene stays Loading.
            Run("key space");
            Assert.Equal("Loading", Engine.SceneName);

            Run("wait 3");
            // Once full, the first image gives way to the second and the prompt asks for space.
            Assert.Null(Find("Image1"));
            Assert.NotNull(Find("Image2"));
            Assert.Equal("press spacebar to continue", Text("LoadingText"));

            Run("key space");
            Assert.Equal("Game", Engine.SceneName);
        }

        [Fact]
        public void MainMenuShowsOnePanelAtATimeAndQuits()
        {
            Load("Menu");
            Run("click SettingsButton");
            Assert.Equal(new[] { "SettingsPanel" }, Panels());

            Run("click SettingsBackButton", "click LeaderboardButton");
            Assert.Equal(new[] { "LeaderboardPanel" }, Panels());

            Run("click LeaderboardBackButton");
            Assert.Equal(new[] { "TitlePanel" }, Panels());

            Run("click QuitButton");
            Assert.True(Engine.HasQuit);
        }

        private static string[] Panels() => new[] { "TitlePanel", "SettingsPanel", "LeaderboardPanel" }.Where(name => Find(name) != null).ToArray();

        [Fact]
        public void TitleButtonsHighlightOnHoverAndStartOpensTheGame()
        {
            Load("Menu");
            Run("hover StartButton");
            // Hovering moves the button from x -40 to -90 and raises its image alpha from 0.5 to
            // 1; leaving reverses both.
            Assert.Equal(-90f, ((RectTransform)Find("StartButton").transform).anchoredPosition.x);
            Assert.Equal(1f, Get<Image>("StartButton").color.a);

            Run("leave StartButton");
            Assert.Equal(-40f, ((RectTransform)Find("StartButton").transform).anchoredPosition.x);
            Assert.Equal(0.5f, Get<Image>("StartButton").color.a);

            Run("click StartButton", "wait 3", "key space");
            Assert.Equal("Game", Engine.SceneName);
        }

        [Fact]
        public void SavedDisplaySettingsAreAppliedWhenTheMenuOpens()
        {
            Load("Menu");
            Run("click SettingsButton", "set VsyncToggle false", "set FramerateDropdown 2", "set DisplayModeDropdown 2", "click SaveButton");
            // The live values are overwritten so the next load can pass only by reapplying the
            // saved ones: framerate option 2 maps to 30 fps and display mode 2 to Windowed.
            Application.targetFrameRate = -1;
            QualitySettings.vSyncCount = 1;
            Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;

            Load("Menu");
            Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);
            Assert.Equal(0, QualitySettings.vSyncCount);
            Assert.Equal(30, Application.targetFrameRate);
        }

        [Fact]
        public void SettingsTabsShowOneAtATimeWithTheOpenTabSelected()
        {
            Load("Menu");
            Run("click SettingsButton");
            Assert.Equal(new[] { "DisplayPanel" }, Tabs());
            // Opening settings selects the Display tab's button; each tab click must show only its
            // panel and select its button, ending back on Display.
            Assert.Equal("DisplayButton", EventSystem.current.currentSelectedGameObject.name);

            foreach (string tab in new[] { "Graphics", "Audio", "Input", "Credits", "Display" })
            {
                Run($"click {tab}Button");
                Assert.Equal(new[] { tab + "Panel" }, Tabs());
                Assert.Equal(tab + "Button", EventSystem.current.currentSelectedGameObject.name);
            }
        }

        private static string[] Tabs() => new[] { "DisplayPanel", "GraphicsPanel", "AudioPanel", "InputPanel", "CreditsPanel" }.Where(name => Find(name) != null).ToArray();

        [Fact]
        public void DisplaySettingsLockTheFramerateUnderVsyncAndAreSavedAndLoaded()
        {
            Load("Menu");
            Run("click SettingsButton");
            Assert.True(Get<Toggle>("VsyncToggle").isOn);
            // With vsync on, the framerate dropdown is locked and a request for index 2 ends at
            // index 1.
            Assert.False(Get<TMPro.TMP_Dropdown>("FramerateDropdown").interactable);
            Run("set FramerateDropdown 2");
            Assert.Equal(1, Get<TMPro.TMP_Dropdown>("FramerateDropdown").value);

            Run("set VsyncToggle false", "set FramerateDropdown 0", "set DisplayModeDropdown 0");
            // With vsync off, framerate option 0 gives 120 fps and display mode 0 exclusive full
            // screen at once, before any save.
            Assert.Equal(120, Application.targetFrameRate);
            Assert.Equal(FullScreenMode.ExclusiveFullScreen, Screen.fullScreenMode);
            Run("click SaveButton");

            Load("Menu");
            Run("click SettingsButton");
            Assert.False(Get<Toggle>("VsyncToggle").isOn);
            Assert.Equal(0, Get<TMPro.TMP_Dropdown>("FramerateDropdown").value);
            Assert.Equal(0, Get<TMPro.TMP_Dropdown>("DisplayModeDropdown").value);
        }

        [Fact]
        public void GraphicsSettingsApplyToTheVolumeAndCameraAndLastIntoTheGame()
        {
            Load("Menu");
            Run("click SettingsButton", "click GraphicsButton", "set BloomToggle false", "set AntiAliasingToggle false");
            // Turning off anti-aliasing and bloom applies at once to the camera and the global
            // volume; after saving, the Game scene starts with both off while the vignette stays
            // active and untouched toggles stay on.
            Assert.False(Camera.main.allowMSAA);
            Assert.False(Bloom().active);
            Run("click SaveButton");

            Load("Menu");
            Run("click SettingsButton", "click GraphicsButton");
            Assert.False(Get<Toggle>("BloomToggle").isOn);
            Assert.True(Get<Toggle>("ChromaticAberrationToggle").isOn);

            Load("Game");
            Assert.False(Camera.main.allowMSAA);
            Assert.False(Bloom().active);
            Assert.True(Get<UnityEngine.Rendering.Volume>("GlobalVolume").profile.TryGet(out Vignette vignette) && vignette.active);
        }

        private static Bloom Bloom()
        {
            Get<UnityEngine.Rendering.Volume>("GlobalVolume").profile.TryGet(out Bloom bloom);
            return bloom;
        }

        [Fact]
        public void AudioSettingsAreSavedLoadedAndPlayedAt()
        {
            Load("Menu");
            Run("click SettingsButton", "click AudioButton", "set MasterVolumeSlider 0.5", "set SfxSlider 0.4", "set MusicSlider 0.8", "set UiSoundsSlider 0.3", "click SaveButton");

            Load("Menu");
            Run("click SettingsButton", "click AudioButton");
            Assert.Equal(new[] { 0.5f, 0.4f, 0.8f, 0.3f },
                new[] { "MasterVolumeSlider", "SfxSlider", "MusicSlider", "UiSoundsSlider" }.Select(name => Get<Slider>(name).value));

            Load("Game");
            AudioManager.Instance.PlaySmallExplosion();
            // Played levels are master times channel: music 0.5 × 0.8 = 0.4 and the small
            // explosion 0.5 × 0.4 = 0.2.
            Assert.Contains("Music plays at volume 0.4", Output);
            Assert.Contains("SmallExplosion plays at volume 0.2", Output);
        }

        [Fact]
        public void LeaderboardListsSavedRunsRankedHighestFirst()
        {
            Load("Menu");
            Run("click LeaderboardButton");
            Assert.Empty(Find("Content").transform.Cast<Transform>());

            foreach ((string name, int score) in new[] { ("ann", 100), ("bob", 300), ("cy", 100), ("di", 200) })
            {
                LeaderboardManager.SaveRun(new Run { Name = name, Score = score });
            }
            Load("Menu");
            Run("click LeaderboardButton");

            string[] rows = Find("Content").transform.Cast<Transform>()
                .Select(row => string.Join(" ", row.Cast<Transform>().Select(cell => cell.GetComponent<TMPro.TMP_Text>().text)))
                .ToArray();
            // Each row joins its cells as name, rank and score; ann and cy tie at 100, with ann,
            // saved first, ranked ahead.
            Assert.Equal(new[] { "bob 1 300", "di 2 200", "ann 3 100", "cy 4 100" }, rows);
        }
    }
}
