// One class: the tests share the plugin's static settings and its config file.
using Alranix.ValuablesUncapped;
using BepInEx.Bootstrap;
using Xunit;

public class PluginTests
{
    /// <summary>
    /// The stub's BaseUnityPlugin builds this same path from the GUID, so the tests write the file
    /// the plugin reads.
    /// </summary>
    private const string ConfigPath = "BepInEx/config/" + BeldaRiaPlugin.PluginGuid + ".cfg";

    private static void Load(string saved, bool master = true)
    {
        Directory.CreateDirectory("BepInEx/config");
        // The file must exist before loading, because the stub's ConfigFile reads it once when the
        // plugin is constructed.
        File.WriteAllText(ConfigPath, saved);
        SemiFunc.MasterClient = master;
        Chainloader.Load(typeof(BeldaRiaPlugin).Assembly);
    }

    private static int Spawned(int maxAmount, params float[] values)
    {
        var director = new ValuableDirector(maxAmount, 5000, values);
        director.SetupHost();
        return director.Spawned.Count;
    }

    /// <summary>
    /// Cap 3, budget 5000: without patches 1000 and 4000 spawn, leaving 0, and 2500 is refused, so
    /// 2 spawn.
    /// </summary>
    private static int Level() => Spawned(3, 1000, 4000, 2500, 800, 300);

    [Fact]
    public void LoadBindsSavedValuesOverDefaults()
    {
        // "maybe" does not parse as a bool, so FillValuableSpots keeps its default, and
        // BypassValueBudget, absent from the file, takes its default too.
        Load("[General]\nHostOnly = false\nFillValuableSpots = maybe\n");

        Assert.False(BeldaRiaPlugin.HostOnly.Value);
        Assert.False(BeldaRiaPlugin.FillValuableSpots.Value);
        Assert.True(BeldaRiaPlugin.BypassValueBudget.Value);
        var file = File.ReadAllText(ConfigPath);
        Assert.Contains("BypassValueBudget = True", file);
        Assert.Contains("FillValuableSpots = False", file);
        Assert.Contains("HostOnly = False", file);
    }

    [Fact]
    public void PatchesFollowTheCurrentSettings()
    {
        Load("");
        Assert.Equal(3, Level());
        BeldaRiaPlugin.BypassValueBudget.Value = false;
        Assert.Equal(2, Level());
        BeldaRiaPlugin.FillValuableSpots.Value = true;
        // All five spots are tried, but the budget still stops after 1000 and 4000.
        Assert.Equal(2, Level());
        BeldaRiaPlugin.BypassValueBudget.Value = true;
        // With both settings on, every spot spawns and none is refused.
        Assert.Equal(5, Level());
    }

    [Fact]
    public void HostOnlyKeepsBothPatchesOffOnAClient()
    {
        // Each patch alone would spawn 2 here, both 3, neither 1.
        Load("[General]\nFillValuableSpots = true\n", master: false);
        Assert.Equal(1, Spawned(2, 1000, 4500, 300));
        // On this non-master client, both patches act only once HostOnly is off.
        BeldaRiaPlugin.HostOnly.Value = false;
        Assert.Equal(3, Spawned(2, 1000, 4500, 300));
    }
}
