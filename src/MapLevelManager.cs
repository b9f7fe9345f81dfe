/*
 * Keeps the current, highest and recorded levels in user prefs and moves boards between prefs and
 * the grid of GameCellController objects. Boards are stored as 576 packed codes in five slots
 * chosen by level modulo 5. A second set of keys holds a snapshot: LevelRecord copies the live
 * keys into it, and LevelLoad with the resume flag copies them back. LevelLoad must run first,
 * because Awake sets the level to -1 and the other commands refuse to act until it is loaded.
 */
using UnityEngine;


//
// CellControllerをマップデータに基づいて初期化
//

[System.Serializable]
public class MapLevelManager : MonoBehaviour
{
    //
    // Private
    //

    [System.NonSerialized] //インスペクタから設定しない
    private static string[] itsPrefsKey = null;
    private MapGenerator itsMapGenerator;
    private int itsCurrentLevel;
    private int itsHighLevel;
    private int itsRecordedLevel;



    //
    // MonoBehaviour Methods
    //

    //screentab
    public virtual void Awake ()
    {
        //Ver.1.3.5-008
        if(itsPrefsKey == null){
            // The first five keys are the live board slots picked by level % 5, and the last five
            // are their snapshot copies. The array is static and built once for all instances.
            itsPrefsKey = new string[] {"02B10","02B11","02B12","02B13","02B14","02B15","02B16","02B17","02B18","02B19"};
        }
        itsMapGenerator = GetComponent<MapGenerator>();
        itsCurrentLevel = -1;
        itsHighLevel = 0;
        itsRecordedLevel = 0;
    }



    //
    // ScreenCommand Methods
    //

    //screenset
    public virtual void LevelLoad (GameCellController[] theGameTable, bool theResumeFlag)
    {
        //Ver.1.3.0
        int[] tempPrefsTable;
        GameCellController tempCell;
        int tempClass;
        int tempKeyX;
        int tempKeyZ;
        bool tempFogFlag;

        int tempCellCode;
        int tempType;
        int tempRespect;
        //Ver.1.3.1
        int tempDirection;


        //Ver.1.3.1 back to previous stage
        if (theResumeFlag) {
            // Restores the last LevelRecord snapshot, both the level record and all five board
            // slots, before anything below reads them.
            UserPrefsManager.SetStringEntry("02B01",UserPrefsManager.GetStringEntry("02B02","0 0 0"));
            UserPrefsManager.SetStringEntry("02B10",UserPrefsManager.GetStringEntry("02B15","0"));
            UserPrefsManager.SetStringEntry("02B11",UserPrefsManager.GetStringEntry("02B16","0"));
            UserPrefsManager.SetStringEntry("02B12",UserPrefsManager.GetStringEntry("02B17","0"));
            UserPrefsManager.SetStringEntry("02B13",UserPrefsManager.GetStringEntry("02B18","0"));
            UserPrefsManager.SetStringEntry("02B14",UserPrefsManager.GetStringEntry("02B19","0"));
        }

        tempPrefsTable = UserPrefsManager.GetIntTable("02B01");
        if(tempPrefsTable != null && 2 <= tempPrefsTable.Length){
            itsCurrentLevel = tempPrefsTable[0];
            itsHighLevel = tempPrefsTable[1];
            // A two-entry record has no recorded level, so the high level is used in its place.
            if(3 <= tempPrefsTable.Length) itsRecordedLevel = tempPrefsTable[2];
            else itsRecordedLevel = itsHighLevel;
        }else{
            itsCurrentLevel = 0;
            itsHighLevel = 0;
            itsRecordedLevel = 0;
        }

        //マップデータを生成して記憶または復元して取得
        tempPrefsTable = UserPrefsManager.GetIntTable(itsPrefsKey[itsCurrentLevel % 5]);
        // A missing board, or one shorter than 576 entries, is replaced by a fresh GenerateMap
        // result. That result is not stored here; only LevelSave writes boards.
        if(tempPrefsTable != null){
            if(576 <= tempPrefsTable.Length){ //以前のマップデータが残っている
                //none
            }else{ //著しく古いバージョンのマップデータであるため
                tempPrefsTable = itsMapGenerator.GenerateMap(itsCurrentLevel);
            }
        }else{
            tempPrefsTable = itsMapGenerator.GenerateMap(itsCurrentLevel);
        }

        //マップデータからセルの情報を設定する
        tempRespect = 0;
        // Visits X and then Z from 1 to 24, the same order MapGenerator uses, so entry n lands on
        // the matching cell.
        for(tempKeyX = 1;tempKeyX < 25;tempKeyX++){
            for(tempKeyZ = 1;tempKeyZ < 25;tempKeyZ++){
                tempCellCode = tempPrefsTable[tempRespect];
                // Bits 0-2 hold the class, bits 3-5 the type and bits 6-8 the direction, and any
                // higher value turns fog on. Example: 513 gives class 1, type 0, direction 0, fog
                // on; 218 gives class 2, type 3, direction 3, fog off.
                tempClass = tempCellCode % 8;
                tempCellCode = tempCellCode / 8;
                tempType = tempCellCode % 8;
                tempCellCode = tempCellCode / 8;
                //Ver.1.3.1 3D対応
                tempDirection = tempCellCode % 8;

                tempCellCode = tempCellCode / 8;
                tempFogFlag = (0 < tempCellCode);
                tempCell = this.PosToCell(theGameTable,tempKeyX,tempKeyZ);
                tempCell.SetCellType(tempClass,tempType,tempDirection,tempFogFlag);
                tempRespect++;
            }
        }
    }

    //screenset
    public virtual void LevelUp (GameCellController[] theGameTable)
    {
        //Ver.1.3.0
        int[] tempPrefsTable;

        if(0 <= itsCurrentLevel){
            this.LevelSave(theGameTable); //now

            // Blanks the slot shared by levels L+3 and L-2. Example: at level 7 the board is saved
            // to slot 2, slot 0 is blanked, and the new level 8 uses slot 3.
            UserPrefsManager.SetStringEntry(itsPrefsKey[(itsCurrentLevel + 3) % 5],"0"); //delete

            itsCurrentLevel++; //next
            itsHighLevel = Mathf.Max (itsHighLevel, itsCurrentLevel);

            tempPrefsTable = new int[3];
            tempPrefsTable[0] = itsCurrentLevel;
            tempPrefsTable[1] = itsHighLevel;
            tempPrefsTable[2] = itsRecordedLevel;
            UserPrefsManager.SetIntTable("02B01",tempPrefsTable);
        }else{
            print ("MapLevelManager SeqError");
        }
    }

    //screenset
    public virtual void LevelDown (GameCellController[] theGameTable)
    {
        //Ver.1.3.0
        int[] tempPrefsTable;

        // Level 0 cannot go lower, and -1 means LevelLoad has not run.
        if(0 < itsCurrentLevel){
            this.LevelSave(theGameTable); //now

            // Blanks the slot shared by levels L+2 and L-3. From level 7 that is slot 4, and level
            // 6 then uses slot 1.
            UserPrefsManager.SetStringEntry(itsPrefsKey[(itsCurrentLevel + 2) % 5],"0"); //delete

            itsCurrentLevel--; //back

            tempPrefsTable = new int[3];
            tempPrefsTable[0] = itsCurrentLevel;
            tempPrefsTable[1] = itsHighLevel;
            tempPrefsTable[2] = itsRecordedLevel;
            UserPrefsManager.SetIntTable("02B01",tempPrefsTable);
        }else{
            print ("MapLevelManager SeqError");
        }
    }

    //screenset
    //Ver.1.3.1 ここから
    public virtual void LevelRecord (GameCellController[] theGameTable)
    {
        //Ver.1.3.0
        int[] tempPrefsTable;

        if(0 <= itsCurrentLevel){ //now
            this.LevelSave(theGameTable);

            // The record is rewritten only for a new maximum, but the snapshot below is taken on
            // every call.
            if (itsRecordedLevel < itsCurrentLevel) {
                itsRecordedLevel = itsCurrentLevel;
                tempPrefsTable = new int[3];
                tempPrefsTable [0] = itsCurrentLevel;
                tempPrefsTable [1] = itsHighLevel;
                tempPrefsTable [2] = itsRecordedLevel;
                UserPrefsManager.SetIntTable ("02B01", tempPrefsTable);
            }

            // The record is copied after the update above, so a later resume restores the new
            // recorded level too.
            UserPrefsManager.SetStringEntry("02B02",UserPrefsManager.GetStringEntry("02B01","0 0 0"));
            UserPrefsManager.SetStringEntry("02B15",UserPrefsManager.GetStringEntry("02B10","0"));
            UserPrefsManager.SetStringEntry("02B16",UserPrefsManager.GetStringEntry("02B11","0"));
            UserPrefsManager.SetStringEntry("02B17",UserPrefsManager.GetStringEntry("02B12","0"));
            UserPrefsManager.SetStringEntry("02B18",UserPrefsManager.GetStringEntry("02B13","0"));
            UserPrefsManager.SetStringEntry("02B19",UserPrefsManager.GetStringEntry("02B14","0"));
        }else{
            print ("MapLevelManager SeqError");
        }
    }
    //ここまで

    //profile
    public virtual int RefCurrentLevel ()
    {
        return itsCurrentLevel;
    }

    //profile
    public virtual int RefHighLevel ()
    {
        return itsHighLevel;
    }

    //Ver.1.3.1
    public virtual int RefRecordedLevel ()
    {
        return itsRecordedLevel;
    }



    //
    // Other
    //

    //main
    private void LevelSave (GameCellController[] theGameTable)
    {
        int[] tempPrefsTable;
        GameCellController tempCell;

        int tempCellCode;
        int tempKeyX;
        int tempKeyZ;
        int tempRespect;

        tempPrefsTable = new int[24 * 24];
        tempRespect = 0;
        for(tempKeyX = 1;tempKeyX < 25;tempKeyX++){
            for(tempKeyZ = 1;tempKeyZ < 25;tempKeyZ++){
                tempCell = this.PosToCell(theGameTable,tempKeyX,tempKeyZ);

                // Inverse of the split in LevelLoad; class, type and direction must each be 0..7
                // to survive the round trip. Example: class 2, type 3, direction 1 with fog gives
                // 2 + 24 + 64 + 512 = 602.
                tempCellCode = tempCell.itsClass
                              + tempCell.itsType * 8
                              + tempCell.itsDirection * 64
                              //Ver.1.3.0 update
                              + (!tempCell.itsFogMode ? 0 : 512);

                tempPrefsTable[tempRespect] = tempCellCode;
                tempRespect++;
            }
        }

        UserPrefsManager.SetIntTable(itsPrefsKey[itsCurrentLevel % 5],tempPrefsTable);

    }

    //main
    private GameCellController PosToCell (GameCellController[] theGameTable, int thePosX, int thePosZ)
    {
        return theGameTable[this.PosToIndex(thePosX, thePosZ)];
    }

    //main
    private int PosToIndex (int thePosX, int thePosZ)
    {
        // The game table uses rows of 26, so (1,1) is entry 27 and (24,24) is entry 648; it needs
        // at least 649 entries.
        return (thePosX * 26) + thePosZ;
    }
}
