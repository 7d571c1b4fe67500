// Plays the host's part for one level: [client] maxAmount totalMaxValue value...
using System.Globalization;
using Alranix.ValuablesUncapped;
using BepInEx.Bootstrap;

var client = args.FirstOrDefault() == "client";
// Skips the optional client flag and parses the rest with invariant culture, so "client 3 5000
// 1000 4000" gives cap 3, budget 5000 and values 1000 and 4000.
var level = args.Skip(client ? 1 : 0).Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToArray();
SemiFunc.MasterClient = !client;

// Runs the plugin's Awake before the level is set up.
Chainloader.Load(typeof(BeldaRiaPlugin).Assembly);
var director = new ValuableDirector((int)level[0], level[1], level[2..]);
director.SetupHost();
Console.WriteLine($"Spawned {director.Spawned.Count} of {level.Length - 2} valuables, worth {director.Spawned.Sum()}");
