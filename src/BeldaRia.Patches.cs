/*
 * Two Harmony prefixes change how a level's valuables spawn. One runs before
 * ValuableDirector.SetupHost and writes the private valuableDebug field to All when spot filling
 * is on. The other runs before each single-valuable spawn call and raises the private
 * totalMaxValue to infinity. Both return early on non-master clients when HostOnly is set.
 */
using System;
using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace Alranix.ValuablesUncapped;

[HarmonyPatch(typeof(ValuableDirector), nameof(ValuableDirector.SetupHost))]
internal static class ValuableDirectorSetupHostPatch
{
    private static readonly AccessTools.FieldRef<ValuableDirector, ValuableDirector.ValuableDebug> ValuableDebugRef =
        AccessTools.FieldRefAccess<ValuableDirector, ValuableDirector.ValuableDebug>("valuableDebug");

    private static void Prefix(ValuableDirector __instance)
    {
        if (!BeldaRiaPlugin.FillValuableSpots.Value)
        {
            return;
        }

        if (BeldaRiaPlugin.HostOnly.Value && !SemiFunc.IsMasterClientOrSingleplayer())
        {
            return;
        }

        // Written before SetupHost runs, so SetupHost reads All instead of the unpatched mode.
        ValuableDebugRef(__instance) = ValuableDirector.ValuableDebug.All;
    }
}

[HarmonyPatch]
internal static class ValuableDirectorSpawnValuablePatch
{
    private static readonly Type ValuableDirectorType =
        AccessTools.TypeByName("ValuableDirector") ?? throw new TypeLoadException("ValuableDirector");

    private static readonly AccessTools.FieldRef<object, float> TotalMaxValueRef =
        AccessTools.FieldRefAccess<float>(ValuableDirectorType, "totalMaxValue");

    /// <summary>
    /// Tries SpawnValuable, then Spawn, both taking (PrefabRef, ValuableVolume); if neither exists
    /// it throws rather than patching nothing.
    /// </summary>
    private static MethodBase TargetMethod()
    {
        var prefabRefType = AccessTools.TypeByName("PrefabRef") ?? throw new TypeLoadException("PrefabRef");
        var valuableVolumeType = AccessTools.TypeByName("ValuableVolume") ?? throw new TypeLoadException("ValuableVolume");

        var method =
            AccessTools.Method(ValuableDirectorType, "SpawnValuable", new[] { prefabRefType, valuableVolumeType }) ??
            AccessTools.Method(ValuableDirectorType, "Spawn", new[] { prefabRefType, valuableVolumeType });

        return method ?? throw new MissingMethodException("ValuableDirector", "SpawnValuable(PrefabRef, ValuableVolume)");
    }

    private static void Prefix(object __instance)
    {
        if (!BeldaRiaPlugin.BypassValueBudget.Value)
        {
            return;
        }

        if (BeldaRiaPlugin.HostOnly.Value && !SemiFunc.IsMasterClientOrSingleplayer())
        {
            return;
        }

        try
        {
            // Written before every spawn call, so the budget is infinite each time a valuable is
            // spawned.
            TotalMaxValueRef(__instance) = float.PositiveInfinity;
        }
        catch (Exception ex)
        {
            // Logged rather than rethrown, so a failed write never stops the spawn itself.
            BeldaRiaPlugin.Log.LogError($"Failed to bypass valuable budget: {ex}");
        }
    }
}
