// The start: builds the scene, runs one frame, then takes commands from standard input, one a
// line, until input ends (see Player).
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try { Player.Execute(line); }
            catch (Exception e) { Engine.Errors.WriteLine(e.Message); }
            Engine.Output.Flush();
        }
    }
}
