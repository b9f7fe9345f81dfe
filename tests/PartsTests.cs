/*
 * Tests game parts directly rather than through play: the floor generator, the bonus roll, rank
 * stars, the board's cell table, slot-prefixed storage and the timed effect objects. A cell value
 * keeps a class in its low three bits and a type in the next three, which Count unpacks. Each part
 * is made on a bare GameObject or loaded from scene 1 and then checked.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests : Play
{
    private static int[] Generate(int theLevel) => new GameObject("Map").AddComponent<MapGenerator>().GenerateMap(theLevel);

    /// <summary>
    /// For example, 17 = 2 × 8 + 1 has class 1 and type 2.
    /// </summary>
    private static int Count(int[] theMap, int theClass, int theType) => theMap.Count(c => c % 8 == theClass && c / 8 % 8 == theType);

    [Theory] // G14
    [InlineData(0, Save, StairsUp, 2, 0, "0 0 0 0 0")]
    [InlineData(1, StairsUp, StairsDown, 4, 64, "80 0 0 0 0")]
    [InlineData(2, StairsDown, StairsUp, 4, 64, "40 40 0 0 0")]
    [InlineData(3, StairsUp, StairsDown, 4, 64, "28 28 24 0 0")]
    [InlineData(4, StairsDown, StairsUp, 4, 64, "20 20 20 20 0")]
    [InlineData(7, StairsUp, StairsDown, 4, 64, "16 16 16 16 16")]
    [InlineData(1000000, StairsDown, Save, 2, 0, "0 0 0 0 0")]
    public void EachFloorIsBuiltByItsRule(int theLevel, int theCorner, int theSide, int theSaves, int theBlocks, string theEnemies)
    {
        // Entries are at (x − 1) × 24 + (z − 1): (5,5) is 100, (5,20) is 115, (20,5) is 460 and
        // (20,20) is 475.
        int[] theMap = Generate(theLevel);
        // (5, 5) and (20, 20) are the corners, (5, 20) and (20, 5) the sides.
        Assert.Equal(new[] { theCorner, theCorner, theSide, theSide }, new[] { theMap[100], theMap[475], theMap[115], theMap[460] });
        Assert.Equal(theSaves, Count(theMap, 1, 1));
        Assert.Equal(theBlocks, Count(theMap, 2, 0));
        // In these rows, floors 1 to 7 hold 80 enemies spread over types 1 up to the lower of the
        // floor and 5; floors 0 and 1000000 hold none.
        Assert.Equal(theEnemies, string.Join(" ", Enumerable.Range(1, 5).Select(t => Count(theMap, 2, t))));
    }

    [Fact] // G7
    public void ABonusItemIsRolledPastFloorNineAndTheRollIsKept()
    {
        Generate(9);
        Assert.Null(Get("02B03"));
        int[] theMap = Generate(10);
        // Floor 9 stores no roll; floor 10 stores "19 1" when a bonus item (class 1, type 4) was
        // placed and "10 0" when none was.
        Assert.Equal(Count(theMap, 1, 4) == 1 ? new[] { 19, 1 } : new[] { 10, 0 }, UserPrefsManager.GetIntTable("02B03"));
    }

    [Fact] // G15
    public void RankStarsGrowByHalfDecades()
    {
        // Each half decade from 10 adds a star: 31 is below 10^1.5 ≈ 31.6 and 32 is not, 1000 =
        // 10^3 gives five, and the count stops at seven.
        Assert.Equal(new[] { 0, 1, 1, 2, 5, 7 }, new[] { 9, 10, 31, 32, 1000, 100000000 }.Select(v => RankStringProvider.GetRankString(v).Length));
    }

    [Fact] // G16
    public void TheBoardHasABorderAndAFoggedInside()
    {
        Game.Setup();
        Host.LoadScene(1);
        GameMasterController theMaster = All<GameMasterController>()[0];
        GameCellController[] theTable = theMaster.itsGameTable;
        Assert.Equal(676, theTable.Length);
        // The table is 26 × 26 at x × 26 + z, so (5,7) is entry 137.
        Assert.Equal(5 * 26 + 7, Array.FindIndex(theTable, c => c.itsPosX == 5 && c.itsPosZ == 7));
        // Cells with x or z at 0 or 25 are class 0, and fog is set exactly on the class 1 cells.
        Assert.All(theTable, c => Assert.Equal(c.itsPosX % 25 == 0 || c.itsPosZ % 25 == 0 ? 0 : 1, c.itsClass));
        Assert.All(theTable, c => Assert.Equal(c.itsClass == 1, c.itsFogMode));
        theMaster.DestroyCellMap();
        Assert.Null(theMaster.itsGameTable);
        Assert.Empty(All<GameCellController>());
    }

    [Fact] // G17
    public void EntriesLiveUnderTheCurrentSlotsPrefix()
    {
        UserPrefsManager theManager = new GameObject("Prefs").AddComponent<UserPrefsManager>();
        theManager.SetCurrentEntry(4);
        // Slot 10 is not taken, so slot 4 stays current and prefixes the keys.
        theManager.SetCurrentEntry(10);
        UserPrefsManager.SetIntTable("02B02", new[] { 3, -1, 20 });
        Assert.Equal("3 -1 20", PlayerPrefs.GetString("UserPrefs_4_02B02"));
        Assert.Equal(new[] { 3, -1, 20 }, UserPrefsManager.GetIntTable("02B02"));
        UserPrefsManager.SetIntTable("02B03", new int[0]);
        Assert.Null(UserPrefsManager.GetIntTable("02B03"));
        Assert.Equal(4, PlayerPrefs.GetInt("UserPrefs_0_CurrentEntry"));
    }

    /// <summary>
    /// Builds a template holding the action, a hidden line and a sound of the given length, copies
    /// it, optionally gives the copy a child, and plays the sound on every effect except beams.
    /// </summary>
    private static GameObject Effect(Type theAction, float theSound, bool theChild = false)
    {
        var theTemplate = new GameObject("Effect");
        theTemplate.AddComponent(theAction);
        theTemplate.AddComponent<LineRenderer>().enabled = false;
        theTemplate.AddComponent<AudioSource>().clip = new AudioClip("Sound", theSound);
        Host.Template(theTemplate);
        GameObject theEffect = UnityEngine.Object.Instantiate(theTemplate);
        if (theChild) new GameObject("Smoke").transform.parent = theEffect.transform;
        if (theAction != typeof(BeamAction)) theEffect.GetComponent<AudioSource>().Play();
        return theEffect;
    }

    [Fact] // G18
    public void BeamsShowBrieflyAndEffectsGoOnceTheirSoundAndChildrenAreDone()
    {
        GameObject theBeam = Effect(typeof(BeamAction), 0.5f);
        GameObject theExplosion = Effect(typeof(ExplosionAction), 0.7f, true);
        GameObject theLucky = Effect(typeof(EffectCleaner), 1.5f);
        // The runs total 0.1, 0.16, 0.36, 1.3 and 1.7; at 1.3 the 0.7 s explosion sound is done
        // but its child keeps it alive, and the 1.5 s sound keeps the other effect.
        Host.Run(0.1f);
        Assert.False(theBeam.GetComponent<LineRenderer>().enabled);
        Host.Run(0.06f);
        Assert.True(theBeam.GetComponent<LineRenderer>().enabled);
        Host.Run(0.2f);
        Assert.False(theBeam);
        Host.Run(0.94f);
        Assert.True(theLucky && theExplosion);
        UnityEngine.Object.Destroy(theExplosion.transform.Find("Smoke").gameObject);
        Host.Run(0.4f);
        Assert.False(theLucky || theExplosion);
    }
}
