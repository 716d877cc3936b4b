using System.Diagnostics;
using System.IO;
using System.Linq;
using MelonLoader;
using NetWorth;
using Xunit;

// Each test starts the stand-in game on the built mod in a new working folder and types commands.
public class GameTests
{
    /// <summary>
    /// This is the panel's rectangle at the top right: 1600 + 300 ends 20 pixels short of the
    /// 1920-wide screen. The trailing space lets the fill colour follow it.
    /// </summary>
    const string Panel = "fill 1600 70 300 132 ";

    static string NewFolder() => Directory.CreateTempSubdirectory().FullName;

    // What the game printed: the start, then what each "show" printed.
    static string[] Run(string folder, params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet") { WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true };
        start.ArgumentList.Add(typeof(MelonBase).Assembly.Location);
        start.ArgumentList.Add(typeof(NetWorthCore).Assembly.Location);
        using var game = Process.Start(start);
        game.StandardInput.Write(string.Join("\n", commands));
        game.StandardInput.Close();
        string output = game.StandardOutput.ReadToEnd();
        game.WaitForExit();
        return output.Split("--- frame");
    }

    static int Count(string shown, string start) => shown.Split('\n').Count(l => l.StartsWith(start));

    [Fact]
    public void FullPanelShowsWorthChangeCashAndBank()
    {
        // Net worth is cash plus bank, 1200 + 300 = $1,500. Both are set before the first frame,
        // so that is the starting worth and the change reads +$0.
        var shown = Run(NewFolder(), "load", "cash 1200", "bank 300", "wait 1", "show");
        Assert.Contains("Press N to switch", shown[0]);
        Assert.Contains(Panel, shown[1]);
        foreach (var text in new[] { "NET WORTH", "$1,500", "+$0  since you loaded in", "CASH", "$1,200", "BANK", "$300" })
            Assert.Contains(": " + text + "\n", shown[1]);
    }

    [Fact]
    public void ToggleKeyCyclesModesAndPreferencesAreKept()
    {
        var folder = NewFolder();
        // Two presses of N go from the full panel to a 250 by 40 bar without cash and bank, then
        // to nothing, and the saved Mode becomes 2. In the second run, with the corner and key
        // edited in the file, the panel stays hidden, and one F5 press wraps back to the full
        // panel at the bottom left.
        var shown = Run(folder, "load", "wait 1", "key N", "wait 1", "show", "key N", "wait 1", "show");
        Assert.Contains("fill 1650 70 250 40 ", shown[1]);
        Assert.DoesNotContain("CASH", shown[1]);
        Assert.DoesNotContain("fill", shown[2]);

        var file = Path.Combine(folder, "UserData", "MelonPreferences.cfg");
        var saved = File.ReadAllText(file);
        Assert.Contains("Mode = 2", saved);
        File.WriteAllText(file, saved.Replace("TopRight", "BottomLeft").Replace("ToggleKey = N", "ToggleKey = F5"));
        shown = Run(folder, "load", "wait 1", "show", "key F5", "wait 1", "show");
        Assert.Contains("Press F5 to switch", shown[0]);
        Assert.DoesNotContain("fill", shown[1]);
        Assert.Contains("fill 20 818 300 132 ", shown[2]);
        Assert.Contains("CASH", shown[2]);
    }

    [Fact]
    public void MilestonesToastOnlyTheHighestMarkPassed()
    {
        // 60000 is the worth at load, so no toast appears. The jump to 300000 toasts only $250k,
        // the highest mark passed.
        var shown = Run(NewFolder(), "load", "cash 60000", "wait 1", "show", "cash 300000", "wait 1", "show");
        Assert.DoesNotContain("You passed", shown[1]);
        Assert.Contains(": You passed $250k in net worth!\n", shown[2]);

        var folder = NewFolder();
        Directory.CreateDirectory(Path.Combine(folder, "UserData"));
        File.WriteAllText(Path.Combine(folder, "UserData", "MelonPreferences.cfg"), "[NetWorth]\nMilestones = false\n");
        shown = Run(folder, "load", "wait 1", "cash 300000", "wait 1", "show");
        Assert.Contains("$300,000", shown[1]);
        Assert.DoesNotContain("You passed", shown[1]);
    }

    [Fact]
    public void ChangesFlashAndLossesShowRedUntilTheNextLoad()
    {
        // The drop from 1000 to 800 turns the panel fill and the change line red (1 0.42 0.38). A
        // later 0.5 rise leaves a single panel fill, and after unload and load the worth of 500 is
        // the new start, so the change reads +$0.
        var shown = Run(NewFolder(), "load", "cash 1000", "wait 2", "show", "cash 800", "wait 1", "show",
            "wait 2", "cash 800.5", "wait 1", "show", "unload", "load", "cash 500", "wait 1", "show");
        Assert.Equal(1, Count(shown[1], Panel));
        Assert.Contains(Panel + "1 0.42 0.38 ", shown[2]);
        Assert.Contains(" 1 0.42 0.38 1 13 bold: -$200  since you loaded in\n", shown[2]);
        Assert.Equal(1, Count(shown[3], Panel));
        Assert.Contains(": +$0  since you loaded in\n", shown[4]);
    }

    [Fact]
    public void NothingIsDrawnOutsideTheGameOrBesideSchedule2()
    {
        // No panel is drawn before a save loads, while a menu counts as open, or while the loading
        // screen is up. It comes back once the loading screen closes.
        var shown = Run(NewFolder(), "wait 1", "show", "load", "menu 1", "wait 1", "show",
            "menu 0", "loading on", "wait 1", "show", "loading off", "wait 1", "show");
        Assert.All(shown[1..4], s => Assert.DoesNotContain("fill", s));
        Assert.Contains(Panel, shown[4]);

        // Another melon named Schedule 2.0 registered beside the mod keeps the mod from drawing at
        // all.
        shown = Run(NewFolder(), "melon Schedule 2.0", "load", "wait 1", "show");
        Assert.DoesNotContain("fill", shown[1]);
    }
}
