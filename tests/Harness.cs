// Test helper: starts the game as the start program does, each test in a load context of its
// own (a fresh process in effect) with a new PlayerPrefs folder, then drives it as a player.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
	// Starts the game with a new player's data; seed runs first to set PlayerPrefs as a saved game.
	// scene builds the start scene (the casino's by default, or VideoPokerScene.Build).
	public static void StartGame(Action seed = null, float seconds = 8f, Func<GameObject> scene = null)
	{
		EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "casino-tests", Guid.NewGuid().ToString("N"));
		Restart(seed, seconds, scene);
	}

	// Ends the running game and starts it again with the player's saved data, as a device restart.
	public static void Restart(Action seed = null, float seconds = 8f, Func<GameObject> scene = null)
	{
		EngineLoop.Reset();
		EngineLoop.Log = line => { if (line.StartsWith("[Exception]")) throw new Exception(line); };
		if (seed != null)
		{
			seed();
		}
		(scene ?? StartScene.Build)();
		EngineLoop.Run(seconds);
	}

	// Plays on a copy of the game's data whose GameLevelData is edited, as a player edits the
	// build's copy to put another game type or variant on a level.
	public static void EditLevelData(Func<string, string> edit)
	{
		string dir = Path.Combine(Path.GetTempPath(), "casino-tests", Guid.NewGuid().ToString("N"));
		foreach (string file in Directory.GetFiles(EngineLoop.ResourcesPath, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(dir, Path.GetRelativePath(EngineLoop.ResourcesPath, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		string data = Path.Combine(dir, "GameData", "GameLevelData.json");
		File.WriteAllText(data, edit(File.ReadAllText(data)));
		EngineLoop.ResourcesPath = dir;
	}

	public static void Click(string path)
	{
		Assert.True(EngineLoop.Click(path), "no active button at " + path);
		EngineLoop.Frame();
	}

	public static GameObject Find(string path)
	{
		return EngineLoop.FindActive(path);
	}

	public static void Wait(float seconds)
	{
		EngineLoop.Run(seconds);
	}

	public static void Key(KeyCode key)
	{
		EngineLoop.PressKey(key);
		EngineLoop.Frame();
	}

	// Runs a test's body in a load context of its own, with its own copy of the game, the engine
	// and this assembly: the game's static state is then as a new process has it. The body must
	// capture nothing from outside itself.
	public static void Run(Action body)
	{
		if (AssemblyLoadContext.GetLoadContext(typeof(Harness).Assembly) != AssemblyLoadContext.Default)
		{
			body();
			return;
		}
		GameContext context = new GameContext();
		try
		{
			// A fixed seed, so that a run repeats; a test may set its own.
			context.LoadFromAssemblyName(typeof(UnityEngine.Random).Assembly.GetName()).GetType("UnityEngine.Random").GetMethod("InitState").Invoke(null, new object[] { 0 });
			MethodInfo method = body.Method;
			Type type = context.LoadFromAssemblyName(typeof(Harness).Assembly.GetName()).GetType(method.DeclaringType.FullName, true);
			MethodInfo copy = type.GetMethod(method.Name, BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			copy.Invoke(copy.IsStatic ? null : Activator.CreateInstance(type, true), null);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		finally
		{
			context.Unload();
		}
	}

	class GameContext : AssemblyLoadContext
	{
		static readonly string[] own = { "Game", "UnityEngine", "Start", "Tests", "LitJson" };

		public GameContext() : base(true)
		{
		}

		protected override Assembly Load(AssemblyName name)
		{
			if (Array.IndexOf(own, name.Name) < 0)
			{
				return null;
			}
			return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
		}
	}
}
