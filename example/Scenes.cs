/*
 * Builds the four scenes in code, one builder each, registered under the names Splash, Loading,
 * Menu and Game. Every builder creates GameObjects through Obj or Ui, adds components with Add and
 * fills their serialized fields by reflection through Set, passing name and value pairs. UI
 * controls get their listeners as they are created. Because listeners and fields point at
 * components, a component is added before the controls that call it, and fields that refer to
 * objects made later are filled with a final Set. Only the Game builder fills Actions, which
 * Program.Run looks up by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BradeVio;
using Solvitro;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The four scenes as Unity's scene files would hold them: objects, their scripts with the
    /// serialized fields set, and the UI events and input actions wired as in the editor. Art is a
    /// blank placeholder.
    /// </summary>
    public static class Scenes
    {
        /// <summary>The game scene's input actions by name.</summary>
        public static readonly Dictionary<string, Action<InputAction.CallbackContext>> Actions = new();

        public static void Add()
        {
            // The splash scene holds a single object carrying its SplashUI script.
            AddScene("Splash", () => Add<SplashUI>(Obj("SplashUI")));
            AddScene("Loading", BuildLoading);
            AddScene("Menu", BuildMenu);
            AddScene("Game", BuildGame);
        }

        private static void AddScene(string name, Action build)
        {
            // Each build clears Actions first, so delegates bound to the previous scene's objects
            // are dropped before the new scene adds its own.
            Engine.AddScene(name, () =>
            {
                Actions.Clear();
                build();
            });
        }

        private static void BuildLoading()
        {
            GameObject canvas = Ui("LoadingCanvas");
            LoadingUI loadingUI = Add<LoadingUI>(canvas);
            // The loading bar's listener is bound to the LoadingUI added just above; the three
            // carousel images start inactive.
            Set(loadingUI,
                "_loadingBar", Slider("LoadingBar", canvas, loadingUI.LoadingBar_OnValueChanged),
                "_loadingIcon", Ui("LoadingIcon", canvas).transform,
                "_loadingText", Text("LoadingText", canvas, "loading", new Color(1f, 1f, 1f, 0.5f)),
                "_images", Enumerable.Range(1, 3).Select(i => Ui("Image" + i, canvas, false).transform).ToArray(),
                "_progressMultiplier", 0.9f, "_loadingBarSpeed", 0.05f, "_iconRotateAngle", 2f, "_carouselDelay", 3f);

            GameObject inputCheck = Obj("LoadingInputCheck");
            // The inner Add runs first, so LoaderCallback already sits on the same object when
            // LoadingInputCheck receives it.
            Add<LoadingInputCheck>(inputCheck, "_loaderCallback", Add<LoaderCallback>(inputCheck));
        }

        private static void BuildMenu()
        {
            // The MainCamera tag is the one Unity's Camera.main looks for.
            Add<Camera>(Obj("MainCamera")).gameObject.tag = "MainCamera";
            // Built before the graphics panel, whose toggles bind to this volume's setters.
            GlobalVolume globalVolume = BuildGlobalVolume();

            GameObject canvas = Ui("Canvas");
            // Added early because the title buttons bind to its panel-switching methods.
            MainMenuUI mainMenu = Add<MainMenuUI>(canvas);

            GameObject title = Ui("TitlePanel", canvas);
            TitlePanel titlePanel = Add<TitlePanel>(title);
            // Four buttons in rows 0 to 3, each bound to one handler on TitlePanel or MainMenuUI.
            TitleMenuButton[] titleButtons =
            {
                TitleButton("StartButton", "start", titlePanel, 0, titlePanel.LoadGameScene),
                TitleButton("SettingsButton", "settings", titlePanel, 1, mainMenu.EnableSettingsPanel),
                TitleButton("LeaderboardButton", "leaderboard", titlePanel, 2, mainMenu.EnableLeaderboardPanel),
                TitleButton("QuitButton", "quit", titlePanel, 3, mainMenu.CloseApplication),
            };

            // The tabs are built before the settings panel's script, so they wake first and load
            // their saved values; the panel then shows the display tab alone.
            GameObject settings = Ui("SettingsPanel", canvas, false);
            DisplayPanel displayPanel = BuildDisplayPanel(settings);
            GraphicsPanel graphicsPanel = BuildGraphicsPanel(settings, globalVolume);
            AudioPanel audioPanel = BuildAudioPanel(settings);
            SettingsPanel settingsPanel = Add<SettingsPanel>(settings);
            // The tab buttons bind to settingsPanel's methods, so they are made only after that
            // component exists. The input and credits panels are bare UI objects with no script.
            Set(settingsPanel,
                "_displayPanel", displayPanel.transform, "_graphicsPanel", graphicsPanel.transform, "_audioPanel", audioPanel.transform,
                "_inputPanel", Ui("InputPanel", settings).transform, "_creditsPanel", Ui("CreditsPanel", settings).transform,
                "_displayButton", Button("DisplayButton", settings, settingsPanel.EnableDisplayPanel),
                "_graphicsButton", Button("GraphicsButton", settings, settingsPanel.EnableGraphicsPanel),
                "_audioButton", Button("AudioButton", settings, settingsPanel.EnableAudioPanel),
                "_inputButton", Button("InputButton", settings, settingsPanel.EnableInputPanel),
                "_creditsButton", Button("CreditsButton", settings, settingsPanel.EnableCreditsPanel));
            // One click runs the three save handlers in the order display, graphics, audio.
            Button("SaveButton", settings, displayPanel.SaveDisplayPrefs, graphicsPanel.SaveGraphicsPrefs, audioPanel.SaveAudioPrefs);
            Button("SettingsBackButton", settings, mainMenu.EnableTitlePanel);

            GameObject leaderboard = Ui("LeaderboardPanel", canvas, false);
            // The row template lives under its own inactive Prefabs object, so Show and
            // GameObject.Find do not reach it.
            Add<LeaderboardPanelUI>(leaderboard, "_runUiPrefab", BuildRunPrefab(), "_scvContent", Ui("Content", leaderboard).transform);
            Button("LeaderboardBackButton", leaderboard, mainMenu.EnableTitlePanel);

            // Set last because these fields refer to panels and buttons made after the components
            // were added.
            Set(mainMenu, "_settingsPanel", settings.transform, "_titlePanel", title.transform, "_leaderboardPanel", leaderboard.transform);
            Set(titlePanel, "_displayPanel", displayPanel, "_titleMenuButtons", titleButtons,
                "_fullOpacity", new Color(1f, 1f, 1f, 1f), "_halfOpacity", new Color(1f, 1f, 1f, 0.5f));
        }

        private static TitleMenuButton TitleButton(string name, string label, TitlePanel titlePanel, int row, Action onClick)
        {
            Button button = Button(name, titlePanel.gameObject, onClick);
            // Rows stack 60 units apart at x -40, so row 2 sits at (-40, -120, 0).
            button.transform.localPosition = new Vector3(-40f, -60f * row, 0f);
            // The Image goes on the button's own object; the label is a child text object named
            // after the button.
            return Add<TitleMenuButton>(button.gameObject, "_titlePanel", titlePanel,
                "_backgroundImage", Add<Image>(button.gameObject), "_text", Text(name + "Text", button.gameObject, label));
        }

        private static DisplayPanel BuildDisplayPanel(GameObject settings)
        {
            GameObject panel = Ui("DisplayPanel", settings);
            // Added before its controls so the dropdowns and toggle can bind to its methods.
            DisplayPanel displayPanel = Add<DisplayPanel>(panel);
            return Set(displayPanel,
                "_displayModeDropdown", Dropdown("DisplayModeDropdown", panel, displayPanel.SetDisplayMode),
                "_vSyncToggle", Toggle("VsyncToggle", panel, displayPanel.SetVsync),
                "_framerateDropdown", Dropdown("FramerateDropdown", panel, displayPanel.SetFramerate));
        }

        private static GraphicsPanel BuildGraphicsPanel(GameObject settings, GlobalVolume volume)
        {
            GameObject panel = Ui("GraphicsPanel", settings);
            // The toggles follow the same order as GraphicsSettings' keys, and each calls a
            // GlobalVolume setter directly as it changes.
            return Add<GraphicsPanel>(panel,
                "_antiAliasingToggle", Toggle("AntiAliasingToggle", panel, volume.SetAntiAliasing),
                "_bloomToggle", Toggle("BloomToggle", panel, volume.SetBloom),
                "_chromaticAberrationToggle", Toggle("ChromaticAberrationToggle", panel, volume.SetChromaticAberration),
                "_depthOfFieldToggle", Toggle("DepthOfFieldToggle", panel, volume.SetDepthOfField),
                "_filmGrainToggle", Toggle("FilmGrainToggle", panel, volume.SetFilmGrain),
                "_lensDistortionToggle", Toggle("LensDistortionToggle", panel, volume.SetLensDistortion),
                "_motionBlurToggle", Toggle("MotionBlurToggle", panel, volume.SetMotionBlur),
                "_shadowsToggle", Toggle("ShadowsToggle", panel, volume.SetShadows),
                "_tonemappingToggle", Toggle("TonemappingToggle", panel, volume.SetTonemapping),
                "_vignetteToggle", Toggle("VignetteToggle", panel, volume.SetVignette));
        }

        private static AudioPanel BuildAudioPanel(GameObject settings)
        {
            GameObject panel = Ui("AudioPanel", settings);
            // These sliders get no listener here.
            return Add<AudioPanel>(panel,
                "_masterVolumeSlider", Slider("MasterVolumeSlider", panel), "_sfxSlider", Slider("SfxSlider", panel),
                "_musicSlider", Slider("MusicSlider", panel), "_uiSoundsSlider", Slider("UiSoundsSlider", panel));
        }

        private static RectTransform BuildRunPrefab()
        {
            GameObject row = Ui("RunUI", Obj("Prefabs", null, false));
            Add<RunUI>(row, "_nameText", Text("Name", row, ""), "_rankText", Text("Rank", row, ""), "_scoreText", Text("Score", row, ""));
            // The cast holds because Ui creates the object with a RectTransform.
            return (RectTransform)row.transform;
        }

        private static GlobalVolume BuildGlobalVolume()
        {
            GameObject gameObject = Obj("GlobalVolume");
            // The profile gets nine overrides; anti-aliasing, the tenth graphics setting, has
            // none. The Volume is added before GlobalVolume on the same object.
            VolumeProfile profile = Add<Volume>(gameObject).profile;
            profile.Add<Bloom>();
            profile.Add<ChromaticAberration>();
            profile.Add<DepthOfField>();
            profile.Add<FilmGrain>();
            profile.Add<LensDistortion>();
            profile.Add<MotionBlur>();
            profile.Add<ShadowsMidtonesHighlights>();
            profile.Add<Tonemapping>();
            profile.Add<Vignette>();
            return Add<GlobalVolume>(gameObject);
        }

        private static void BuildGame()
        {
            // Every template hangs under this inactive root, so the templates stay inactive in the
            // scene.
            GameObject prefabs = Obj("Prefabs", null, false);
            Transform explosion = Obj("Explosion", prefabs).transform;
            Transform smallExplosion = Obj("SmallExplosion", prefabs).transform;

            GameObject laser = Obj("Laser", prefabs);
            Add<Collider>(laser, "radius", 1f);
            Add<Laser>(laser, "_speed", 60f, "_lifetime", 5f, "_damage", 10);

            // The enemy template is a non-player ship with 30 maximum health, against the player's
            // 100, sharing the laser and explosion templates.
            Ship enemyShip = BuildShip("EnemyShip", prefabs, false, 30, laser.transform, explosion);
            // The AI fires through the enemy's own ShipProjectiles, which BuildShip puts on the
            // ship's root object.
            Add<EnemyShipAI>(enemyShip.gameObject, "_shipProjectiles", enemyShip.GetComponent<ShipProjectiles>(), "_fireDelay", 3f);

            GameObject blackHole = Obj("BlackHole", prefabs);
            Add<Collider>(blackHole, "radius", 5f);
            Add<BlackHole>(blackHole, "_distortion", Obj("Distortion", blackHole).transform);

            Add<GameManager>(Obj("GameManager"));

            GameObject audio = Obj("AudioManager");
            // Both AudioSources sit on one object. Only the music source gets a clip; the effect
            // clips are separate fields.
            Add<AudioManager>(audio, "_sfxSource", Add<AudioSource>(audio), "_musicSource", Add<AudioSource>(audio, "clip", Clip("Music")),
                "_smallExplosionClip", Clip("SmallExplosion"), "_healthCollectClip", Clip("HealthCollect"),
                "_powerupClip", Clip("Powerup"), "_powerdownClip", Clip("Powerdown"));

            InputManager inputManager = Add<InputManager>(Obj("InputManager"), "_mouseDepth", 50f);

            GameObject player = Obj("Player");
            // The player's ship is a child of Player, and the main camera and spawner become
            // children of that ship, so they move with it.
            Ship ship = BuildShip("PlayerShip", player, true, 100, laser.transform, explosion);
            ShipVisual shipVisual = ship.gameObject.GetComponentInChildren<ShipVisual>();
            GameObject mainCamera = Obj("MainCamera", ship.gameObject);
            mainCamera.tag = "MainCamera";
            // Places the camera 3 units up and 15 back from the ship in its local space.
            mainCamera.transform.localPosition = new Vector3(0f, 3f, -15f);
            Add<Camera>(mainCamera);
            // The fields pair a radius with a delay range: asteroids within 100 every 1 to 3,
            // powerups within 30 every 5 to 10, black holes within 100 every 20 to 40, and at most
            // 3 enemies within 80.
            Add<EntitySpawner>(Obj("EntitySpawner", ship.gameObject),
                "_spawnEnemyShips", true, "_enemyShipPrefab", enemyShip.transform, "_shipSpawnRadius", 80f, "_maxEnemies", 3,
                "_spawnAsteroids", true, "_redAsteroidPrefab", BuildAsteroid("RedAsteroid", prefabs, smallExplosion),
                "_blueAsteroidPrefab", BuildAsteroid("BlueAsteroid", prefabs, smallExplosion),
                "_asteroidSpawnRadius", 100f, "_asteroidMinDelay", 1f, "_asteroidMaxDelay", 3f,
                "_spawnPowerups", true, "_forcefieldPowerupPrefab", BuildPowerup("ForcefieldPowerup", prefabs, "_isForcefield", true),
                "_healthPowerupPrefab", BuildPowerup("HealthPowerup", prefabs, "_health", 30),
                "_powerupSpawnRadius", 30f, "_powerupMinDelay", 5f, "_powerupMaxDelay", 10f,
                "_spawnBlackHoles", true, "_blackHolePrefab", blackHole.transform,
                "_blackHoleSpawnRadius", 100f, "_blackHoleMinDelay", 20f, "_blackHoleMaxDelay", 40f);
            // Player is added once the ship exists, so it can take both the Ship and its
            // ShipVisual.
            Add<Player>(player, "_ship", ship, "_shipVisual", shipVisual);

            GameObject minimapCamera = Obj("MinimapCamera");
            Add<Camera>(minimapCamera);
            Add<MinimapCamera>(minimapCamera);
            // The game scene builds its own global volume with the same nine overrides as the
            // menu.
            BuildGlobalVolume();

            GameObject hud = Ui("HUD");
            GameObject minimap = Ui("Minimap", hud);
            Add<MinimapUI>(minimap, "_coordinates", Text("Coordinates", minimap, ""), "_border", Ui("Border", minimap).transform);
            GameObject crosshair = Ui("Crosshair", hud);
            Add<CrosshairUI>(crosshair);
            // A separate volume holding only a vignette, handed to the HUD.
            Volume takeDamageVolume = Add<Volume>(Obj("TakeDamageVolume", hud));
            takeDamageVolume.profile.Add<Vignette>();
            // The score text starts as eight zeros.
            Add<HudUi>(hud, "_scoreText", Text("ScoreText", hud, "00000000"), "_minimap", minimap.transform, "_crosshair", crosshair.transform,
                "_healthSlider", Slider("HealthSlider", hud), "_takeDamageVolume", takeDamageVolume);

            // The fire actions use the player's ShipProjectiles, not the enemy template's.
            ShipProjectiles projectiles = ship.GetComponent<ShipProjectiles>();
            Actions["Move"] = inputManager.Move;
            Actions["Turbo"] = inputManager.Turbo;
            Actions["FireLeft"] = projectiles.TryFireLeftProjectile;
            Actions["FireRight"] = projectiles.TryFireRightProjectile;
            Actions["BarrelRoll"] = shipVisual.StartBarrelRoll;
        }

        /// <summary>
        /// The ship's object holds its Rigidbody and scripts; its collider, tagged Ship, sits on the
        /// visual child with the laser spawn points, trails and forcefield.
        /// </summary>
        private static Ship BuildShip(string name, GameObject parent, bool isPlayer, int maxHealth, Transform laser, Transform explosion)
        {
            GameObject root = Obj(name, parent);
            Add<Rigidbody>(root, "mass", 10f, "drag", 1f);
            GameObject visual = Obj(name + "Visual", root);
            visual.tag = "Ship";
            Add<Collider>(visual, "radius", 2f);
            // The same material instance serves as the renderer's material and as ShipVisual's
            // base, with a separate "Damaged" one beside it.
            Material baseMaterial = new() { name = "Base" };
            Add<Renderer>(visual, "material", baseMaterial);

            // Ship is added first because ShipVisual, ShipHealth and ShipProjectiles take it as a
            // field; Ship's own health and physics links are set once those exist.
            Ship ship = Add<Ship>(root, "_isPlayer", isPlayer);
            ShipVisual shipVisual = Add<ShipVisual>(visual, "_ship", ship, "_moveSpeed", 10f,
                "_baseMaterial", baseMaterial, "_damagedMaterial", new Material { name = "Damaged" },
                "_leftTurboTrail", Obj("LeftTurboTrail", visual, false), "_rightTurboTrail", Obj("RightTurboTrail", visual, false),
                "_leftEngineTrail", Obj("LeftEngineTrail", visual, false), "_rightEngineTrail", Obj("RightEngineTrail", visual, false),
                "_middleEngineTrail", Obj("MiddleEngineTrail", visual, false),
                "_explosion", explosion, "_forcefield", Obj("Forcefield", visual, false).transform);
            Set(ship, "_shipHealth", Add<ShipHealth>(root, "_ship", ship, "_shipVisual", shipVisual, "_maxHealth", maxHealth),
                "_shipPhysics", Add<ShipPhysics>(root));
            // The spawn points sit 2 units to the left and right of the visual and 3 units ahead
            // of it.
            Add<ShipProjectiles>(root, "_ship", ship, "_laserPrefab", laser,
                "_leftProjectileSpawnPoint", Point("LeftSpawnPoint", visual, new Vector3(-2f, 0f, 3f)),
                "_rightProjectileSpawnPoint", Point("RightSpawnPoint", visual, new Vector3(2f, 0f, 3f)));
            return ship;
        }

        private static Transform BuildAsteroid(string name, GameObject prefabs, Transform smallExplosion)
        {
            GameObject asteroid = Obj(name, prefabs);
            Add<Collider>(asteroid, "radius", 1f);
            // The Rigidbody is added inside the call, so Asteroid gets the one on its own object.
            return Add<Asteroid>(asteroid, "_smallExplosion", smallExplosion, "_rb", Add<Rigidbody>(asteroid, "drag", 1f)).transform;
        }

        private static Transform BuildPowerup(string name, GameObject prefabs, params object[] fields)
        {
            GameObject powerup = Obj(name, prefabs);
            Add<Collider>(powerup, "radius", 1.5f);
            // The fields go straight to Powerup, so each powerup passes its own pairs, such as
            // _health 30 or _isForcefield true.
            return Add<Powerup>(powerup, fields).transform;
        }

        private static GameObject Obj(string name, GameObject parent = null, bool active = true)
        {
            return Place(new GameObject(name), parent, active);
        }

        private static GameObject Ui(string name, GameObject parent = null, bool active = true)
        {
            // Created with a RectTransform, so Show treats it as a UI object.
            return Place(new GameObject(name, typeof(RectTransform)), parent, active);
        }

        private static GameObject Place(GameObject gameObject, GameObject parent, bool active)
        {
            // A null parent gives a null transform, leaving the object at the scene root.
            gameObject.transform.parent = parent?.transform;
            // Set after parenting; an active child under an inactive parent is still not active in
            // the hierarchy.
            gameObject.SetActive(active);
            return gameObject;
        }

        private static Transform Point(string name, GameObject parent, Vector3 localPosition)
        {
            Transform point = Obj(name, parent).transform;
            point.localPosition = localPosition;
            return point;
        }

        /// <summary>
        /// A clip carrying only its name.
        /// </summary>
        private static AudioClip Clip(string name) => new() { name = name };

        private static TMP_Text Text(string name, GameObject parent, string text, Color? color = null)
        {
            // Color defaults to white when none is given.
            return Add<TextMeshProUGUI>(Ui(name, parent), "text", text, "color", color ?? Color.white);
        }

        private static Button Button(string name, GameObject parent, params Action[] onClick)
        {
            Button button = Add<Button>(Ui(name, parent));
            // Listeners are added in argument order, so they run in that order on a click.
            foreach (Action call in onClick) button.onClick.AddListener(call);
            return button;
        }

        private static Slider Slider(string name, GameObject parent, Action<float> onValueChanged = null)
        {
            Slider slider = Add<Slider>(Ui(name, parent));
            // The listener is optional; the audio sliders pass none.
            if (onValueChanged != null) slider.onValueChanged.AddListener(onValueChanged);
            return slider;
        }

        private static Toggle Toggle(string name, GameObject parent, Action<bool> onValueChanged)
        {
            Toggle toggle = Add<Toggle>(Ui(name, parent));
            toggle.onValueChanged.AddListener(onValueChanged);
            return toggle;
        }

        private static TMP_Dropdown Dropdown(string name, GameObject parent, Action<int> onValueChanged)
        {
            TMP_Dropdown dropdown = Add<TMP_Dropdown>(Ui(name, parent));
            dropdown.onValueChanged.AddListener(onValueChanged);
            return dropdown;
        }

        /// <summary>
        /// Fields are set right after AddComponent, through Set with T as the added type.
        /// </summary>
        private static T Add<T>(GameObject gameObject, params object[] fields) where T : Component, new()
        {
            return Set(gameObject.AddComponent<T>(), fields);
        }

        /// <summary>Sets serialized fields by name, in pairs of name and value.</summary>
        private static T Set<T>(T component, params object[] fields)
        {
            // Names sit at even indexes with each value right after: ("_speed", 60f, "_lifetime",
            // 5f) sets two fields.
            for (int i = 0; i < fields.Length; i += 2)
            {
                // The lookup runs on the static type T, public or not. Fields private to a base
                // class are not found this way, and properties are never looked up.
                FieldInfo field = typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // The value must fit the field's type: 10 works for an int field, 10f does not.
                field.SetValue(component, fields[i + 1]);
            }
            return component;
        }
    }
}
