// Stand-in for the game's level classes: a level with an amount cap, a value budget and one
// valuable per spot, set up by the host.
using System.Runtime.CompilerServices;

public class ValuableDirector(int maxAmount, float totalMaxValue, IEnumerable<float> values)
{
    public enum ValuableDebug { Normal, All }

    private ValuableDebug valuableDebug = ValuableDebug.Normal;
    private float totalMaxValue = totalMaxValue;
    private readonly List<float> spots = values.ToList();

    public readonly List<float> Spawned = new();

    public void SetupHost()
    {
        var amount = valuableDebug == ValuableDebug.All ? spots.Count : Math.Min(maxAmount, spots.Count);
        foreach (var value in spots.Take(amount))
        {
            SpawnValuable(new PrefabRef(value), new ValuableVolume());
        }
    }

    // Not inlined: the JIT would otherwise inline it into SetupHost and the patch would not run.
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SpawnValuable(PrefabRef prefab, ValuableVolume volume)
    {
        if (prefab.Value > totalMaxValue)
        {
            return;
        }

        totalMaxValue -= prefab.Value;
        Spawned.Add(prefab.Value);
    }
}

public class PrefabRef(float value)
{
    public readonly float Value = value;
}

public class ValuableVolume
{
}

public static class SemiFunc
{
    // Set by the host: false when it plays a client that is not the master.
    public static bool MasterClient = true;

    public static bool IsMasterClientOrSingleplayer() => MasterClient;
}
