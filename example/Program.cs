// The Unity player stand-in: starts the game and reads a player's commands, one a line:
// tap Type.Method [args] | type Type.field text | wait seconds | show | quit
using System;
using UnityEngine;

Player.Start();
string line;
while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
{
	line = line.Trim();
	if (line.Length == 0 || line.StartsWith("#")) continue;
	string[] cmd = line.Split(' ', 2);
	string rest = cmd.Length > 1 ? cmd[1] : "";
	try
	{
		switch (cmd[0])
		{
			case "tap": Player.Tap(rest); break;
			case "type": Player.Type(rest); break;
			case "wait": Player.Wait(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
			case "show": Console.Write(Player.Show()); break;
			case "quit": return;
			default: Console.WriteLine("commands: tap Type.Method [args] | type Type.field text | wait seconds | show | quit"); break;
		}
	}
	catch (Exception e)
	{
		Console.WriteLine("! " + (e.InnerException ?? e).Message);
	}
}
