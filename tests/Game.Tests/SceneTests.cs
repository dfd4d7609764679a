/*
 * Hosts scripts that no build scene holds. Host registers a builder under the Outside index and
 * loads it, so each test gets a scene containing only what its builder makes. Each test then
 * checks one script's behaviour through its fields and transforms over simulated time.
 */
using FENTEDOR.Game.DDC;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The scripts that no build scene holds, hosted as a scene would hold them.</summary>
    public class SceneTests : Play
    {
        const int Outside = 15;

        static void Host(System.Action build)
        {
            Engine.RegisterScene(Outside, build);
            Load(Outside);
        }

        [Fact]
        public void TestModePlaysItsMapInsteadOfTheSavedLevel()
        {
            PlayerPrefs.SetInt(Constants.CURRENT_LEVEL_INDEX, 0);
            // The saved current level is 0, so a map index of 9 shows the map came from test mode
            // and not from prefs.
            Host(() => global::Player.Scenes.BuildTestLevel(true, 9));
            Wait(0.1f);
            Assert.Equal(9, GameManager.instance.GameAPP.CurrentMapInfo.index);
            Assert.IsType<AnchorCamera>(GameManager.instance.GameAPP.Camera);
        }

        [Fact]
        public void CameraTourTestRunsTheOrbitTourOnTheSceneMap()
        {
            // The rig starts at the move-tour start. By 6.2 s it orbits rotTourCenter at the map's
            // distance with the tour's start pitch. Half a second later it has moved, at the same
            // radius, still facing the centre.
            Host(() => global::Player.Scenes.BuildCameraTourTest(8));
            MapInfo map = GameObject.FindGameObjectWithTag("Map").GetComponent<MapInfo>();
            Transform rig = GameObject.Find("MoveAndRotCamera").transform;
            Wait(0.1f);
            Assert.True(rig.position == map.moveTourStartPos);
            Wait(6.1f);
            Vector3 first = rig.position;
            Assert.Equal(map.distance, Vector3.Distance(first, map.rotTourCenter), 3);
            Assert.Equal(map.rotTourStartEuler.x, rig.eulerAngles.x, 2);
            Wait(0.5f);
            Assert.Equal(map.distance, Vector3.Distance(rig.position, map.rotTourCenter), 3);
            Assert.True(rig.position != first);
            Assert.True(Vector3.Dot(rig.forward, (map.rotTourCenter - rig.position).normalized) > 0.999f);
        }

        [Fact]
        public void SphericalCameraOrbitsItsTargetAtItsDistance()
        {
            Host(global::Player.Scenes.BuildOrbit);
            SphericalCamera orbit = GameObject.Find("SphericalCamera").GetComponent<SphericalCamera>();
            // The pitch stays fixed while the orbit runs. One frame adds 1.5 degrees of yaw, and
            // the modulo keeps the angle in range, so 359 becomes 0.5.
            float pitch = orbit.transform.eulerAngles.x;
            Wait(0.1f);
            Assert.Equal(pitch, orbit.transform.eulerAngles.x, 2);
            float yaw = orbit.transform.eulerAngles.y;
            Engine.Frame();
            Assert.Equal(orbit.distance, Vector3.Distance(orbit.transform.position, orbit.targetPos), 2);
            Assert.Equal((yaw + 1.5f) % 360f, orbit.transform.eulerAngles.y, 2);
            Assert.True(Vector3.Dot(orbit.transform.forward, (orbit.targetPos - orbit.transform.position).normalized) > 0.999f);
        }

        [Fact]
        public void MapManagerMakesTheMapAtTheOriginAndNothingPastTheEnd()
        {
            Host(global::Player.Scenes.BuildMapManager);
            // Map 4 is built at the origin with its volume and centre (2,2,3). Index 12 is past
            // the last level, 11, so CreateMap gives null.
            MapInfo info = MapManager.instance.CreateMap(4);
            Assert.Equal(4, info.index);
            Assert.True(info.transform.position == Vector3.zero);
            Assert.True(info.volume != null);
            Assert.True(info.centerPos == new Vector3(2, 2, 3));
            Assert.Null(MapManager.instance.CreateMap(12));
        }
    }
}
