// The engine host: loads the first scene, then runs a command a line from standard input and
// prints what the screen shows after it. End of input closes the app as a player would.
using System;
using UnityEngine;

var game = new Scenes();
game.Register();
Application.LoadLevel(0);
Engine.Frame();
Console.WriteLine(game.Status());
string line;
while (Engine.Running && (line = Console.ReadLine()) != null)
{
    game.Command(line.Trim());
    Console.WriteLine(game.Status());
}
if (Engine.Running)
    Application.Quit();
