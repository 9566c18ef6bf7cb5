using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using UnityEngine;

using Player;
using Telretor.Application.Managers;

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

		/// <summary>How far the pen may go from the camera's centre (the 1080 by 1920 screen's 9:16 times 8).</summary>
		private const float Border = 4.5f;

		/// <summary>A trap goes on being avoided this long after it was last seen.</summary>
		private const float Memory = 3f;

		private readonly Session game;

		/// <summary>What the pilot steers for: "coin", "boost", "bot", or "edge" to fall off a bridge.</summary>
		public string[] seek = { "boost", "bot", "coin" };

		public string screen = "";

		/// <summary>
		/// Each trap seen: a saw or a blade is listed only while it is low, and a car or a soup
		/// moves sideways, so a trap keeps the x it has been seen at and its last sideways speed.
		/// </summary>
		private class Seen
		{
			public float near, far, from, to, left, right, speed, time;
		}

		private readonly List<Seen> seen = new List<Seen>();

		private float lastZ, lastTime, penSpeed = 25;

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
			float z = Number(Regex.Match(screen, @"pen: x \S+  z (\S+)").Groups[1].Value);
			if (Time.time > lastTime && z > lastZ)
			{
				penSpeed = (z - lastZ) / (Time.time - lastTime);
			}
			lastZ = z;
			lastTime = Time.time;
			Remember(z);
			float target = Target(x, z);
			if (System.Math.Abs(target - x) > 0.3f)
			{
				screen = game.Execute("drag " + Pixels(target).ToString("F0", CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// The drag that takes the pen closest to target, found by working out where each drag
		/// leaves it (see Landing).
		/// </summary>
		private static float Pixels(float target)
		{
			float x = MarkerManager.Instance.joints.transform.position.x;
			float shift = ControlManager.control.GetShift();
			float low = -1500, high = 1500;
			for (int i = 0; i < 30; i++)
			{
				float middle = (low + high) / 2;
				if (Landing(x, shift, middle) < target)
				{
					low = middle;
				}
				else
				{
					high = middle;
				}
			}
			return (low + high) / 2;
		}

		/// <summary>
		/// Where a drag of pixels leaves the pen, as the Control moves it: in each of the drag's ten
		/// frames the pen goes half way to where the pointer points, within the border around the
		/// camera's centre (shift), and the camera follows a pen more than a unit off its centre.
		/// </summary>
		private static float Landing(float x, float shift, float pixels)
		{
			float start = x - shift;
			float follow = SettingsManager.application.markerSpeed * 0.9f * 0.55f * PlayerLoop.FrameTime;
			for (int frame = 1; frame <= 10; frame++)
			{
				float pointer = pixels * System.Math.Min(frame, 6) / 6 / PixelsPerUnit;
				x = Mathf.Clamp(Mathf.Lerp(x, Mathf.Clamp(start + pointer + shift, shift - Border, shift + Border), 0.5f), -7, 7);
				if (pixels > 0 && x > shift + 1)
				{
					shift += (x - (shift + 1)) * follow;
				}
				else if (pixels < 0 && x < shift - 1)
				{
					shift += (x - (shift - 1)) * follow;
				}
			}
			return x;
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

		/// <summary>
		/// Matches each trap on the screen with the one seen before at its z and nearest in x, and
		/// forgets the traps passed or not seen for a while.
		/// </summary>
		private void Remember(float z)
		{
			var matched = new List<Seen>();
			foreach (var trap in Ahead().Where(t => t.Item1 == "trap"))
			{
				float near = z + trap.Item4, far = z + trap.Item5, middle = (trap.Item2 + trap.Item3) / 2;
				Seen known = seen.Where(s => !matched.Contains(s) && System.Math.Abs(s.near + s.far - near - far) < 2 && System.Math.Abs((s.from + s.to) / 2 - middle) < 4)
					.OrderBy(s => System.Math.Abs((s.from + s.to) / 2 - middle)).FirstOrDefault();
				if (known == null)
				{
					known = new Seen { left = trap.Item2, right = trap.Item3 };
					seen.Add(known);
				}
				else if (Time.time > known.time)
				{
					known.speed = (middle - (known.from + known.to) / 2) / (Time.time - known.time);
				}
				known.near = near;
				known.far = far;
				known.from = trap.Item2;
				known.to = trap.Item3;
				known.left = System.Math.Min(known.left, trap.Item2);
				known.right = System.Math.Max(known.right, trap.Item3);
				known.time = Time.time;
				matched.Add(known);
			}
			seen.RemoveAll(s => s.far < z - 2 || s.time < Time.time - Memory);
		}

		/// <summary>
		/// The traps to keep clear of: kind, x from, x to, z from, z to, as Ahead. A trap seen moving
		/// now is where it gets at its speed by the time the pen is there; any other spans every x
		/// it has been seen at.
		/// </summary>
		private List<Tuple<string, float, float, float, float>> Traps(float z)
		{
			return seen.Select(s =>
			{
				if (s.time == Time.time && System.Math.Abs(s.speed) > 1)
				{
					float move = s.speed * ((s.near - z) / penSpeed + 0.3f);
					return Tuple.Create("trap", s.from + move, s.to + move, s.near - z, s.far - z);
				}
				return Tuple.Create("trap", s.left, s.right, s.near - z, s.far - z);
			}).ToList();
		}

		private float Target(float x, float z)
		{
			var ahead = Ahead().Where(t => t.Item1 != "trap").Concat(Traps(z)).ToList();
			// A lane is clear up to reach when no trap ahead closer than reach is within margin of
			// it; it is free when it is clear by margin and has ground under it every 2 units up to reach.
			Func<float, float, float, bool> clear = (lane, reach, margin) =>
				!ahead.Any(t => t.Item1 == "trap" && t.Item4 < reach && t.Item5 > -1 && t.Item2 - margin < lane && lane < t.Item3 + margin);
			Func<float, float, float, bool> free = (lane, reach, margin) => clear(lane, reach, margin)
				&& Enumerable.Range(0, (int)(reach / 2) + 1).All(i => ahead.Any(g => g.Item1 == "ground" && g.Item4 <= i * 2 && i * 2 <= g.Item5 && g.Item2 + 0.6f < lane && lane < g.Item3 - 0.6f));
			// The pen slides across every lane on its way, over the drag's fifth of a second and
			// while its body follows, so those must be clear that far ahead.
			float crossing = penSpeed * 0.25f + 1.5f;
			Func<float, bool> reachable = lane => Enumerable.Range(0, 81).Select(i => -10f + i * 0.25f)
				.Where(l => l > System.Math.Min(lane, x) && l < System.Math.Max(lane, x)).All(l => clear(l, crossing, 0.5f));
			var lanes = Enumerable.Range(0, 53).Select(i => -6.5f + i * 0.25f).ToList();

			if (seek.Contains("edge"))
			{
				var bridge = ahead.FirstOrDefault(g => g.Item1 == "ground" && g.Item3 - g.Item2 < 15 && g.Item4 < 3 && g.Item5 > 3);
				if (bridge != null)
				{
					return bridge.Item2 + bridge.Item3 > 0 ? bridge.Item2 - 1.5f : bridge.Item3 + 1.5f;
				}
			}
			var wanted = ahead.Where(t => seek.Contains(t.Item1) && t.Item4 > 2 && t.Item4 < 20).OrderBy(t => t.Item4)
				.Select(t => (t.Item2 + t.Item3) / 2).Where(lane => System.Math.Abs(lane - x) <= 4 && free(lane, 28, 1.5f) && reachable(lane)).ToList();
			if (wanted.Count > 0)
			{
				return wanted[0];
			}
			// The pen stays where it is free; else it goes to the nearest free lane, with room to
			// spare where there is one.
			foreach (float reach in new[] { 28f, 20f, 12f, 6f })
			{
				if (free(x, reach, 1))
				{
					return x;
				}
				foreach (float margin in new[] { 2f, 1f })
				{
					var open = lanes.Where(lane => free(lane, reach, margin) && reachable(lane)).ToList();
					if (open.Count > 0)
					{
						return open.OrderBy(lane => System.Math.Abs(lane - x)).First();
					}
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
