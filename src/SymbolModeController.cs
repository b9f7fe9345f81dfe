/*
 * Toggles a display mode with the Display button, announces each change to child components
 * through BroadcastMessage, and stores the setting as entry 0 of a five-entry int table under
 * "03A01".
 */
using UnityEngine;


//
// Displayボタンを押して切り替え
//

[System.Serializable]
public class SymbolModeController : MonoBehaviour
{
    //
    // Private
    //

    private bool itsSymbolMode;
    private int[] itsPrefsTable;



    //
    // MonoBehaviour Methods
    //

    //screenset
    public virtual void Start ()
    {
        itsPrefsTable = UserPrefsManager.GetIntTable("03A01");
        if(itsPrefsTable != null){
            // A table with five or more entries is kept as it is. Anything shorter is replaced by
            // five zeros and saved, which turns the mode off.
            if(5 <= itsPrefsTable.Length){
                itsSymbolMode = (1 == itsPrefsTable[0]);

                // When the mode is off, nothing is broadcast at start.
                if(itsSymbolMode) BroadcastMessage ("SetSymbolMode", true);
            }else{
                itsSymbolMode = false;
                itsPrefsTable = new int[5];
                itsPrefsTable[0] = 0;
                itsPrefsTable[1] = 0;
                itsPrefsTable[2] = 0; //以前のデータを使用した場合、古いリプレイへ上書きしてしまい、新規状態でなくなる可能性がある
                itsPrefsTable[3] = 0; //以前のデータを使用した場合、古いリプレイへ上書きしてしまい、新規状態でなくなる可能性がある
                itsPrefsTable[4] = 0; //以前のデータを使用した場合、古いリプレイへ上書きしてしまい、新規状態でなくなる可能性がある
                UserPrefsManager.SetIntTable("03A01",itsPrefsTable);
            }
        }else{
            itsSymbolMode = false;
            itsPrefsTable = new int[5];
            itsPrefsTable[0] = 0;
            itsPrefsTable[1] = 0;
            itsPrefsTable[2] = 0; //以前のデータを使用した場合、古いリプレイへ上書きしてしまい、新規状態でなくなる可能性がある
            itsPrefsTable[3] = 0; //以前のデータを使用した場合、古いリプレイへ上書きしてしまい、新規状態でなくなる可能性がある
            itsPrefsTable[4] = 0; //以前のデータを使用した場合、古いリプレイへ上書きしてしまい、新規状態でなくなる可能性がある
            UserPrefsManager.SetIntTable("03A01",itsPrefsTable);
        }
    }

    //screenset
    public virtual void Update ()
    {
        //Ver.1.3.5-006  パッドのボタンの都合上、Voidボタンが押されていない状態に限る
        if(Input.GetButtonDown("Display") && !Input.GetButtonDown("Void")){
            // Runs once per press, on the frame Display goes down, unless Void also went down in
            // that frame.
            itsSymbolMode = !itsSymbolMode;
            BroadcastMessage ("SetSymbolMode", itsSymbolMode);

            // Only entry 0 changes; the other four entries from Start are written back unchanged.
            itsPrefsTable[0] = (!itsSymbolMode ? 0 : 1);
            UserPrefsManager.SetIntTable("03A01",itsPrefsTable);
        }
    }
}
