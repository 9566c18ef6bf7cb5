using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace Telretor.Tests
{
	/// <summary>
	/// Runs a test in a fresh copy of the program, as a new start of the app: the game keeps its
	/// state in statics, so each run loads the stubs, the framework, the game, the Player and these
	/// tests anew, with its data folder (PlayerPrefs) given by the test.
	/// </summary>
	public static class Fresh
	{
		private static readonly string[] own = { "Stubs", "Telretor", "Telretor.Application", "Player", "Telretor.Tests" };

		/// <summary>True inside a fresh copy.</summary>
		private static bool inside = false;

		private class Copy : AssemblyLoadContext
		{
			public Copy() : base(true)
			{
			}

			protected override Assembly Load(AssemblyName name)
			{
				return own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
			}
		}

		/// <summary>
		/// Outside a fresh copy, runs the calling test method in one, with a new data folder, and
		/// returns true; inside it, returns false so the test goes on. A test starts with
		/// `if (Fresh.Start(this)) return;`.
		/// </summary>
		public static bool Start(object test, [CallerMemberName] string method = null)
		{
			if (inside)
			{
				return false;
			}

			Run(test, method, NewFolder());

			return true;
		}

		/// <summary>Runs the test's method in a fresh copy whose data folder is folder.</summary>
		public static void Run(object test, string method, string folder)
		{
			Copy copy = new Copy();
			try
			{
				Assembly tests = copy.LoadFromAssemblyName(typeof(Fresh).Assembly.GetName());
				tests.GetType(typeof(Fresh).FullName).GetField(nameof(inside), BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
				copy.LoadFromAssemblyName(new AssemblyName("Stubs")).GetType("UnityEngine.Application").GetProperty("persistentDataPath").SetValue(null, folder);

				Type type = tests.GetType(test.GetType().FullName);
				type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(Activator.CreateInstance(type), null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			finally
			{
				copy.Unload();
			}
		}

		public static string NewFolder()
		{
			return Path.Combine(Path.GetTempPath(), "telretor-tests-" + Guid.NewGuid().ToString("N"));
		}
	}
}
