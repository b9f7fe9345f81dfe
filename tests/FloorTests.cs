/*
 * Plays the floor scene through the test harness and checks moving, firing, lifting, stairs, save
 * points, the bonus item, exiting, help and the face display. Each test either opens a fresh slot
 * from the hall or enters with stored floors, a player record and extra cells, then sends commands
 * and compares screen text, board cells and stored slot entries. The player record holds ten
 * numbers. From these tests, the first two are the position, the fifth the level, the sixth the
 * points and the seventh the health out of 10. The eighth is power, shown divided by five, and the
 * ninth is steps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FloorTests : Play
{
    [Fact] // G1
    public void ANewSlotStartsOnTheSampleFloor()
    {
        Open("Lift", "wait 3");
        Assert.True(Shows("0 階", "100 / 100", "0 / 10", "0.0 回", "0 歩"));
        // A fresh slot starts on floor 0, where the corners (5,5) and (20,20) are save points and
        // the sides are stairs up, as EachFloorIsBuiltByItsRule expects; the player faces up on
        // (5,5).
        Assert.Equal("^SUU", Cells((5, 5), (20, 20), (5, 20), (20, 5)));
    }

    [Fact]
    public void EnteringResumesFromTheSavePointWithItsBoard()
    {
        Set("01B01", "9 9 0 1 1 0 10 0 0 0");
        Set("02B01", "7 7 7");
        Enter("2 4 3", "7 9 1 1 3 40 8 10 12 0", (8, 9, Block));
        Assert.Equal(">#", Cells((7, 9), (8, 9)));
        // From the record: 100 − 40 points gives "60 / 100", 10 − 8 health gives "2 / 10", 10
        // power ÷ 5 gives "2.0 回", and the ninth number gives 12 steps.
        Assert.True(Shows("2 階", "4 階", "3 階", "60 / 100", "2 / 10", "2.0 回", "12 歩"));
        Assert.Equal("7 9 1 1 3 40 8 10 12 0", Get("01B01"));
        Assert.Equal("2 4 3", Get("02B01"));
    }

    [Fact]
    public void AShortStoredBoardIsGeneratedAfresh()
    {
        Set("02B02", "1 1 1");
        Set("02B16", "1 1 1");
        Open("Lift", "wait 3");
        // 02B02 names floor 1, but its three-number board is not used; the generated floor shows
        // the odd-floor pattern of stairs down on the sides and up at the corners.
        Assert.Equal("DDU", Cells((5, 20), (20, 5), (20, 20)));
    }

    [Fact] // G2
    public void TheFacingArrowMovesAndAnotherTurns()
    {
        Enter("1 1 1", Player, (5, 7, Floor + 512));
        Assert.Equal('~', At(5, 7));
        Do("Up");
        Assert.Equal("^.", Cells((5, 6), (5, 7)));
        // A move in the facing direction counts one step, but this Right only turns, so the total
        // stays at one.
        Do("Right");
        Assert.Equal('>', At(5, 6));
        Assert.True(Shows("1 歩"));
    }

    [Fact]
    public void TheBorderABlockAndAnEnemyStopAMove()
    {
        // The enemy faces away along the line, so it does not fire; floor 9 leaves it too strong to
        // fall to the player's beam.
        Enter("9 9 9", "5 24 0 1 1 0 10 0 0 0", (6, 24, Block), (4, 24, Enemy(1, 3)));
        Do("Up", "Right", "Right", "Left", "wait 1", "Left");
        Assert.Equal("1<#", Cells((4, 24), (5, 24), (6, 24)));
        Assert.True(Shows("0 歩", "0 / 10"));
    }

    [Fact] // G3
    public void AnEnemyInLineFiresFirstAndThePlayerFiresBack()
    {
        Enter("1 1 1", Player, (5, 8, Enemy(1, 1)));
        // Floor 1 + type 1 − level 1 gives one damage; the kill gives one point (99 / 100) and one
        // power, shown as 1 ÷ 5 = 0.2.
        Assert.True(Shows("1 / 10", "99 / 100", "0.2 回"));
        Assert.Equal("^..", Cells((5, 5), (5, 7), (5, 8)));
        Assert.Empty(All<BeamAction>());
    }

    [Fact]
    public void DamageIsFloorPlusTypeLessLevelAndTheEnemyStandsAtAGapOfFour()
    {
        Enter("3 3 3", Player, (5, 8, Enemy(2, 1)));
        // 3 + 2 − 1 = 4 damage, and the same gap of 4 leaves the enemy standing.
        Assert.True(Shows("4 / 10"));
        Assert.Equal('2', At(5, 8));
    }

    [Fact]
    public void AWeakEnemyDoesOneDamageAndGivesNoPointsNorPowerPast150()
    {
        Enter("3 3 3", "5 5 0 1 9 0 10 150 0 0", (5, 8, Enemy(2, 1)));
        // At level 9, 3 + 2 − 9 is negative, so the damage is the minimum of one; power already at
        // 150 stays there (150 ÷ 5 = 30.0).
        Assert.True(Shows("1 / 10", "100 / 100", "30.0 回"));
        Assert.Equal('.', At(5, 8));
    }

    [Fact]
    public void AHundredPointsRaiseTheLevel()
    {
        Enter("1 1 1", "5 5 0 1 1 99 10 0 0 0", (5, 8, Enemy(1, 1)));
        // 99 points plus one for the kill reach 100, so the level rises to 2 and the count
        // restarts at 100 / 100.
        Assert.True(Shows("2 階", "100 / 100"));
    }

    [Fact]
    public void AtTenDamageThePlayerExplodesAndReturnsWithoutSaving()
    {
        Set("01B04", "3 0");
        Enter("6 6 6", Player, (5, 8, Enemy(5, 1)));
        // 6 + 5 − 1 = 10 damage, which is the full health.
        Do("wait 3");
        Assert.Single(All<EntranceHallManager>());
        // The second number of 01B04 counts the death, while the player record and scene keep
        // their stored values.
        Assert.Equal("3 1", Get("01B04"));
        Assert.Equal(Player, Get("01B01"));
        Assert.Equal(0, PlayerPrefs.GetInt("UserPrefs_1_Scene"));
    }

    [Fact] // G4
    public void LiftTakesABlockAndPutsItDownAgain()
    {
        Enter("1 1 1", "5 5 0 1 1 0 10 5 0 0", (5, 6, Block));
        Do("Lift");
        // Lifting spends the five power held, leaving 0.0.
        Assert.Equal("A.", Cells((5, 5), (5, 6)));
        Assert.True(Shows("0.0 回"));
        Do("Right", "Lift");
        Assert.Equal(">#", Cells((5, 5), (6, 5)));
    }

    [Fact]
    public void ABlockGoesDownOnlyOntoEmptyFloorAndLiftingNeedsFivePower()
    {
        Enter("1 1 1", "5 5 0 1 1 0 10 9 0 0", (5, 6, Block), (5, 4, Block), (6, 5, Save));
        // Power 9 allows one lift and leaves 4; the block cannot go onto the save point at (6,5),
        // so it stays carried.
        Do("Lift", "Right", "Lift");
        Assert.Equal("}S", Cells((5, 5), (6, 5)));
        Do("Left", "Lift", "Down", "Lift");
        // The block goes down on the empty (4,5); the block at (5,4) stays because 4 power is
        // below five, shown as 0.8.
        Assert.Equal("#v#", Cells((4, 5), (5, 5), (5, 4)));
        Assert.True(Shows("0.8 回"));
    }

    [Fact] // G5
    public void StairsUpSaveTheBoardAndMoveToTheFloorAbove()
    {
        Enter("2 2 2", "5 4 0 1 1 0 10 0 0 0", (5, 5, StairsUp), (7, 7, Block));
        Do("Up", "wait 3");
        Assert.True(Shows("3 階"));
        Assert.Equal('^', At(5, 5));
        Assert.Equal("3 3 2", Get("02B01"));
        Assert.Equal("5 5 0 1 1 0 10 0 1 0", Get("01B01"));
        // The floor board is stored as 24 × 24 numbers at (x − 1) × 24 + (z − 1), so the block at
        // (7,7) is entry 150.
        Assert.Equal(Block.ToString(), Get("02B12").Split(' ')[6 * 24 + 6]);
    }

    [Fact]
    public void NearbyBoardsAreKeptInFiveSlotsAndTheOneBeyondIsCleared()
    {
        Set("02B15", Board());
        Set("02B18", Board((5, 6, StairsDown)));
        Enter("2 2 2", "5 4 0 1 1 0 10 0 0 0", (5, 5, StairsUp));
        Do("Up", "wait 3");
        // Reaching floor 3 clears 02B10 to "0", and the stairs down at (5,6) come from the board
        // stored under 02B18.
        Assert.Equal("0", Get("02B10"));
        Assert.Equal('D', At(5, 6));
        Set("02B10", Board());
        Do("Up", "wait 3");
        Assert.True(Shows("2 階"));
        // Going down from (5,6) lands on (5,6) of floor 2, beside its stairs up; floor 3's board
        // is then found under 02B13.
        Assert.Equal("U^", Cells((5, 5), (5, 6)));
        Assert.Equal("0", Get("02B10"));
        Assert.Equal(Board((5, 6, StairsDown)), Get("02B13"));
    }

    [Fact]
    public void StairsAreIgnoredWhileCarrying()
    {
        Enter("2 2 2", "5 4 1 1 1 0 10 5 0 0", (5, 5, StairsUp), (6, 4, Block));
        // The third record number 1 has the player facing the block at (6,4); after the lift, Up
        // turns and the next Up steps onto stairs that do nothing while a block is carried.
        Do("Lift", "Up", "Up", "wait 2");
        Assert.True(Shows("2 階"));
        Assert.Equal('A', At(5, 5));
    }

    [Fact] // G6
    public void ASavePointHealsAndRecordsTheFloorAndRaisesTheRank()
    {
        Set("01B04", "3 0");
        Enter("3 3 2", "5 5 0 1 1 0 5 0 0 0", (5, 6, Save));
        Do("Up");
        Assert.True(Shows("0 / 10"));
        Assert.Equal("3 3 3", Get("02B02"));
        Assert.Equal("5 6 0 1 1 0 10 0 1 0", Get("01B02"));
        Assert.Equal(Get("02B13"), Get("02B18"));
        // Rank 3 rises to 4 because floor 3 beats the recorded 2 and no death is counted.
        Assert.Equal("4 0", Get("01B04"));
    }

    [Fact]
    public void TheRankRisesOnlyOnANewRecordWithNoDeathSince()
    {
        Set("01B04", "3 1");
        Enter("3 3 2", Player, (5, 6, Save), (5, 8, Save));
        Do("Up");
        // The record does not raise the rank while one death is counted, but it clears the count;
        // the second save point is no new record.
        Assert.Equal("3 0", Get("01B04"));
        Do("Up", "Up");
        Assert.Equal("3 0", Get("01B04"));
    }

    [Fact] // G7
    public void ABonusItemRaisesTheLevelForAHundredSteps()
    {
        Enter("1 1 1", Player, (5, 6, Bonus));
        Do("Up");
        Assert.True(Shows("プレイヤーレベル＋１", "100 歩"));
        Assert.Equal('^', At(5, 6));
        Do("Up");
        Assert.True(Shows("99 歩"));
    }

    [Fact]
    public void TheBonusHelpsTheHitRuleAndCountsDownToItsEnd()
    {
        // Floor 4, type 1, level 1: a gap of 4 that only the bonus brings under the limit.
        Enter("4 4 4", Player, (5, 6, Bonus), (8, 6, Enemy(1, 1)));
        Do("Up", "Right", "wait 1");
        Assert.Equal('.', At(8, 6));
        Assert.True(Shows("96 / 100"));
        // The 19 Rights move to x = 24; in each later run the first press only turns, so 18 + 23 +
        // 23 + 16 moves follow, 99 in all, leaving 1 of the 100 steps.
        Do(new[] { 19, 19, 24, 24, 17 }.SelectMany((n, i) => Enumerable.Repeat("Right Up Left Down Right".Split(' ')[i], n)).ToArray());
        Assert.True(Shows("1 歩"));
        Do("Right");
        Assert.False(Shows("プレイヤーレベル＋１"));
    }

    [Fact] // G8
    public void ExitOnASavePointLeavesAtOnce()
    {
        Open("Lift", "wait 3", "Exit");
        // Floor 0 has a save point under the starting player, so no alert appears.
        Assert.False(Shows("ExitAlartPicture"));
        Do("wait 2");
        Assert.Single(All<EntranceHallManager>());
    }

    [Fact]
    public void ExitElsewhereAsksAndCanBeCancelledOrConfirmed()
    {
        Enter("1 1 1", Player);
        Do("Up", "Exit");
        Assert.True(Shows("ExitAlartPicture"));
        Do("Exit");
        Assert.False(Shows("ExitAlartPicture"));
        // The first Exit shows the alert and the second cancels it; Lift then confirms, and the
        // moved player is not stored.
        Do("Exit", "Lift", "wait 2");
        Assert.Single(All<EntranceHallManager>());
        Assert.Equal(Player, Get("01B01"));
    }

    [Fact] // G9
    public void InGameHelpShowsItsPictures()
    {
        Enter("1 1 1", Player);
        Do("click 操作説明");
        Assert.True(Shows("HelpG1Picture"));
        Do("click 戻る", "click 項目説明");
        Assert.True(Shows("HelpG2Picture"));
        Do("click 戻る", "Up");
        Assert.True(Shows("1 歩"));
    }

    [Fact] // G10
    public void DisplaySwitchesEveryFaceAndTheNextFloorKeepsIt()
    {
        Enter("2 2 2", "5 4 0 1 1 0 10 0 0 0", (5, 5, StairsUp));
        Do("Display");
        // The first number of 03A01 holds the display choice.
        Assert.Equal("1 0 0 0 0", Get("03A01"));
        Assert.All(All<FaceDresser>(), f => Assert.Equal("SymbolMaterial", f.GetComponent<Renderer>().material.name));
        Do("Up");
        Transform theDummy = GameObject.FindWithTag("DummyPlayer").transform;
        Assert.Equal("SymbolMaterial", theDummy.Find("FacePlane").GetComponent<Renderer>().material.name);
        Do("wait 3");
        Assert.All(All<FaceDresser>(), f => Assert.Equal("SymbolMaterial", f.GetComponent<Renderer>().material.name));
        Do("Display");
        Assert.All(All<FaceDresser>(), f => Assert.Equal("BaseMaterial", f.GetComponent<Renderer>().material.name));
    }
}
