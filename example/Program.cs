/*
 * Runs the game from the console. Main seeds the random generator, sends log lines to the console,
 * starts a scene and runs 30 frames, then reads one command per line. Run maps each command to a
 * frame step, a simulated input or a scene load, and returns false for an unknown command or one
 * with too few words. After every handled line, errors included, the status read now is compared
 * with the previous one and only the keys that changed are printed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part: builds the main scene, runs it frame by frame, and reads the player's
/// input, one line at a time, printing after each line what changed.
/// </summary>
public static class Program
{
	const string Help = @"commands:
  frames N                  run N frames (default 1)
  click NAME                click the active object of that name
  drag X1 Y1 X2 Y2 [STEPS]  drag a finger in screen pixels (1080 x 1920, origin bottom left)
  slide NAME VALUE          move the active slider of that name to VALUE (0 to 1)
  close                     close the open interstitial ad
  scene NAME                load a scene: Main, Make, Painter, MaskSelect, Quiz, Symmetry, Helix
  drop                      (Helix) the ball falls to the next ring and hits the part under it
  tilt X Y Z                the device's acceleration (in g)
  gyro X Y Z                the device's attitude (Euler angles in degrees)
  quit";

	public static void Main(string[] args)
	{
		// A fixed seed gives the same random sequence on every run.
		UnityEngine.Random.InitState(1);
		UnityEngine.Debug.output = line => Console.WriteLine("  log: " + line);
		// A second argument "landscape": the device's natural orientation is landscape.
		if (args.Length > 1 && args[1] == "landscape") AndroidDevice.orientation = 2;
		SceneBuilder.Start(args.Length > 0 ? args[0] : SceneBuilder.Main);
		Engine.Frames(30);
		Console.WriteLine(Help);
		var before = Status.Read();
		Console.WriteLine("started: " + string.Join(", ", before.Select(p => p.Key + "=" + p.Value)));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// RemoveEmptyEntries drops doubled spaces, so a blank or all-space line yields no
			// words and is skipped without a status check.
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "quit") break;
			try
			{
				if (!Run(words)) { Console.WriteLine(Help); continue; }
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
			}
			var after = Status.Read();
			// A key counts if it is new or its value differs; keys that vanished are not listed.
			// For before {score=1} and after {score=2, lives=3} the line reads: changed: score 1
			// -> 2, lives - -> 3.
			var changes = after.Where(p => !before.TryGetValue(p.Key, out var v) || v != p.Value)
				.Select(p => p.Key + " " + (before.TryGetValue(p.Key, out var v) ? v : "-") + " -> " + p.Value).ToList();
			Console.WriteLine(changes.Count == 0 ? "no change" : "changed: " + string.Join(", ", changes));
			before = after;
		}
	}

	/// <summary>
	/// The invariant culture makes 0.5 parse the same under any machine locale.
	/// </summary>
	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static bool Run(string[] w)
	{
		switch (w[0])
		{
			case "frames":
				Engine.Frames(w.Length > 1 ? int.Parse(w[1]) : 1);
				return true;
			case "click" when w.Length > 1:
				if (!Player.Click(w[1])) Console.WriteLine("nothing active is named " + w[1]);
				return true;
			case "drag" when w.Length >= 5:
				// Without a sixth word the drag takes 20 steps.
				Player.Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]), w.Length > 5 ? int.Parse(w[5]) : 20);
				return true;
			case "slide" when w.Length > 2:
				if (!Player.Slide(w[1], F(w[2]))) Console.WriteLine("no active slider is named " + w[1]);
				return true;
			case "close":
				var ad = GoogleMobileAds.Api.InterstitialAd.last;
				if (ad == null || !ad.showing) Console.WriteLine("no interstitial is open");
				else Engine.Frame(input: ad.Close);
				return true;
			case "drop":
				var part = Player.Drop();
				Console.WriteLine(part == null ? "the ball hit nothing" : "the ball hit a " + (part.isDeath ? "death" : "basic") + " part");
				return true;
			case "tilt" when w.Length > 3:
				Input.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3]));
				Engine.Frame();
				return true;
			case "gyro" when w.Length > 3:
				Input.gyro.attitude = Quaternion.Euler(F(w[1]), F(w[2]), F(w[3]));
				Engine.Frame();
				return true;
			case "scene" when w.Length > 1:
				Application.LoadLevel(w[1]);
				Engine.Frames(30);
				return true;
		}
		return false;
	}
}
