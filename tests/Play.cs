using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the start does (Game.Setup, then the host's commands), with a PlayerPrefs file
// of its own; a board for a floor is stored in PlayerPrefs as the game itself stores it.
public abstract class Play : IDisposable
{
    protected const int Floor = 1, Block = 2, Save = 9, StairsUp = 17, StairsDown = 25, Bonus = 33;
    protected const string Player = "5 5 0 1 1 0 10 0 0 0";
    private readonly string itsPrefsPath = Path.GetTempFileName();

    protected Play()
    {
        File.Delete(itsPrefsPath);
        Host.Reset();
        Host.prefsPath = itsPrefsPath;
        Host.output = TextWriter.Null;
        new GameObject("Prefs").AddComponent<UserPrefsManager>().Awake();
    }

    public void Dispose() => File.Delete(itsPrefsPath);

    protected static int Enemy(int theType, int theDirection) => 2 + theType * 8 + theDirection * 64;

    protected static void Do(params string[] theCommands)
    {
        foreach (string theCommand in theCommands) Host.Command(theCommand);
    }

    // Starts the game as the start does and runs the commands once the hall is up.
    protected static void Open(params string[] theCommands)
    {
        Game.Setup();
        Do("wait 1");
        Do(theCommands);
    }

    protected static bool Shows(params string[] theTexts) => theTexts.All(t => Host.draws.Any(d => d.text == t));

    protected static string StyleOf(string theText) => Host.draws.First(d => d.text == theText).style;

    // The top view's character for board cell (x, z) while a floor is shown.
    protected static char At(int x, int z) => Host.TopView().Split('\n')[25 - z][x];

    protected static string Cells(params (int x, int z)[] theCells) => new string(theCells.Select(c => At(c.x, c.z)).ToArray());

    protected static string Get(string theKey) => PlayerPrefs.GetString("UserPrefs_1_" + theKey, null);

    protected static void Set(string theKey, string theValue) => PlayerPrefs.SetString("UserPrefs_1_" + theKey, theValue);

    protected static string Board(params (int x, int z, int cell)[] theCells)
    {
        int[] theBoard = Enumerable.Repeat(Floor, 576).ToArray();
        foreach ((int x, int z, int cell) in theCells) theBoard[(x - 1) * 24 + z - 1] = cell;
        return string.Join(" ", theBoard);
    }

    // Stores the save point to resume from (floors "current top recorded", player, board) and
    // enters it from the hall.
    protected static void Enter(string theFloors, string thePlayer, params (int x, int z, int cell)[] theCells)
    {
        Set("02B02", theFloors);
        Set("02B1" + (5 + int.Parse(theFloors.Split(' ')[0]) % 5), Board(theCells));
        Set("01B02", thePlayer);
        Open("Lift", "wait 3");
    }

    protected static T[] All<T>() => (T[])(object)UnityEngine.Object.FindObjectsOfType(typeof(T));
}
