using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using Player;

using State = StatesManager.State;

namespace Telretor.Tests
{
	/// <summary>
	/// Plays a race as a player would: it reads the track ahead off the Player's screen and drags
	/// the pen to a free lane on the ground, going for the things it seeks when they are safe.
	/// </summary>
	public class Pilot
	{
		/// <summary>Pixels of drag for one unit sideways (half the 1080 screen moves 5 units).</summary>
		private const float PixelsPerUnit = 108f;

		private readonly Session game;

		/// <summary>What the pilot steers for: "coin", "boost", "bot", or "edge" to fall off a bridge.</summary>
		public string[] seek = { "boost", "bot", "coin" };

		public string screen = "";

		public Pilot(Session game)
		{
			this.game = game;
		}

		/// <summary>Steers while the state is GAME (or the countdown before it), until reached.</summary>
		public void Race(Func<bool> reached)
		{
			for (float time = 0; time < 120 && Racing() && !reached(); time += 0.1f)
			{
				Step();
			}
		}

		/// <summary>Steers for one tenth of a second.</summary>
		public void Step()
		{
			screen = game.Execute("wait 0.1");
			if (StatesManager.currentState != State.GAME || !screen.Contains("pen: "))
			{
				return;
			}
			float x = Number(Regex.Match(screen, @"pen: x (\S+)").Groups[1].Value);
			float target = Target(x);
			if (System.Math.Abs(target - x) > 0.3f)
			{
				screen = game.Execute("drag " + (Drag(target - x) * PixelsPerUnit).ToString("F0", CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// The drag that moves the pen by units: once the pen is more than a unit off the camera
		/// centre the camera follows it, and the pen goes on further, about twice the rest.
		/// </summary>
		private static float Drag(float units)
		{
			float size = System.Math.Abs(units);
			return System.Math.Sign(units) * (size <= 1 ? size : 1 + (size - 1) / 2);
		}

		public static bool Racing()
		{
			return StatesManager.currentState == State.GAME || StatesManager.currentState == State.TUTORIAL || StatesManager.currentState == State.MENU;
		}

		/// <summary>The things ahead: kind, x from, x to, z from, z to (z from the pen).</summary>
		private IEnumerable<Tuple<string, float, float, float, float>> Ahead()
		{
			foreach (Match item in Regex.Matches(screen, @"  (\w+) x (\S+)\.\.(\S+)  z (\S+)\.\.(\S+)"))
			{
				yield return Tuple.Create(item.Groups[1].Value, Number(item.Groups[2].Value), Number(item.Groups[3].Value), Number(item.Groups[4].Value), Number(item.Groups[5].Value));
			}
		}

		private float Target(float x)
		{
			var ahead = Ahead().ToList();
			// A lane is clear up to reach when no trap ahead closer than reach is within margin of
			// it; it is free when it is clear by 1 and has ground under it every 2 units up to reach.
			Func<float, float, float, bool> clear = (lane, reach, margin) =>
				!ahead.Any(t => t.Item1 == "trap" && t.Item4 < reach && t.Item5 > -1 && t.Item2 - margin < lane && lane < t.Item3 + margin);
			Func<float, float, bool> free = (lane, reach) => clear(lane, reach, 1)
				&& Enumerable.Range(0, (int)(reach / 2) + 1).All(i => ahead.Any(g => g.Item1 == "ground" && g.Item4 <= i * 2 && i * 2 <= g.Item5 && g.Item2 + 0.6f < lane && lane < g.Item3 - 0.6f));
			// One drag moves the pen at most 4 units (the camera holds it within 4.5 of its centre),
			// and it slides across every lane on its way, so those must be clear close ahead.
			Func<float, float> step = lane => System.Math.Max(x - 4, System.Math.Min(x + 4, lane));
			Func<float, bool> reachable = lane => Enumerable.Range(0, 53).Select(i => -6.5f + i * 0.25f)
				.Where(l => l > System.Math.Min(step(lane), x) && l < System.Math.Max(step(lane), x)).All(l => clear(l, 6, 0.4f));

			if (seek.Contains("edge"))
			{
				var bridge = ahead.FirstOrDefault(g => g.Item1 == "ground" && g.Item3 - g.Item2 < 15 && g.Item4 < 3 && g.Item5 > 3);
				if (bridge != null)
				{
					return bridge.Item2 + bridge.Item3 > 0 ? bridge.Item2 - 1.5f : bridge.Item3 + 1.5f;
				}
			}
			var wanted = ahead.Where(t => seek.Contains(t.Item1) && t.Item4 > 2 && t.Item4 < 20).OrderBy(t => t.Item4)
				.Select(t => (t.Item2 + t.Item3) / 2).Where(lane => System.Math.Abs(lane - x) <= 4 && free(lane, 28) && reachable(lane)).ToList();
			if (wanted.Count > 0)
			{
				return wanted[0];
			}
			foreach (float reach in new[] { 28f, 20f, 12f, 6f })
			{
				if (free(x, reach))
				{
					return x;
				}
				var lanes = Enumerable.Range(0, 53).Select(i => -6.5f + i * 0.25f).Where(lane => free(lane, reach) && reachable(lane)).ToList();
				if (lanes.Count > 0)
				{
					return step(lanes.OrderBy(lane => System.Math.Abs(lane - x)).First());
				}
			}
			return x;
		}

		private static float Number(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}
	}
}
