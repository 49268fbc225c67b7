using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game through the start (example/), as a player does.</summary>
static class Play
{
	public static void Start(params string[] prefs)
	{
		Player.Boot(prefs);
		// The 400 steps let boot reach the first calibration screen, which Fly clicks next.
		Host.Step(400);
	}
	/// <summary>Toy Land (or the level given) loaded and resumed from the first calibration screen.</summary>
	public static PlaneBody Fly(string level = Content.ToyLand, params string[] prefs)
	{
		// The level goes in as one more pref, after any the caller gave.
		Start(prefs.Append("LEVEL_TO_LOAD=" + level).ToArray());
		Do("click First Calibration OK", "run 60");
		return PlaneBody.com;
	}
	public static void Do(params string[] commands)
	{
		foreach (string c in commands) Player.Run(c);
	}
	/// <summary>
	/// Errors become strings so a failing assert lists them.
	/// </summary>
	public static void NoErrors() => Assert.Empty(Host.errors.Select(e => e.ToString()));
}
