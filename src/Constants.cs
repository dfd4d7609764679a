/*
 * Holds the static values the game shares: scene build indices, audio clip indices, PlayerPrefs
 * key names, Animator trigger names, UI button names, display strings and store links. None of the
 * fields is const or readonly, so any code can reassign them at runtime. The scene values follow
 * build order. Splash, menu and loading come first, and level N sits at build index N + 2.
 * FAST_TIME is a key prefix rather than a whole key: GameApp and GameManager append a level index
 * to it.
 */
using System;
using UnityEngine;

namespace FENTEDOR.Game.DDC
{
	public class Constants
	{
		#region 场景
		/// <summary>
		/// These are build indices. They are passed to SceneManager.LoadScene and compared with
		/// Scene.buildIndex, so they must match the order of scenes in the build settings.
		/// </summary>
		public static int SCENE_SPLASH_INDEX = 0;
		public static int SCENE_MENU_INDEX = 1;
		public static int SCENE_LOADING_INDEX = 2;

		/// <summary>
		/// Level 1 is build index 3 and level 12 is build index 14; GameInit loads SCENE_LEVEL_1
		/// directly on first launch.
		/// </summary>
		public static int SCENE_LEVEL_1 = 3;
		public static int SCENE_LEVEL_2 = 4;
		public static int SCENE_LEVEL_3 = 5;
		public static int SCENE_LEVEL_4 = 6;
		public static int SCENE_LEVEL_5 = 7;
		public static int SCENE_LEVEL_6 = 8;
		public static int SCENE_LEVEL_7 = 9;
		public static int SCENE_LEVEL_8 = 10;
		public static int SCENE_LEVEL_9 = 11;
		public static int SCENE_LEVEL_10 = 12;
		public static int SCENE_LEVEL_11 = 13;
		public static int SCENE_LEVEL_12 = 14;
		#endregion

		#region 音效
		/// <summary>
		/// These are indices passed to AudioResource.instance.GetAudioClip, which picks a clip by
		/// position.
		/// </summary>
		public static int AUDIOCLIP_BGMUSIC = 0;
		public static int AUDIOCLIP_BUTTON = 1;
		public static int AUDIOCLIP_DEAD = 2;
		public static int AUDIOCLIP_HELP = 3;
		public static int AUDIOCLIP_HIGHJUMP = 4;
		public static int AUDIOCLIP_LOWJUMP = 5;
		public static int AUDIOCLIP_KISS = 6;
		public static int AUDIOCLIP_LOSE = 7;
		public static int AUDIOCLIP_MOVE = 8;
		public static int AUDIOCLIP_NOJUMP = 9;
		public static int AUDIOCLIP_RESTART = 10;
		public static int AUDIOCLIP_WIN = 11;
		#endregion

		#region PlayerPrefs
		/// <summary>
		/// The best time for a level is stored under this prefix plus the level index, so level
		/// index 3 is saved under the key FastTime_3.
		/// </summary>
		public static string FAST_TIME = "FastTime_";//最快时间
		#endregion

		#region Resource
		//资源配置路径
		public static string RESOURCES_CONFIG_PATH = "ResourceConfig";
		#endregion

		/// <summary>
		/// UI按钮.
		/// </summary>
		public static string BUTTON_FORWARD = "Forward";
		public static string BUTTON_BACK = "Back";
		public static string BUTTON_LEFT = "Left";
		public static string BUTTON_RIGHT = "Right";

		public static string FIRST_PLAY = "FirstPlay";
		public static string EVALUATE_TIPS = "EvalateTips";

		#region Animation Trigger
		/// <summary>
		/// These names are passed to Animator.SetTrigger and must match trigger parameters defined
		/// in the animator controllers.
		/// </summary>
		public static string ANIM_TRIGGER_JUMP = "Jump";
		public static string ANIM_TRIGGER_WALK = "Walk";
		public static string ANIM_TRIGGER_MOVE = "Move";
		public static string ANIM_TRIGGER_RESET = "Reset";
		public static string ANIM_TRIGGER_HELP = "Help";
		public static string ANIM_TRIGGER_WIN = "Win";
		#endregion

		#region PlayerPrefs Key
		/// <summary>
		/// GameManager reads CURRENT_LEVEL_INDEX to choose which map to build. GameInit writes 0 to
		/// both the current and the unlocked index on first launch.
		/// </summary>
		public static string CURRENT_LEVEL_INDEX = "CurLvIndex";
		public static string UNLOCKED_LEVEL_INDEX = "UnlockIndex";
		public static string LIGHT_LEVEL_INDEX = "LightLvIdnex";
		public static string SOUND_STATE = "SoundState";
		public static string MUSIC_STATE = "MusicState";
		#endregion

		#region 显示文本
		//双击返回提示
		public static String STR_EXIT_TIPS = "press again to exit game.";

		//游戏最快时间
		public static String STR_FAST_TIME = "FastTime:{0}s";

		//广告正在加载
		public static String STR_NOAD_TIPS = "Sorry,ads is loading...";

		//游戏在AppStore中的页
		public static String GAME_STORE_INFO_URL = "https://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=YOUR_APP_ID";

		//游戏在App中的评论页
		public static String GAME_STORE_COMMENT_URL = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=YOUR_APP_ID";

		public static String SHARE_IMG_URL = "https://images.example/ddc_shareimgs/img.png";
		#endregion
	}
}
