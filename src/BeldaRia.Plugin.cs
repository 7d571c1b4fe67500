/*
 * Registers the plugin, binds three boolean settings in the General section and applies the two
 * Harmony patch classes. The patches read these static entries through Value each time they run,
 * so their behaviour follows the current settings rather than the values at load.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using UnityEngine;

namespace Alranix.ValuablesUncapped;

[BepInPlugin(PluginGuid, PluginName, "1.3.1")]
public sealed class BeldaRiaPlugin : BaseUnityPlugin
{
    public const string PluginGuid = "alranix.repo.valuablesbypass";
    public const string PluginName = "BeldaRia";
    public const string PluginVersion = "1.3.0";

    /// <summary>
    /// Set in Awake; the null! only quiets nullable warnings, so nothing may read these before
    /// Awake has run.
    /// </summary>
    internal static ManualLogSource Log = null!;
    internal static ConfigEntry<bool> BypassValueBudget = null!;
    internal static ConfigEntry<bool> FillValuableSpots = null!;
    internal static ConfigEntry<bool> HostOnly = null!;

    private void Awake()
    {
        Log = Logger;

        BypassValueBudget = Config.Bind(
            "General",
            "BypassValueBudget",
            true,
            "Ignores the total value budget so expensive valuables no longer reduce how many valuables spawn.");

        FillValuableSpots = Config.Bind(
            "General",
            "FillValuableSpots",
            false,
            "Uses most valid valuable spots instead of the vanilla spawn amount caps.");

        HostOnly = Config.Bind(
            "General",
            "HostOnly",
            true,
            "Applies the bypass only on the host/master client.");

        // Patching comes after every entry is bound, so the prefixes never see an unassigned
        // config field.
        var harmony = new Harmony(PluginGuid);
        harmony.PatchAll(typeof(ValuableDirectorSetupHostPatch));
        harmony.PatchAll(typeof(ValuableDirectorSpawnValuablePatch));
    }
}
