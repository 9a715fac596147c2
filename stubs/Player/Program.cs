// Stand-in for the Unity player: the host that runs the game's start scene (see README).
using System;

static class Program
{
    static int Main(string[] args)
    {
        if (Type.GetType("Launcher, Assembly-CSharp") == null)
        {
            Console.Error.WriteLine("Launcher does not compile yet.");
            return 1;
        }
        return 0;
    }
}
