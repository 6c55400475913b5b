// Starts the game: builds the scene, then plays the commands typed on standard input, one a line,
// until the input ends.
using System;
using System.Globalization;

public static class Program
{
    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
            Commands.Run(line);
    }
}
