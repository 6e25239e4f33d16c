// The start: the scenes, "Nick" first, and the frames run on each line typed.
using UnityEngine;

Scenes.Register();
// Both arguments or neither: with only one given, the screen falls back to 480 by 800.
Engine.Start("Nick", args.Length > 1 ? int.Parse(args[0]) : 480, args.Length > 1 ? int.Parse(args[1]) : 800);
while (!Engine.quit && Console.ReadLine() is string line) Engine.Run(line);
