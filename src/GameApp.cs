/*
 * Builds and holds the runtime objects of one level. Init loads the ResourceConfig prefab from
 * Resources. GameManager then calls CreateSceneMap, CreatePlayer, CreateCamera, CreateGameUI and
 * CreateMaskUI in that order. Every Create step reads prefabs and per-level arrays from
 * resourceConfig, and the steps after the map use the MapInfo that CreateSceneMap found, so Init
 * has to come first and the map has to come before the rest. The getters expose the created
 * controllers, which cameras and GameManager reach through GameManager.instance.GameAPP.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;

namespace FENTEDOR.Game.DDC
{
    /// <summary>
    /// 游戏程序类 负责加载且管理游戏的各个资源
    /// </summary>
    public class GameApp
    {
        //游戏资源
        private ResourceConfig resourceConfig;

        //当前游戏场景状态
        private MapInfo mapInfo;

        //玩家
        private PlayerController playerCtl;

        //女神
        private GoddessController goddessCtl;

        //摄像机
        private BaseCamera cam;

        //UI
        private GameUI gameUI;
        private MaskUI maskUI;

        public MapInfo CurrentMapInfo{
            get{
                return mapInfo;
            }
        }

        public PlayerController PlayerCtl{
            get{
                return playerCtl;
            }
        }

        public GoddessController GoddessCtl{
            get{
                return goddessCtl;
            }
        }

        public BaseCamera Camera{
            get{
                return cam;
            }
        }

        public GameUI GameUI{
            get{
                return gameUI;
            }
        }

        public MaskUI MaskUI{
            get{
                return maskUI;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(){
            // This must run before any Create method, since each of them reads resourceConfig.
            LoadResources();
        }

        /// <summary>
        /// 加载静态资源，那些声音,贴图,模型资源就不用加载了
        /// </summary>
        private void LoadResources(){
            // The config prefab is instantiated into the scene, and only its ResourceConfig
            // component is kept.
            GameObject cfgObj = Object.Instantiate(Resources.Load(Constants.RESOURCES_CONFIG_PATH), Vector3.zero, Quaternion.identity) as GameObject;
            if(cfgObj == null){
                Debug.LogError("LoadResources Error.");
            }
            resourceConfig = cfgObj.GetComponent<ResourceConfig>();
        }

        /// <summary>
        /// 创建场景 地图 角色 灯光 等游戏主要物体
        /// </summary>
        public void CreateSceneMap(int mapIndex){
            // A map already placed in the scene with the tag Map is used first. The prefab at
            // mapIndex is instantiated only when there is no such map. If the index is past the
            // end of maps, nothing is created and mapInfo keeps its previous value.
            GameObject initObj = GameObject.FindGameObjectWithTag("Map");
            if(initObj == null)
            {
                if (mapIndex < resourceConfig.maps.Length)
                {
                    initObj = Object.Instantiate(resourceConfig.maps[mapIndex], Vector3.zero, Quaternion.identity) as GameObject;
                }
            }
            if (initObj != null)
            {
                mapInfo = initObj.GetComponent<MapInfo>();
            }

            // The light prefab is picked by mapIndex even when the map came from the scene rather
            // than from maps.
            Object.Instantiate(resourceConfig.lights[mapIndex], Vector3.zero, Quaternion.identity);
        }

        /// <summary>
        /// 创建人物
        /// </summary>
        public void CreatePlayer(MapInfo mapInfo){
            //创建人物男
            GameObject malePlayerObj = Object.Instantiate(resourceConfig.playerMale) as GameObject;
            // The male player's controller is initialized with the map. A missing object or
            // component is skipped without a log.
            if(malePlayerObj != null){
                playerCtl = malePlayerObj.GetComponent<PlayerController>();
                if(playerCtl != null){
                    playerCtl.Init(mapInfo);
                }
            }

            //创建人物女神
            GameObject femalePlayerObj = Object.Instantiate(resourceConfig.playerFemale) as GameObject;
            if(femalePlayerObj != null){
                goddessCtl = femalePlayerObj.GetComponent<GoddessController>();
                if(goddessCtl == null)
                {
                    Debug.Log("Godness Ctl is null.....");
                }
                goddessCtl.Init(mapInfo);
            }
        }

        /// <summary>
        /// 创建摄像机
        /// </summary>
        /// <param name="mapInfo">Map info.</param>
        public void CreateCamera(MapInfo mapInfo){
            GameObject camObj = null;
            // The map type chooses the camera prefab and its controller: Easy gets FixedCamera,
            // Normal gets MoveCamera, Hard gets MoveAndRotCamera and Anchor gets AnchorCamera.
            // Calling Init on the chosen camera starts its opening sequence.
            if(mapInfo.mapType == MapType.Easy){
                camObj = Object.Instantiate(resourceConfig.fixedCamera) as GameObject;
                cam = camObj.GetComponent<FixedCamera>();
            }else if(mapInfo.mapType == MapType.Normal){
                camObj = Object.Instantiate(resourceConfig.moveCamera) as GameObject;
                cam = camObj.GetComponent<MoveCamera>();
            }else if(mapInfo.mapType == MapType.Hard){
                camObj = Object.Instantiate(resourceConfig.moveAndRotCamera) as GameObject;
                cam = camObj.GetComponent<MoveAndRotCamera>();
            }else if(mapInfo.mapType == MapType.Anchor){
                camObj = Object.Instantiate(resourceConfig.anchorCamera) as GameObject;
                cam = camObj.GetComponent<AnchorCamera>();
            }
            // The background colour is indexed by mapInfo.index, not by the mapIndex given to
            // CreateSceneMap, and it is set on the first Camera found under the prefab.
            camObj.GetComponentInChildren<Camera>().backgroundColor = resourceConfig.levelBgColors[mapInfo.index];
            cam.Init(mapInfo);
        }

        /// <summary>
        /// 创建UI
        /// </summary>
        public void CreateGameUI(MapInfo mapInfo){
            GameObject uiObj = Object.Instantiate(resourceConfig.gameUI) as GameObject;
            if(uiObj != null)
            {
                gameUI = uiObj.GetComponent<GameUI>();
            }

            // The best time is read under FAST_TIME plus the current level index and defaults to 0
            // when none is saved. For example, index 2 reads FastTime_2.
            string timeKey = Constants.FAST_TIME + PlayerPrefs.GetInt(Constants.CURRENT_LEVEL_INDEX).ToString();
            gameUI.statusPanel.SetFastTime(PlayerPrefs.GetInt(timeKey, 0));

            // The arrow colour is also chosen by mapInfo.index.
            gameUI.ctlAdjust.SetArrowColor(resourceConfig.arrowColors[mapInfo.index]);
        }

        public void CreateMaskUI(){
            GameObject maskObj = Object.Instantiate(resourceConfig.maskUI) as GameObject;
            if(maskObj != null){
                maskUI = maskObj.GetComponent<MaskUI>();
            }
        }
    }
}
