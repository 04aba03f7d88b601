// The start: loads MainMenu, then reads one command a line until the game quits or the input ends.
using System;
using UnityEngine;

Game.Start();
string line;
while (!Engine.Quitting && (line = Console.ReadLine()) != null) Game.Command(line);
