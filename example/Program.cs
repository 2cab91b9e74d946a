using System;
using UnityEngine;

// Plays the engine's part: loads StartScene, then runs one command a line until the input ends or
// the game quits.
Application.LoadLevel("StartScene");
Game.Refresh();
string line;
while (Application.isPlaying && (line = Console.ReadLine()) != null)
{
    Game.Run(line);
}
