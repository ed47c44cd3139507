// The start program: plays the game from scene GameLogo, one command a line from standard input (wait SECONDS, click NAME, key KEY, type TEXT, show, quit).
using System;
using System.Globalization;

static class Program
{
	static void Main()
	{
		GameHost.Start();
		string line = Console.ReadLine();
		if (line == null)
		{
			GameHost.Wait(10f);
			Console.Write(GameHost.Show());
			return;
		}
		for (; line != null && !GameHost.Quit; line = Console.ReadLine())
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 2);
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0])
			{
				case "": break;
				case "wait": GameHost.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "click": if (!GameHost.Click(arg)) Console.WriteLine("click: no active object named " + arg); break;
				case "key": if (!GameHost.Key(arg)) Console.WriteLine("key: no key named " + arg); break;
				case "type": if (!GameHost.Type(arg)) Console.WriteLine("type: no on-screen keyboard is open"); break;
				case "show": Console.Write(GameHost.Show()); break;
				case "quit": GameHost.Leave(); return;
				default: Console.WriteLine("unknown command: " + parts[0] + " (wait SECONDS, click NAME, key KEY, type TEXT, show, quit)"); break;
			}
		}
		GameHost.Leave();
	}
}
