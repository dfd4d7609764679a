/*
 * Drives startup through the Play base's Load and Wait and reads back Scene and Log. The first
 * test follows the splash on a first and then a second launch, and the second feeds Voxel a
 * six-byte array and a three-byte one.
 */
using FENTEDOR.Game.DDC;
using PicaVoxel;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LaunchTests : Play
    {
        [Fact]
        public void FirstLaunchPlaysTheGuideLevelAndLaterLaunchesOpenTheMenu()
        {
            Load(Constants.SCENE_SPLASH_INDEX);
            // Scene 0 still holds at 1.9 s and level 1 is current by 2.1 s, so the splash leaves
            // between those times; once FIRST_PLAY is set, the next launch goes to the menu
            // instead.
            Wait(1.9f);
            Assert.Equal(0, Scene);
            Wait(0.2f);
            Assert.Equal(Constants.SCENE_LEVEL_1, Scene);
            Assert.True(PlayerPrefs.HasKey(Constants.FIRST_PLAY));
            Assert.Equal(0, PlayerPrefs.GetInt(Constants.UNLOCKED_LEVEL_INDEX, -1));
            Assert.True(GlobalVariable.isGuideMode);
            Assert.Contains("[analytics] started with key YOUR_UMENG_APP_KEY, channel GoogleStore", Log);

            Load(Constants.SCENE_SPLASH_INDEX);
            Wait(2.1f);
            Assert.Equal(Constants.SCENE_MENU_INDEX, Scene);
        }

        [Fact]
        public void VoxelBytesRoundTripAndAnotherLengthGivesAnInactiveBlackVoxel()
        {
            byte[] bytes = { 1, 7, 10, 20, 30, 40 };
            Voxel v = new Voxel(bytes);
            Assert.True(v.Active);
            Assert.Equal(bytes, v.ToBytes());

            Voxel odd = new Voxel(new byte[] { 1, 2, 3 });
            Assert.False(odd.Active);
            Assert.Equal(new byte[] { 0, 128, 0, 0, 0, 255 }, odd.ToBytes());
        }
    }
}
