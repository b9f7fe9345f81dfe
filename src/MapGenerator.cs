/*
 * Builds a level's starting board as 576 cell codes, a 24 by 24 grid indexed by PosToIndex.
 * GenerateMap fills the board with one base code and fixes the portal clusters with SetFirmCell,
 * which also marks those slots in a parallel order table. RandomOrder then moves the unmarked cell
 * indices to the front and shuffles them. MapObject and MapEnemies consume that shuffled list from
 * a running position, so each placement lands on a different free cell. LuckyTest uses progress
 * stored in user prefs to decide whether one bonus cell is added.
 */
using UnityEngine;

[System.Serializable]
public class MapGenerator : MonoBehaviour
{
    /// <summary>
    /// Marker for fixed cells in the order table; it exceeds every board index 0..575, so a single
    /// comparison separates fixed slots from shuffleable ones.
    /// </summary>
    private const int FIRM_CODE = 9999999;
    /// <summary>
    /// Prefs key for the pair [threshold level a roll must exceed, number of bonuses granted].
    /// </summary>
    private const string USER_PREFS_KEY_LUCKY = "02B03";
    private const float LUCKY_RATE = 0.067f;
    private const int LUCKY_STEP = 9;

    //
    // Public
    //
    //ゲーム開始時の盤面情報を生成し返す
    public virtual int[] GenerateMap(int theLevel) {

        //盤面生成
        int[] mapTable = null;
        int[] orderTable = null;

        //判定
        float tempTime;
        int theRespect;

        tempTime = Time.realtimeSinceStartup;

        //約0.3-0.5m秒かかる
        mapTable = new int[576];
        orderTable = new int[576];

        //Ver.1.3.1 チートデバッグ用コード
        if(0 < theLevel) {
            if(theLevel < 1000000) {

                //基礎の生成
                for (theRespect = 0; theRespect < 576; theRespect++) {
                    mapTable[theRespect] = 513; //BrickWall
                    orderTable[theRespect] = theRespect;
                }

                // Odd and even levels swap the portal codes: on odd levels (5,5) and (20,20) get
                // 17 and the other two corners get 25, and on even levels the reverse.
                if(theLevel % 2 == 1) {
                    //4つあるワープの生成
                    MakePortal(mapTable, orderTable, 5, 5, true);
                    MakePortal(mapTable, orderTable, 5, 20, false);
                    MakePortal(mapTable, orderTable, 20, 5, false);
                    MakePortal(mapTable, orderTable, 20, 20, true);

                } else {
                    //4つあるワープの生成
                    MakePortal(mapTable, orderTable, 5, 5, false);
                    MakePortal(mapTable, orderTable, 5, 20, true);
                    MakePortal(mapTable, orderTable, 20, 5, true);
                    MakePortal(mapTable, orderTable, 20, 20, false);
                }

                //ランダムのオーダーテーブルを作る
                RandomOrder(orderTable);

                theRespect = 0;

                //アイテムぎっしりの生成
                theRespect = MapObject(mapTable, orderTable, theRespect, 4, 9);

                //出口の生成
                theRespect = MapObject(mapTable, orderTable, theRespect, 48, 514);

                //敵配置の生成
                switch (theLevel) {
                // Each case places 80 enemy cells, because MapEnemies writes four times its count:
                // level 1 gives 20 x 4, level 3 gives (7 + 7 + 6) x 4, and levels 5 and up give 4
                // x 4 for each of five types.
                case 1: //迷路モード
                    theRespect = MapEnemies(mapTable, orderTable, theRespect, 20, 1);
                    break;

                case 2: //ルージュ
                    theRespect = MapEnemies(mapTable, orderTable, theRespect, 10, 1);
                    theRespect = MapEnemies(mapTable, orderTable, theRespect, 10, 2);
                    break;

                case 3:
                    theRespect = MapEnemies(mapTable, orderTable, theRespect, 7, 1);
                    theRespect = MapEnemies(mapTable, orderTable, theRespect, 7, 2);
                    theRespect = MapEnemies(mapTable, orderTable, theRespect, 6, 3);
                    break;

                case 4:
                    theRespect = MapEnemies(mapTable, orderTable, theRespect, 5, 1);
                    theRespect = MapEnemies(mapTable, orderTable, theRespect, 5, 2);
                    theRespect = MapEnemies(mapTable, orderTable, theRespect, 5, 3);
                    theRespect = MapEnemies(mapTable, orderTable, theRespect, 5, 4);
                    break;

                default:
                    theRespect = MapEnemies(mapTable, orderTable, theRespect, 4, 1);
                    theRespect = MapEnemies(mapTable, orderTable, theRespect, 4, 2);
                    theRespect = MapEnemies(mapTable, orderTable, theRespect, 4, 3);
                    theRespect = MapEnemies(mapTable, orderTable, theRespect, 4, 4);
                    theRespect = MapEnemies(mapTable, orderTable, theRespect, 4, 5);
                    break;
                }

                //ボーナスアイテムの生成
                if (LuckyTest(theLevel)) {
                    // Takes the next unused order position, so it never overlaps earlier
                    // placements; at most 4 + 48 + 80 + 1 = 133 of the 540 unfixed cells are
                    // filled.
                    theRespect = MapObject(mapTable, orderTable, theRespect, 1, 33);
                }
            } else {
                //デバッグ用マップ（マップコードを1000000以上にすると、ステージのランダム生成がoffになる）
                for (theRespect = 0; theRespect < 576; theRespect++) {
                    mapTable[theRespect] = 1; //FieldBlock
                    orderTable[theRespect] = theRespect;
                }

                SetFirmCell (mapTable, orderTable, PosToIndex(5, 5), 25);
                SetFirmCell (mapTable, orderTable, PosToIndex(5, 20), 9);
                SetFirmCell (mapTable, orderTable, PosToIndex(20, 5), 9);
                SetFirmCell (mapTable, orderTable, PosToIndex(20, 20), 25);
            }
        } else {

            //サンプル用マップ
            for (theRespect = 0; theRespect < 576; theRespect++) {
                mapTable[theRespect] = 1; //FieldBlock
                orderTable[theRespect] = theRespect;
            }
            SetFirmCell (mapTable, orderTable, PosToIndex(5, 5), 9);
            SetFirmCell (mapTable, orderTable, PosToIndex(5, 20), 17);
            SetFirmCell (mapTable, orderTable, PosToIndex(20, 5), 17);
            SetFirmCell (mapTable, orderTable, PosToIndex(20, 20), 9);
        }

        return mapTable;
    }

    //
    // Private
    //
    //盤面情報を生成する補助関数群
    private void MakePortal (int[] theMapTable, int[] theOrderTable,
                             int theIndexX,
                             int theIndexZ,
                             bool theUpFlag)
    {
        // Fixes a plus-shaped cluster of nine cells: the centre gets 17 with theUpFlag and 25
        // without it, the four cells at distance 1 get 513, and the four at distance 2 get 514.
        // Both centre coordinates must lie in 3..22 to keep every index on the board.
        SetFirmCell (theMapTable, theOrderTable, PosToIndex(theIndexX, theIndexZ),
                     (!theUpFlag ? 25 : 17));

        SetFirmCell (theMapTable, theOrderTable, PosToIndex((theIndexX - 1), theIndexZ), 513);
        SetFirmCell (theMapTable, theOrderTable, PosToIndex((theIndexX + 1), theIndexZ), 513);
        SetFirmCell (theMapTable, theOrderTable, PosToIndex(theIndexX, (theIndexZ - 1)), 513);
        SetFirmCell (theMapTable, theOrderTable, PosToIndex(theIndexX, (theIndexZ + 1)), 513);

        SetFirmCell (theMapTable, theOrderTable, PosToIndex((theIndexX - 2), theIndexZ), 514);
        SetFirmCell (theMapTable, theOrderTable, PosToIndex((theIndexX + 2), theIndexZ), 514);
        SetFirmCell (theMapTable, theOrderTable, PosToIndex(theIndexX, (theIndexZ - 2)), 514);
        SetFirmCell (theMapTable, theOrderTable, PosToIndex(theIndexX, (theIndexZ + 2)), 514);
    }

    //盤面情報を生成する補助関数群
    //マップを作る関数はテーブルを使わないで直接書き込む方法も考えられるが、レアケースの記述が複雑になることを防ぐ方法として今のような使い方をする
    private void SetFirmCell (int[] theMapTable, int[]  theOrderTable, int theIndex, int theValue) {

        theMapTable[theIndex] = theValue;
        theOrderTable[theIndex] = FIRM_CODE;
    }

    //盤面情報を生成する補助関数群
    private void RandomOrder (int[] theOrderTable) {

        int tempI;
        int tempMin;
        int tempMax;
        int tempRespect;

        //最後のFirmCellではない部分の最後を探す
        tempMin = 0;
        // Steps tempMax back to the last unmarked entry; on the random path the portals fix only
        // 36 cells, so this stops well inside the array.
        tempMax = theOrderTable.Length - 1;
        for(;FIRM_CODE <= theOrderTable[tempMax];tempMax--){
        }

        //FirmCellではない空間をランダムに並び変え
        for(;tempMin < tempMax;tempMin++)if(FIRM_CODE <= theOrderTable[tempMin]){
            // Partition step: each marked entry found before tempMax is swapped with the unmarked
            // entry at tempMax, and tempMax then skips back over marked entries, so at the end
            // positions 0..tempMax hold only free cell indices.
            tempI = theOrderTable[tempMin];
            theOrderTable[tempMin] = theOrderTable[tempMax];
            theOrderTable[tempMax] = tempI;
            for(;FIRM_CODE <= theOrderTable[tempMax];tempMax--){
            }
        }

        //すべてをランダムに並び替え
        for(tempMin = 0;tempMin <= tempMax;tempMin++){
            // The int Random.Range excludes its upper bound and returns 0..tempMax-1; raising
            // draws at or above tempMin maps that onto 0..tempMax minus tempMin, so each position
            // swaps with a different one. Example: tempMax 3, tempMin 1: draw 1 becomes 2, draw 0
            // stays 0.
            tempRespect = Random.Range(0, tempMax);
            if (tempMin <= tempRespect) {
                tempRespect++;
            }
            tempI = theOrderTable[tempMin];
            theOrderTable[tempMin] = theOrderTable[tempRespect];
            theOrderTable[tempRespect] = tempI;
        }
    }

    //盤面情報を生成する補助関数群
    //Ver.1.3.1 敵の配置を詰め合わせておこなうように変更
    private int MapEnemies (int[] theMapTable, int[]  theOrderTable, int theStartPos, int theLength, int theType) {

        int tempRespect;

        // Read with MapLevelManager's 3-bit split, 2 + theType*8 is class 2 with type theType, and
        // the +64, +128 and +192 variants set direction 1, 2 and 3. For type 5 the codes are 42,
        // 106, 170 and 234, each placed theLength times.
        tempRespect = MapObject(theMapTable, theOrderTable, theStartPos, theLength, (2 + theType * 8)); //EnemyRock
        tempRespect = MapObject(theMapTable, theOrderTable, tempRespect, theLength, (66 + theType * 8)); //EnemyRock
        tempRespect = MapObject(theMapTable, theOrderTable, tempRespect, theLength, (130 + theType * 8)); //EnemyRock
        tempRespect = MapObject(theMapTable, theOrderTable, tempRespect, theLength, (194 + theType * 8)); //EnemyRock
        return tempRespect;
    }

    //盤面情報を生成する補助関数群
    private int MapObject (int[] theMapTable, int[]  theOrderTable, int theStartPos, int theLength, int theValue) {

        int tempMin;
        int tempMax;

        // Writes theValue into the cells named by order positions theStartPos..tempMax-1 and
        // returns the next unused position. A length of zero writes nothing.
        tempMax = theStartPos + theLength;
        for(tempMin = theStartPos;tempMin < tempMax;tempMin++)
            theMapTable[theOrderTable[tempMin]] = theValue;

        return tempMax;
    }

    //Ver.1.3.0
    //最高記録と回数（ラッキーモード非対応）を保存する
    //Ver.1.3.1
    //演出がへんになっていたので修正
    private bool LuckyTest(int theLevel) {
        //Ver.1.3.0 ここから
        int[] tempPrefsTable;
        int tempRequire;
        int tempBonusCount;
        bool tempSucceed = false;

        tempPrefsTable = UserPrefsManager.GetIntTable(USER_PREFS_KEY_LUCKY);
        if (tempPrefsTable != null && 2 <= tempPrefsTable.Length) {
            tempRequire = tempPrefsTable [0];
            tempBonusCount = tempPrefsTable [1];
        } else {
            tempRequire = 9;
            tempBonusCount = 0;
        }

        // When the level does not exceed the stored threshold, no roll happens and the prefs stay
        // untouched. With no saved data the threshold is 9, so the first roll comes at level 10.
        if (tempRequire < theLevel) {
            //ラッキーモードのチェック
            if (Random.value < LUCKY_RATE) {
                tempSucceed = true;
                // Example: a success at level 10 stores 19, so the next roll needs level 20 or
                // higher; a failure stores the level itself, so the next higher level rolls again.
                tempRequire = theLevel + LUCKY_STEP;
                tempBonusCount++;
            }
            else {
                tempRequire = theLevel;
            }

            tempPrefsTable = new int[2];
            tempPrefsTable[0] = tempRequire;
            tempPrefsTable[1] = tempBonusCount;
            UserPrefsManager.SetIntTable(USER_PREFS_KEY_LUCKY, tempPrefsTable);
        }
        return tempSucceed;
        //Ver.1.3.0 ここまで
    }

    /// <summary>
    /// Maps 1-based coordinates to a 0-based index with X major: (1,1) is 0, (1,24) is 23, (2,1) is
    /// 24, and (24,24) is 575.
    /// </summary>
    private int PosToIndex(int thePosX, int thePosZ){
        return (thePosX - 1) * 24 + (thePosZ - 1);
    }
}
