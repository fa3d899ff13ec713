using System;

// The start: builds the editor scene, then runs each command typed on standard input and prints
// the screen after it.
var scene = EditorScene.Build();
Console.WriteLine(scene.Screen());
string command;
while ((command = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + command);
    Console.WriteLine(scene.Run(command));
}
