// The start: it does the host's part. It builds in code the objects that the game's two scenes
// and its templates hold, with the values the editor gave them (art and sound are blank
// placeholders named after their fields), then runs the game from the commands typed on standard
// input: dotnet run --project example [-- --prefs FILE]
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Game
{
    private static GameObject itsGameCell;
    private static GameObject[] itsDummyPlayer;
    private static GameObject itsBeamP;
    private static GameObject itsBeamE;
    private static GameObject itsExplosionP;
    private static GameObject itsExplosionE;
    private static GameObject itsExplosionI;
    private static GameObject itsLuckyEffect;

    public static void Main(string[] theArguments)
    {
        int theIndex = Array.IndexOf(theArguments, "--prefs");
        if (0 <= theIndex) Host.prefsPath = theArguments[theIndex + 1];
        Setup();
        Host.Run(Console.In);
    }

    // Registers both scenes, makes the templates and loads the entrance hall.
    public static void Setup()
    {
        Host.scenes.Add(BuildEntranceHall);
        Host.scenes.Add(BuildFloor);
        BuildTemplates();
        Host.LoadScene(0);
    }

    private static void BuildEntranceHall()
    {
        GameObject theHall = Make("EntranceHall", null, typeof(UserPrefsManager), typeof(EntranceHallManager),
            typeof(AudioSource), typeof(SoundVolumeController), typeof(ScreenManagerGui));
        BuildConsole(theHall, "MenuFader");
        EntranceHallManager theManager = theHall.GetComponent<EntranceHallManager>();
        theManager.itsHelpTexts = new[] { Text("Help1.txt"), Text("Help2.txt") };
        theManager.itsVersionTextData = Text("Version.txt");
        GameObject theCrown = Make("Crown", null, typeof(Renderer), typeof(MeshFilter), typeof(CrownMotor));
        theCrown.GetComponent<MeshFilter>().mesh = new Mesh { name = "C" };
        theCrown.transform.position = new Vector3(15, 0, 0);
        GameObject theWalker = Make("TitleActor1", null, typeof(Renderer), typeof(MeshFilter), typeof(TitleActor1Motor));
        theWalker.GetComponent<MeshFilter>().mesh = new Mesh { name = "W" };
        theWalker.GetComponent<TitleActor1Motor>().itsEntranceHallManager = theManager;
    }

    private static void BuildFloor()
    {
        GameObject theMaster = Make("GameMaster", null, typeof(GameMasterController), typeof(MapLevelManager),
            typeof(MapGenerator), typeof(AudioSource), typeof(SymbolModeController), typeof(SoundVolumeController),
            typeof(ScreenManagerGui));
        BuildConsole(theMaster, "MapFader");
        GameMasterController theController = theMaster.GetComponent<GameMasterController>();
        theController.itsGameCell = itsGameCell;
        theController.itsDummyPlayer = itsDummyPlayer;
        theController.itsBeamP = itsBeamP;
        theController.itsBeamE = itsBeamE;
        theController.itsExplosionP = itsExplosionP;
        theController.itsExplosionE = itsExplosionE;
        theController.itsExplosionI = itsExplosionI;
        theController.itsLuckyEffect = itsLuckyEffect;
        // The editor built the board's cells when the scene was made.
        theController.BuildCellMap();
    }

    // The parts both scenes share: the fader, the volume icons and the two cameras.
    private static void BuildConsole(GameObject theOwner, string theFaderName)
    {
        Transform theFader = Make(theFaderName, theOwner.transform, typeof(FaderController)).transform;
        theFader.GetComponent<FaderController>().itsFadeSpeed = 2;
        Make("FaderPlane", theFader, typeof(Renderer));
        theOwner.GetComponent<SoundVolumeController>().itsIconPicture =
            Enumerable.Range(0, 4).Select(i => new Texture2D { name = "Icon" + i }).ToArray();
        Make("Main Camera", null, typeof(Camera), typeof(ScreenManagerCamera));
        ScreenManager theScreenManager = Make("ScreenManager", null, typeof(Camera), typeof(ScreenManager)).GetComponent<ScreenManager>();
        theScreenManager.itsStandardWidth = 800;
        theScreenManager.itsStandardHeight = 600;
    }

    private static void BuildTemplates()
    {
        itsGameCell = Make("GameCell", null, typeof(GameCellController));
        itsGameCell.GetComponent<GameCellController>().itsMeshTable = Enumerable.Range(0, 64).Select(MeshOf).ToArray();
        Make("FacePlane", itsGameCell.transform, typeof(MeshFilter), typeof(Renderer), typeof(FaceDresser));
        itsDummyPlayer = Enumerable.Range(0, 4).Select(i =>
        {
            GameObject theDummy = Make("DummyPlayer" + i, null, typeof(DummyPlayerAction));
            theDummy.tag = "DummyPlayer";
            Make("FacePlane", theDummy.transform, typeof(Renderer));
            return theDummy;
        }).ToArray();
        itsBeamP = Make("BeamP", null, typeof(BeamAction), typeof(LineRenderer), typeof(AudioSource));
        itsBeamE = Make("BeamE", null, typeof(BeamAction), typeof(LineRenderer), typeof(AudioSource));
        // A beam's line stays hidden until BeamAction shows it.
        itsBeamP.GetComponent<LineRenderer>().enabled = itsBeamE.GetComponent<LineRenderer>().enabled = false;
        itsExplosionP = Make("ExplosionP", null, typeof(ExplosionAction), typeof(AudioSource));
        itsExplosionE = Make("ExplosionE", null, typeof(ExplosionAction), typeof(AudioSource));
        itsExplosionI = Make("ExplosionI", null, typeof(EffectCleaner), typeof(AudioSource));
        itsLuckyEffect = Make("LuckyEffect", null, typeof(EffectCleaner), typeof(AudioSource));
        foreach (GameObject theTemplate in itsDummyPlayer.Concat(new[] { itsGameCell, itsBeamP, itsBeamE,
            itsExplosionP, itsExplosionE, itsExplosionI, itsLuckyEffect })) Host.Template(theTemplate);
    }

    // Meshes 0-3 the player facing +z, +x, -z, -x; 4-7 carrying a block; 8-27 an enemy, by type;
    // 28 a block; 32-36 floor, save point, stairs up, stairs down, bonus item; 40-47 border; 62 fog.
    private static Mesh MeshOf(int theIndex)
    {
        string theName = theIndex < 4 ? "^>v<"[theIndex].ToString()
            : theIndex < 8 ? "A}V{"[theIndex - 4].ToString()
            : theIndex < 28 ? ((theIndex - 4) / 4).ToString()
            : theIndex == 28 ? "#"
            : 32 <= theIndex && theIndex <= 36 ? ".SUD*"[theIndex - 32].ToString()
            : 40 <= theIndex && theIndex <= 47 ? "+"
            : theIndex == 62 ? "~" : "?";
        return new Mesh { name = theName };
    }

    private static GameObject Make(string theName, Transform theParent, params Type[] theTypes)
    {
        var theObject = new GameObject(theName);
        theObject.transform.parent = theParent;
        foreach (Type theType in theTypes) Dress(theObject.AddComponent(theType));
        return theObject;
    }

    // Fills the fields the scene left to assets with blank placeholders named after the field:
    // textures, materials, styles, sound clips of 0.5 s, and sound volumes of 1.
    private static void Dress(Component theComponent)
    {
        foreach (FieldInfo theField in theComponent.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            string theName = theField.Name.StartsWith("its") ? theField.Name.Substring(3) : theField.Name;
            Type theType = theField.FieldType;
            object thePlaceholder = theType == typeof(Texture2D) ? new Texture2D { name = theName }
                : theType == typeof(Material) ? new Material { name = theName }
                : theType == typeof(GUIStyle) ? new GUIStyle { name = theName }
                : theType == typeof(AudioClip) ? new AudioClip(theName, 0.5f)
                : theType == typeof(float) && theName.EndsWith("Volume") ? 1f : null;
            if (thePlaceholder != null && theField.GetValue(theComponent) is null or 0f) theField.SetValue(theComponent, thePlaceholder);
        }
    }

    private static TextAsset Text(string theName)
    {
        using var theReader = new StreamReader(typeof(Game).Assembly.GetManifestResourceStream(theName));
        return new TextAsset(theReader.ReadToEnd()) { name = theName };
    }
}
