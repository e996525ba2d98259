// The host's part: registers the scenes, loads the first one, and plays typed commands.
using System;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Maps each scene name to its builder; Main calls this before any LoadScene.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("menu", MenuScene.Build);
        Engine.RegisterScene("game", GameScene.Build);
    }

    public static void Main(string[] args)
    {
        Register();
        // The first argument picks the scene, "menu" by default, and one Step runs before commands
        // are read.
        Engine.LoadScene(args.Length > 0 ? args[0] : "menu");
        Engine.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line);
                try
                {
                    Commands.Run(line);
                }
                catch (Exception e)
                {
                    // InnerException unwraps errors from Click's reflective Invoke, and the loop
                    // goes on with the next line.
                    Console.WriteLine("cannot: " + (e.InnerException ?? e).Message);
                }
            }
        }
    }
}
