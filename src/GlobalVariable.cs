using UnityEngine;

namespace FENTEDOR.Game.DDC
{
    /// <summary>
    /// These static fields survive scene loads; GameInit sets isGuideMode and FixedCamera reads it.
    /// </summary>
    public class GlobalVariable
    {
        public static int TargetSceneIndex = 0;
        public static bool isGuideMode = false;
		public static bool isNewLevelUnlock = false;
    }
}
