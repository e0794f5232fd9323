using System;
using System.IO;

string dataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "example-save");
Directory.CreateDirectory(dataPath);
Console.WriteLine("Save folder: " + dataPath);
GameScene scene = new GameScene(dataPath);
string line;
while ((line = Console.ReadLine()) != null)
{
	if (line.Trim().Length > 0)
		Console.WriteLine(scene.Run(line));
}
