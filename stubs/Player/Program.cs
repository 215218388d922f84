// The start, standing in for the Unity player: starts the server stand-in, loads the first scene
// and reads the host's commands, one a line, from standard input.
using System;
using System.IO;

var server = StudyServer.Start(0);
Console.WriteLine("server " + server);
var host = new Host(server, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LearningApp"));
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    if (!host.Run(line)) break;
}
