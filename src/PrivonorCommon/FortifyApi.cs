using Il2CppScheduleOne.DevUtilities;
using Il2CppScheduleOne.UI;

namespace DORVIREX.PrivonorCommon
{
    public static class FortifyApi
    {
        /// <summary>
        /// True while the game's loading screen is open; false when there is none.
        /// </summary>
        public static bool LoadingScreenUp()
        {
            var screen = PersistentSingleton<LoadingScreen>.Instance;
            return screen != null && screen.IsOpen;
        }
    }
}
