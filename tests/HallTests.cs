/*
 * Drives the entrance hall through the test harness: choosing, naming and deleting slots, help
 * pages, the console read-out, starting a floor, quitting, the volume slider, letterboxing and the
 * figures crossing the hall. Slot data lives in PlayerPrefs as UserPrefs_<slot>_<key>, and the
 * chosen slot is kept under UserPrefs_0_CurrentEntry. The tests read the menu back from the host's
 * list of drawn items.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HallTests : Play
{
    /// <summary>
    /// This is the y of the '&gt;' marker; slot n is drawn at 28n + 122, so slot 1 is at 150 and
    /// slot 9 at 374.
    /// </summary>
    private static int MarkedRow => Host.draws.Single(d => d.text == ">").y;

    [Fact] // E1
    public void AChosenSlotIsSavedAndTheNextStartOpensOnIt()
    {
        PlayerPrefs.SetString("UserPrefs_3_EntryName", "Carol");
        PlayerPrefs.SetString("UserPrefs_3_02B02", "4 6 6");
        // Two Downs move the marker from slot 1 to slot 3, which is stored as current and shows
        // floor 4 from its "4 6 6".
        Open("Down", "Down");
        Assert.Equal(3, PlayerPrefs.GetInt("UserPrefs_0_CurrentEntry"));
        Assert.True(Shows("4 階"));
        Host.Reset();
        Open();
        // After the reset, the hall opens again on slot 3, at row 3 × 28 + 122 = 206.
        Assert.Equal(3 * 28 + 122, MarkedRow);
        Assert.True(Shows("Carol", "nameless"));
    }

    [Fact]
    public void TheChoiceStopsAtSlotsOneAndNine()
    {
        Open("Up");
        Assert.Equal(150, MarkedRow);
        // Up at slot 1 and the Downs past slot 9 leave the marker where it stops.
        Do(Enumerable.Repeat("Down", 9).ToArray());
        Assert.Equal(9 * 28 + 122, MarkedRow);
        Assert.Equal(9, PlayerPrefs.GetInt("UserPrefs_0_CurrentEntry"));
    }

    [Fact] // E2
    public void RenamingStoresTheTypedName()
    {
        Open("click 名前変更", "type Alice", "click 変更終了");
        Assert.Equal("Alice", Get("EntryName"));
        Assert.True(Shows("Alice"));
    }

    [Fact]
    public void AnEmptiedNameIsStoredAsNamelessAndALongOneIsCut()
    {
        Open("click 名前変更", "type", "click 変更終了");
        Assert.Equal("nameless", Get("EntryName"));
        Do("click 名前変更", "type abcdefghijklmnopqrstuvwxyz", "click 変更終了");
        // A typed name is cut to its first 20 characters.
        Assert.Equal("abcdefghijklmnopqrst", Get("EntryName"));
    }

    [Fact] // E3
    public void DeletingErasesTheNameThenEveryKeyOfTheSlot()
    {
        // Ten named keys plus 02B10 to 02B19.
        string[] theKeys = "EntryName Scene 01B01 01B02 01B03 01B04 02B01 02B02 02B03 03A01".Split(' ')
            .Concat(Enumerable.Range(10, 10).Select(i => "02B" + i)).ToArray();
        foreach (string theKey in theKeys) Set(theKey, "1 1 1");
        Set("EntryName", "Bob");
        Open("click 名前消去", "click 消去する", "wait 1");
        // The keys written by Set are found under the slot-1 prefix.
        Assert.DoesNotContain(theKeys, k => PlayerPrefs.HasKey("UserPrefs_1_" + k));
        Assert.True(Shows("nameless") && !Shows("現在位置"));
    }

    [Fact]
    public void DeletingCanBeCancelled()
    {
        Set("EntryName", "Bob");
        Open("click 名前消去");
        Assert.True(Shows("本当に消去しますか？"));
        Do("click 消去しない", "wait 1");
        Assert.Equal("Bob", Get("EntryName"));
        Assert.True(Shows("名前変更"));
    }

    [Fact] // E4
    public void HelpPagesThroughAndShowsTheControls()
    {
        Open("click 説明");
        Assert.True(Shows("1 / 2"));
        Do("click 次 ＞");
        Assert.True(Shows("2 / 2"));
        Do("click ＜ 前");
        Assert.True(Shows("1 / 2"));
        Do("click 最後 ＞‖");
        Assert.True(Shows("2 / 2"));
        Do("click ‖＜ 先頭", "click 戻る", "click 操作説明");
        Assert.True(Shows("HelpE0Picture"));
        Do("click 戻る");
        Assert.True(Shows("名前変更"));
    }

    [Fact]
    public void HelpShowsBlanksInPlaceOfTheButtonsAtEitherEnd()
    {
        Open("click 説明");
        Assert.True(!Shows("＜ 前") && !Shows("‖＜ 先頭") && Shows("最後 ＞‖"));
        Assert.Equal(2, Host.draws.Count(d => d.text == "BlankButtonPicture"));
        Do("click 最後 ＞‖");
        Assert.True(!Shows("次 ＞") && !Shows("最後 ＞‖") && Shows("‖＜ 先頭"));
        Assert.Equal(2, Host.draws.Count(d => d.text == "BlankButtonPicture"));
    }

    [Fact] // E5
    public void TheConsoleShowsTheSlotsProgressAndRank()
    {
        Set("02B02", "3 5 4");
        Set("01B02", "5 5 0 1 2 30 7 12 345 0");
        Set("01B04", "100 2");
        Open();
        // From "5 5 0 1 2 30 7 12 345 0": 100 − 30 = 70, 10 − 7 = 3 damage, 12 ÷ 5 = 2.4 power and
        // 345 steps; rank 100 gives three stars, one for each half decade from 10.
        Assert.True(Shows("3 階", "5 階", "2 階", "70 / 100", "3 / 10", "2.4 回", "345 歩", "★★★"));
        Assert.Equal("ConsoleDimStyle", StyleOf("5 階"));
        Do("key R");
        // With R held, the rank and death count from 01B04 are added.
        Assert.True(Shows("★★★ (100,2)"));
    }

    [Fact] // E6
    public void LiftLoadsTheFloor()
    {
        Open("Lift", "wait 3");
        Assert.Empty(All<EntranceHallManager>());
        Assert.Single(All<GameMasterController>());
        Assert.Equal('^', At(5, 5));
    }

    [Fact] // E7
    public void ExitStopsTheConsoleAndQuits()
    {
        Open("Exit", "wait 1");
        Assert.True(Host.quitting);
        Assert.DoesNotContain(Host.draws, d => d.kind == "Slider");
    }

    [Fact] // G11
    public void TheSliderSetsAndSavesTheSoundVolume()
    {
        Open("slide 100");
        // The volume is the slider value divided by 128.
        Assert.Equal(100 / 128f, AudioListener.volume);
        Assert.Equal(100, PlayerPrefs.GetInt("UserPrefs_SoundVolume"));
        Assert.True(Shows("Icon3"));
    }

    [Fact] // G12
    public void AWiderScreenIsLetterboxedAtTheSides()
    {
        Open("resize 1280 720");
        // 1280 × 720 holds a 960-wide 4:3 area with 160-pixel bars, 160 / 1280 = 0.125 on each
        // side; the console sits at 160 + 0.75 × 960 = 880.
        Assert.Contains(Host.draws, d => d.text == "ConsolePicture" && d.x == 880 && d.y == 0);
        Assert.Equal(new Rect(0.125f, 0, 0.75f, 1), All<ScreenManagerCamera>()[0].GetComponent<Camera>().rect);
        Assert.True(All<ScreenManager>()[0].GetComponent<Camera>().enabled);
    }

    [Fact]
    public void ATallerScreenIsLetterboxedAboveAndBelow()
    {
        Open("resize 800 800");
        // 800 × 800 holds an 800 × 600 area with 100-pixel bars above and below, 0.125 of the
        // height; the console sits at x = 0.75 × 800 = 600.
        Assert.Contains(Host.draws, d => d.text == "ConsolePicture" && d.x == 600 && d.y == 100);
        Assert.Equal(new Rect(0, 0.125f, 1, 0.75f), All<ScreenManagerCamera>()[0].GetComponent<Camera>().rect);
    }

    [Fact] // G13
    public void TheCrownAndTheWalkerCrossTheHall()
    {
        Open("wait 28");
        // The crown first shows between wait 28 and wait 30, and the walker within the next 152.
        Assert.DoesNotContain('C', Host.TopView());
        Do("wait 2");
        Assert.Contains('C', Host.TopView());
        Do("wait 152");
        Assert.Contains('W', Host.TopView());
    }
}
