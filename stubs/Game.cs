// Stand-in for the game's assemblies: the singletons, money, player and UI members that the mods
// read. The stand-in game's Program creates and sets them.
namespace Il2CppScheduleOne.DevUtilities
{
    public class NetworkSingleton<T> { public static T Instance { get; set; } }
    public class PlayerSingleton<T> { public static T Instance { get; set; } }
    public class PersistentSingleton<T> { public static T Instance { get; set; } }
}

namespace Il2CppScheduleOne.Money
{
    public class MoneyManager
    {
        public float cashBalance;
        public float onlineBalance;

        public float GetNetWorth() => cashBalance + onlineBalance;
    }
}

namespace Il2CppScheduleOne.PlayerScripts
{
    public class Player { public static Player Local { get; set; } }
    public class PlayerCamera { public int ActiveUIElementCount { get; set; } }
}

namespace Il2CppScheduleOne.UI
{
    public class LoadingScreen { public bool IsOpen { get; set; } }
}
