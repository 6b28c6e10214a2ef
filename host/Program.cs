using System;
using System.Globalization;
using UnityEngine;

// The example that does Unity's part: builds the scenes, starts on DataDownload and reads commands from standard input.
Engine.echo = true;
Engine.speed = float.TryParse(Environment.GetEnvironmentVariable("STANDIN_SPEED"), NumberStyles.Float, CultureInfo.InvariantCulture, out float speed) ? speed : 1f;
Scenes.Register();
Engine.Start("DataDownload");
Engine.Frame();
Console.WriteLine("Ludo: tap NAME, type NAME TEXT, wait SECONDS, show, quit");
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    string output = Commands.Run(line);
    if (output.Length > 0) Console.WriteLine(output.TrimEnd());
}
PlayerPrefs.Save();
