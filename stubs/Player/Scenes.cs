// The host's part: the build's scenes (indices 0 to 14) and the asset ResourceConfig with its
// prefabs, built in code as Unity would load them from the project. Missing art is blank: empty
// objects and blank clips.
using System;
using System.Linq;
using CnControls;
using FENTEDOR.Game.DDC;
using PicaVoxel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;

namespace Player
{
    public static class Scenes
    {
        public const int LevelCount = 12;
        static AudioClip[] clips;

        /// <summary>Column heights of the one layout, [x, z]; the volume is 5 x 4 x 7.</summary>
        static readonly int[,] heights =
        {
            { 0, 0, 0, 0, 0, 0, 0 },
            { 1, 1, 0, 0, 1, 1, 1 },
            { 1, 1, 2, 2, 1, 1, 1 },
            { 1, 3, 0, 0, 1, 1, 1 },
            { 0, 0, 0, 0, 0, 0, 0 },
        };

        /// <summary>The hero's place on a cell: its centre.</summary>
        public static Vector3 CellCentre(Vector3 cell) { return cell + new Vector3(0.5f, 0.5f, 0.5f); }

        public static ResourceConfig Config { get; private set; }

        /// <summary>Registers the asset and the scenes of the build.</summary>
        public static void Register()
        {
            clips = Engine.BuildAsset(() => new[] { "bgmusic", "button", "dead", "help", "highjump", "lowjump", "kiss", "lose", "move", "nojump", "restart", "win" }
                .Select(n => AudioClip.Create(n, 0, 1, 44100, false)).ToArray());
            Config = Engine.BuildAsset(BuildConfig);
            Engine.RegisterAsset(Constants.RESOURCES_CONFIG_PATH, Config.gameObject);

            Engine.RegisterScene(Constants.SCENE_SPLASH_INDEX, () =>
            {
                Obj("GameInit").AddComponent<GameInit>();
                Obj("UmengHandler").AddComponent<UmengHandler>();
            });
            Engine.RegisterScene(Constants.SCENE_MENU_INDEX, BuildMenu);
            Engine.RegisterScene(Constants.SCENE_LOADING_INDEX, () =>
            {
                Loading loading = Obj("Loading").AddComponent<Loading>();
                loading.loadingText = Txt("LoadingText", loading.transform);
            });
            for (int i = 0; i < LevelCount; i++)
            {
                int level = i;
                Engine.RegisterScene(Constants.SCENE_LEVEL_1 + i, () => BuildLevel(level == 0));
            }
        }

        /// <summary>What the menu and the level scenes share.</summary>
        static void Services()
        {
            Obj("AudioResource").AddComponent<AudioResource>().clips = clips;
            Obj("ExitGameHandler").AddComponent<ExitGameHandler>();
            Obj("Leaderboard").AddComponent<Leaderboard>().leaderboardIds =
                Enumerable.Range(1, LevelCount).Select(n => "leaderboard.level" + n).ToArray();
            Obj("SocialHandler").AddComponent<SocialHandler>();
            Obj("AdmobHandler").AddComponent<AdmobHandler>();
        }

        public static void BuildLevel(bool guide)
        {
            BuildTestLevel(false, 0);
            if (guide) BuildGuide();
        }

        /// <summary>A level scene; with testMode its GameManager plays mapIndex instead of the saved level.</summary>
        public static void BuildTestLevel(bool testMode, int mapIndex)
        {
            GameManager manager = Obj("GameManager").AddComponent<GameManager>();
            manager.isTestMode = testMode;
            manager.mapIndex = mapIndex;
            Services();
        }

        static void BuildGuide()
        {
            GuideUI ui = Obj("GuideUI").AddComponent<GuideUI>();
            ui.guide1Panel = Panel("Hint1", ui.transform, true);
            ui.guide2Panel = Panel("Hint2", ui.transform, true);
            ui.guide3Panel = Panel("Hint3", ui.transform, true);
            Btn("CloseHint1", ui.guide1Panel.transform, ui.CloseGuide1);
            Btn("CloseHint2", ui.guide2Panel.transform, ui.CloseGuide2);
            Btn("CloseHint3", ui.guide3Panel.transform, ui.CloseGuide3);
            // On the level's path: the start, after the first step, and before the step down.
            ui.guide1ShowPos = CellCentre(new Vector3(2, 1, 0));
            ui.guide2ShowPos = CellCentre(new Vector3(2, 1, 1));
            ui.guide3ShowPos = CellCentre(new Vector3(2, 2, 3));
        }

        /// <summary>Scenes outside the build list, for the scripts that no build scene holds.</summary>
        public static void BuildCameraTourTest(int mapIndex)
        {
            Place(Config.maps[mapIndex]);
            Place(Config.moveAndRotCamera);
            Obj("CameraTourTest").AddComponent<CameraTourTest>();
        }

        public static void BuildOrbit()
        {
            GameObject orbit = Obj("SphericalCamera", null, "MainCamera");
            orbit.transform.rotation = Quaternion.Euler(20, 0, 0);
            orbit.AddComponent<Camera>();
            orbit.AddComponent<SphericalCamera>();
        }

        public static void BuildMapManager()
        {
            Obj("MapManager").AddComponent<MapManager>().maps = Config.maps;
        }

        /// <summary>A prefab instance placed in a scene keeps the prefab's name.</summary>
        static GameObject Place(GameObject prefab)
        {
            // Unity's Instantiate names the copy after the prefab with "(Clone)" appended. Setting
            // the name back gives the object the name that a prefab instance saved in a scene
            // keeps.
            GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
            go.name = prefab.name;
            return go;
        }

        static void BuildMenu()
        {
            MenuUI menu = Obj("MenuUI", null, "MenuUI").AddComponent<MenuUI>();
            Transform m = menu.transform;
            menu.settingsPanel = Panel("SettingsPanel", m, true);
            Button sound = Btn("SwitchSound", menu.settingsPanel.transform, menu.SwitchSound);
            menu.soundOn = Obj("SoundOn", sound.transform);
            menu.soundOff = Obj("SoundOff", sound.transform);
            Button music = Btn("SwitchMusic", menu.settingsPanel.transform, menu.SwitchMusic);
            menu.musicOn = Obj("MusicOn", music.transform);
            menu.musicOff = Obj("MusicOff", music.transform);
            Btn("CloseSetting", menu.settingsPanel.transform, menu.CloseSetting);
            menu.aboutPanel = Panel("AboutPanel", m, true);
            Btn("CloseAbout", menu.aboutPanel.transform, menu.CloseAboutPanel);
            menu.evaluatePanel = Panel("EvaluatePanel", m, true);
            Btn("Encourage", menu.evaluatePanel.transform, menu.Encourage);
            Btn("Refuse", menu.evaluatePanel.transform, menu.Refuse);
            menu.tipsPanel = Tips(m);
            Btn("Settings", m, menu.Setting);
            Btn("About", m, menu.AboutGame);
            Btn("Evaluate", m, menu.Evaluate);
            Btn("Leaderboard", m, menu.ShowLeaderboard);
            Btn("Share", m, menu.Share);

            LevelPreview preview = Obj("LevelPreview").AddComponent<LevelPreview>();
            Transform p = preview.transform;
            preview.levelImgs = Enumerable.Range(1, LevelCount).Select(n =>
            {
                LevelImage image = Obj("Level" + n, p).AddComponent<LevelImage>();
                image.gameObject.AddComponent<CanvasGroup>().alpha = 0;
                image.gameObject.SetActive(false);
                image.imageC = Obj("ImageC", image.transform);
                image.imageCCG = image.imageC.AddComponent<CanvasGroup>();
                image.imageB = Obj("ImageB", image.transform);
                image.imageLock = Obj("Lock", image.transform);
                image.imageLockCG = image.imageLock.AddComponent<CanvasGroup>();
                return image;
            }).ToArray();
            preview.previewButton = Btn("Previous", p, preview.PreviousLevelHandler);
            preview.nextButton = Btn("Next", p, preview.NextLevelHanlder);
            preview.startGameButton = Btn("Start", p, menu.StartGame);
            preview.maskPanel = Obj("MaskPanel", p);
            preview.maskPanel.AddComponent<CanvasGroup>();
            preview.maskPanel.SetActive(false);
            Services();
        }

        static ResourceConfig BuildConfig()
        {
            ResourceConfig cfg = Obj("ResourceConfig").AddComponent<ResourceConfig>();
            cfg.fixedCamera = Rig<FixedCamera, AutoCam>("FixedCamera");
            cfg.moveCamera = Rig<MoveCamera, AutoCam>("MoveCamera");
            cfg.moveAndRotCamera = Rig<MoveAndRotCamera, AutoCam>("MoveAndRotCamera");
            cfg.anchorCamera = Rig<AnchorCamera, AnchorCam>("AnchorCamera");
            cfg.anchorCamera.GetComponent<AnchorCam>().m_turnSpeed = 2f;
            cfg.playerMale = Hero();
            cfg.playerFemale = Goddess();
            cfg.maps = Enumerable.Range(0, LevelCount).Select(Map).ToArray();
            cfg.gameUI = GameUIPrefab();
            MaskUI mask = Obj("MaskUI").AddComponent<MaskUI>();
            mask.ps = Obj("Effect1", mask.transform).AddComponent<ParticleSystem>();
            mask.ps1 = Obj("Effect2", mask.transform).AddComponent<ParticleSystem>();
            cfg.maskUI = mask.gameObject;
            cfg.levelBgColors = Enumerable.Range(0, LevelCount).Select(i => new Color(0.1f, 0.05f * i, 0.3f)).ToArray();
            cfg.arrowColors = Enumerable.Range(0, LevelCount).Select(i => new Color(1f, 1f - 0.05f * i, 0.5f)).ToArray();
            cfg.lights = Enumerable.Range(1, LevelCount).Select(n => Obj("Light" + n)).ToArray();
            return cfg;
        }

        /// <summary>Root with the camera script and its rig, a pivot child, a camera tagged MainCamera.</summary>
        static GameObject Rig<TCamera, TRig>(string name) where TCamera : BaseCamera where TRig : PivotBasedCameraRig
        {
            GameObject root = Obj(name);
            root.AddComponent<TCamera>();
            root.AddComponent<TRig>();
            GameObject pivot = Obj("Pivot", root.transform);
            GameObject cam = Obj("Camera", pivot.transform, "MainCamera");
            cam.AddComponent<Camera>();
            cam.transform.localPosition = new Vector3(0, 0, -20);
            return root;
        }

        static GameObject Hero()
        {
            GameObject hero = Obj("Hero", null, "Player");
            hero.AddComponent<PlayerController>();
            GameObject model = Obj("Model", hero.transform);
            model.AddComponent<Animator>();
            Obj("Mesh", model.transform).AddComponent<SkinnedMeshRenderer>();
            foreach (string effect in new[] { "Crack", "Revive" })
            {
                GameObject fx = Obj(effect, hero.transform);
                fx.AddComponent<PsEffect>();
                Obj(effect + "Sparks", fx.transform).AddComponent<ParticleSystem>();
                Obj(effect + "Smoke", fx.transform).AddComponent<ParticleSystem>();
            }
            return hero;
        }

        static GameObject Goddess()
        {
            GoddessController goddess = Obj("Goddess").AddComponent<GoddessController>();
            goddess.helpTrans = Obj("Help", goddess.transform).transform;
            Obj("MuJi", goddess.transform).AddComponent<Animator>();
            Obj("Xin", goddess.transform);
            return goddess.gameObject;
        }

        /// <summary>Every level uses the one layout; they differ in index, map type and tour.</summary>
        static GameObject Map(int index)
        {
            GameObject map = Obj("Map" + (index + 1), null, "Map");
            Volume volume = map.AddComponent<Volume>();
            volume.XSize = 5; volume.YSize = 4; volume.ZSize = 7;
            for (int x = 0; x < 5; x++)
                for (int z = 0; z < 7; z++)
                    for (int y = 0; y < 4; y++)
                        volume.SetVoxelAtArrayPosition(x, y, z, new Voxel(new byte[] { (byte)(y < heights[x, z] ? VoxelState.Active : VoxelState.Inactive), 0, 200, 180, 120, 255 }));
            MapInfo info = map.AddComponent<MapInfo>();
            info.index = index;
            info.mapType = index < 3 ? MapType.Easy : index < 6 ? MapType.Normal : index < 9 ? MapType.Hard : MapType.Anchor;
            info.tourType = index == 8 ? TourType.Rot : TourType.Move;
            info.startPos = new Vector3(2, 1, 0);
            info.endPos = new Vector3(2, 1, 5);
            info.goddessPos = CellCentre(new Vector3(2, 1, 6));
            info.goddessEuler = new Vector3(0, 180, 0);
            info.autoCalcCenterPos = true;
            info.camPivotRot = new Vector3(30, 45, 0);
            info.camSize = 6f;
            info.anchorPos = new Vector3(2.5f, 6f, -4f);
            info.moveTourStartPos = new Vector3(2.5f, 0f, -6f);
            info.moveTourStartCamSize = 3f;
            info.moveTourEndCamSize = 8f;
            info.moveTourEndPos = new Vector3(2.5f, 2f, 8f);
            info.moveTourTargetPos = CellCentre(info.startPos);
            info.distance = 12f;
            info.rotTourCenter = new Vector3(2.5f, 2f, 3.5f);
            info.rotTourTime = 3f;
            info.rotTourStartEuler = new Vector3(0, 30, 0);
            return map;
        }

        static GameObject GameUIPrefab()
        {
            GameUI ui = Obj("GameUI", null, "GameUI").AddComponent<GameUI>();
            Transform u = ui.transform;

            ui.losePanel = Panel("LosePanel", u, false);
            LosePanel lose = ui.losePanel.gameObject.AddComponent<LosePanel>();
            Btn("Reset", lose.transform, lose.ResetHandler);
            Btn("Revive", lose.transform, lose.ReviveHandler);
            Btn("Menu", lose.transform, lose.BackToMenuHandler);

            ui.pausePanel = Panel("PausePanel", u, false);
            PausePanel pause = ui.pausePanel.gameObject.AddComponent<PausePanel>();
            Btn("Resume", pause.transform, pause.ResumeHandler);
            Btn("Reset", pause.transform, pause.ResetHandler);
            Btn("Menu", pause.transform, pause.BackToMenuHandler);
            Btn("Leaderboard", pause.transform, pause.LeaderboardHandler);
            Btn("Share", pause.transform, pause.ShareHandler);
            Button sound = Btn("SwitchSound", pause.transform, pause.SwitchSound);
            pause.soundOn = Obj("SoundOn", sound.transform);
            pause.soundOff = Obj("SoundOff", sound.transform);
            Button music = Btn("SwitchMusic", pause.transform, pause.SwitchMusic);
            pause.musicOn = Obj("MusicOn", music.transform);
            pause.musicOff = Obj("MusicOff", music.transform);

            ui.winPanel = Panel("WinPanel", u, false);
            WinPanel win = ui.winPanel.gameObject.AddComponent<WinPanel>();
            win.reviveTimesText = Txt("ReviveTimes", win.transform);
            win.consumeTimeText = Txt("ConsumeTime", win.transform);
            win.fastTimeText = Txt("FastTime", win.transform);
            Btn("Next", win.transform, win.NextLevelHandler);
            Btn("Reset", win.transform, win.ResetHandler);
            Btn("Menu", win.transform, win.BackMenuHandler);
            Btn("Leaderboard", win.transform, win.LeaderboardHandler);
            Btn("Share", win.transform, win.ShareHandler);

            ui.statPanel = Panel("StatusPanel", u, false);
            ui.statusPanel = ui.statPanel.gameObject.AddComponent<StatusPanel>();
            ui.statusPanel.minuteText = Txt("Minute", ui.statPanel.transform, "00");
            ui.statusPanel.secondText = Txt("Second", ui.statPanel.transform, "00");
            ui.statusPanel.bestText = Txt("Best", ui.statPanel.transform);
            Btn("Pause", ui.statPanel.transform, ui.statusPanel.PauseHandler);

            ui.ctlAdjust = Obj("ControlUI", u).AddComponent<ControlUIAdjust>();
            ui.ctlAdjust.gameObject.AddComponent<CanvasGroup>();
            ui.ctlAdjust.arrowImgs = new[] { Constants.BUTTON_FORWARD, Constants.BUTTON_BACK, Constants.BUTTON_LEFT, Constants.BUTTON_RIGHT }.Select(n =>
            {
                GameObject arrow = Obj(n, ui.ctlAdjust.transform);
                arrow.AddComponent<SimpleButton>().ButtonName = n;
                return arrow.AddComponent<Image>();
            }).ToArray();

            ui.tipsPanel = Tips(u);
            return ui.gameObject;
        }

        static TipsPanel Tips(Transform parent)
        {
            TipsPanel tips = Obj("TipsPanel", parent).AddComponent<TipsPanel>();
            tips.tipsPanelCanvas = Panel("Tips", tips.transform, true);
            tips.tipsText = Txt("TipsText", tips.tipsPanelCanvas.transform);
            return tips;
        }

        public static GameObject Obj(string name, Transform parent = null, string tag = null)
        {
            GameObject go = new GameObject(name);
            if (tag != null) go.tag = tag;
            if (parent != null) go.transform.SetParent(parent);
            return go;
        }

        /// <summary>A panel starts hidden: inactive, alpha 0.</summary>
        static CanvasGroup Panel(string name, Transform parent, bool blocksRaycasts)
        {
            CanvasGroup group = Obj(name, parent).AddComponent<CanvasGroup>();
            group.alpha = 0;
            group.blocksRaycasts = blocksRaycasts;
            group.gameObject.SetActive(false);
            return group;
        }

        static Button Btn(string name, Transform parent, UnityAction onClick)
        {
            Button button = Obj(name, parent).AddComponent<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }

        static Text Txt(string name, Transform parent, string text = "")
        {
            Text t = Obj(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }
    }
}
