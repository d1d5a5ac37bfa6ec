// Starts the PlanetA scene, then plays the host events read from standard input, one a line.
using System;

PlanetA.Load();
string line;
while ((line = Console.ReadLine()) != null)
{
    PlanetA.Play(line);
}
