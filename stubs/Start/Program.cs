/*
 * The start program: does the Unity player's part. It builds the start scene, runs frames on the
 * stand-in engine and takes a player's commands, one a line, from a script file or standard input:
 *   click PATH        click the Button (or flip the Toggle) at PATH in the active tree
 *   tap PATH          touch the screen where the object at PATH is (a card cell: Grid/GirdItem(Clone)#8,
 *                     the 8th of the same-named siblings)
 *   hold PATH SECONDS press and hold the button at PATH
 *   drag PATH DY      drag the object at PATH by DY (up is positive) and let go
 *   type PATH TEXT    type TEXT into the input field at PATH
 *   wait SECONDS      run frames for that long
 *   key Escape        press a key (the Android back key is Escape)
 *   show [PATH]       print the active tree, with texts, from PATH or the scene root
 *   quit              end the program
 * A URL opened by the game takes the player away (the game loses focus); the next command brings
 * the player back (focus returns).
 * "--scene video-poker" before the script starts the video-poker scene (its lobby and type select)
 * instead of the casino's start scene.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityStandIn;

public static class Program
{
	public static int Main(string[] args)
	{
		bool videoPoker = args.Length > 1 && args[0] == "--scene" && args[1] == "video-poker";
		if (args.Length > 0 && args[0] == "--scene" && !videoPoker)
		{
			Console.WriteLine("scenes: video-poker");
			return 1;
		}
		if (videoPoker)
		{
			args = args[2..];
		}
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		if (Environment.GetEnvironmentVariable("GAME_LOG") == "1")
		{
			EngineLoop.Log = line => Console.WriteLine("log: " + line);
		}
		if (videoPoker)
		{
			VideoPokerScene.Build();
		}
		else
		{
			StartScene.Build();
		}
		EngineLoop.Run(1f);
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line);
			EngineLoop.Focus(true);
			if (!Execute(line) || EngineLoop.QuitRequested)
			{
				break;
			}
		}
		if (EngineLoop.QuitRequested)
		{
			Console.WriteLine("Application.Quit: the game ended.");
		}
		return 0;
	}

	static bool Execute(string line)
	{
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		switch (verb)
		{
		case "click":
			if (!EngineLoop.Click(arg))
			{
				Console.WriteLine("no active button or toggle at " + arg);
			}
			EngineLoop.Frame();
			return true;
		case "tap":
			if (!EngineLoop.Tap(arg))
			{
				Console.WriteLine("nothing active at " + arg);
			}
			return true;
		case "hold":
		case "drag":
		case "type":
			int split = arg.IndexOf(' ');
			string path = split < 0 ? arg : arg.Substring(0, split);
			string rest = split < 0 ? string.Empty : arg.Substring(split + 1);
			bool done = verb == "hold" ? EngineLoop.Hold(path, float.Parse(rest, CultureInfo.InvariantCulture))
				: verb == "drag" ? EngineLoop.Drag(path, float.Parse(rest, CultureInfo.InvariantCulture)) : EngineLoop.Type(path, rest);
			if (!done)
			{
				Console.WriteLine("no active " + (verb == "type" ? "input field" : "object") + " at " + path);
			}
			EngineLoop.Frame();
			return true;
		case "wait":
			EngineLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture));
			return true;
		case "key":
			EngineLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
			EngineLoop.Frame();
			return true;
		case "show":
			GameObject from = arg.Length == 0 ? null : EngineLoop.FindActive(arg);
			if (arg.Length > 0 && from == null)
			{
				Console.WriteLine("nothing active at " + arg);
				return true;
			}
			Console.Write(EngineLoop.Dump(from));
			return true;
		case "quit":
			return false;
		default:
			Console.WriteLine("commands: click PATH | tap PATH | hold PATH SECONDS | drag PATH DY | type PATH TEXT | wait SECONDS | key Escape | show [PATH] | quit");
			return true;
		}
	}
}
