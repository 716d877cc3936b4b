// The stand-in game: loads the mod DLLs given as arguments the way MelonLoader does, then plays
// frames from commands typed one a line on standard input (see the README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Il2CppScheduleOne.DevUtilities;
using Il2CppScheduleOne.Money;
using Il2CppScheduleOne.PlayerScripts;
using Il2CppScheduleOne.UI;
using MelonLoader;
using UnityEngine;

static class Program
{
    sealed class OtherMelon : MelonMod { }

    static void Main(string[] args)
    {
        foreach (var path in args)
        {
            var info = Assembly.LoadFrom(path).GetCustomAttribute<MelonInfoAttribute>();
            var melon = (MelonBase)Activator.CreateInstance(info.SystemType);
            melon.Info = info;
            melon.LoggerInstance = new MelonLogger.Instance(info.Name);
            MelonBase.RegisteredMelons.Add(melon);
            melon.OnInitializeMelon();
        }

        int frame = 0;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var parts = line.Trim().Split(' ', 2);
            string arg = parts.Length > 1 ? parts[1] : "";
            try
            {
                switch (parts[0])
                {
                    case "": break;
                    // A melon added this way is only put on the list and its OnInitializeMelon is
                    // never called, whereas MelonLoader initializes every melon it loads.
                    case "melon":
                        MelonBase.RegisteredMelons.Add(new OtherMelon { Info = new MelonInfoAttribute(typeof(OtherMelon), arg, "", "") });
                        break;
                    case "load":
                        Player.Local = new Player();
                        NetworkSingleton<MoneyManager>.Instance = new MoneyManager();
                        PlayerSingleton<PlayerCamera>.Instance = new PlayerCamera();
                        Cursor.lockState = CursorLockMode.Locked;
                        Cursor.visible = false;
                        break;
                    case "unload":
                        foreach (var m in MelonBase.RegisteredMelons) m.OnSceneWasUnloaded(1, "Main");
                        Player.Local = null;
                        NetworkSingleton<MoneyManager>.Instance = null;
                        PlayerSingleton<PlayerCamera>.Instance = null;
                        break;
                    case "cash": NetworkSingleton<MoneyManager>.Instance.cashBalance = Number(arg); break;
                    case "bank": NetworkSingleton<MoneyManager>.Instance.onlineBalance = Number(arg); break;
                    case "key": Input.Next.Add(Enum.Parse<KeyCode>(arg, true)); break;
                    case "menu": PlayerSingleton<PlayerCamera>.Instance.ActiveUIElementCount = (int)Number(arg); break;
                    case "loading":
                        PersistentSingleton<LoadingScreen>.Instance ??= new LoadingScreen();
                        PersistentSingleton<LoadingScreen>.Instance.IsOpen = arg == "on";
                        break;
                    case "wait":
                        // Each second asked for plays 20 frames of exactly 0.05 s, and in each
                        // frame every melon gets OnUpdate and then one OnGUI. Unity's frame times
                        // vary, it runs every Update before any OnGUI, and it may call OnGUI more
                        // than once in a frame.
                        for (int n = (int)MathF.Round(Number(arg) * 20); n > 0; n--)
                        {
                            frame++;
                            Time.unscaledDeltaTime = 0.05f;
                            Time.unscaledTime = frame * 0.05f;
                            (Input.Down, Input.Next) = (Input.Next, Input.Down);
                            Input.Next.Clear();
                            GUI.Drawn.Clear();
                            foreach (var m in MelonBase.RegisteredMelons.ToArray()) { m.OnUpdate(); m.OnGUI(); }
                        }
                        break;
                    case "show":
                        Console.WriteLine(FormattableString.Invariant($"--- frame at {Time.unscaledTime:0.00} s"));
                        GUI.Drawn.ForEach(Console.WriteLine);
                        break;
                    default: Console.WriteLine($"unknown command: {line}"); break;
                }
            }
            catch (Exception e) when (e is NullReferenceException or FormatException or ArgumentException)
            {
                Console.WriteLine($"cannot do '{line}': {(e is NullReferenceException ? "no save is loaded" : e.Message)}");
            }
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
}
