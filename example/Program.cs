// The start: the game on the engine stand-in, one command a line on standard input (see README.md).
using System;
using UnityEngine;

Host.Start();
Console.Write(Host.Report());
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
{
    if (line.Trim().Length == 0) continue;
    Console.WriteLine("> " + line.Trim());
    string answer = Host.Command(line);
    if (answer != null) Console.WriteLine(answer);
    Console.Write(Host.Report());
}
if (Engine.QuitRequested) Console.WriteLine("the game quit");
