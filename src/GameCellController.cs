/*
 * Holds a board cell's class, type, direction, fog and player state and chooses the face plane's
 * mesh from a table; each setter ends in SetupMesh, which turns that state into a mesh index and
 * sets the plane's height.
 */
using UnityEngine;

[System.Serializable]
public class GameCellController : MonoBehaviour {
  public int itsPosX;
  public int itsPosZ;
  public int itsClass;
  public int itsType;
  public int itsDirection;
  public bool itsFogMode;
  public Mesh[] itsMeshTable;
  Transform itsFacePlane;
  MeshFilter itsMeshFilter;
  int itsPlayerStatus;
  public virtual void Awake() {
    itsFacePlane = transform.Find("FacePlane");
    itsMeshFilter = itsFacePlane.GetComponent<MeshFilter>();
    itsPlayerStatus = 0;
  }
  public virtual void SetCellType(int theClass, int theType, int theDirection,
      bool theFogMode) {
    itsClass = theClass;
    itsType = theType;
    // Wraps direction into 0..3 for inputs from -4 upward, so -1 becomes 3 and 5 becomes 1.
    itsDirection = (theDirection + 4) % 4;
    itsFogMode = theFogMode;
    SetupMesh();
  }
  public virtual void SetFogMode(bool theFogMode) {
    itsFogMode = theFogMode;
    SetupMesh();
  }
  public virtual void SetPlayerStatus(int theStatus, int theDirection) {
    itsPlayerStatus = theStatus;
    itsDirection = (theDirection + 4) % 4;
    SetupMesh();
  }
  public virtual int RefPlayerStatus() {
    return itsPlayerStatus;
  }
  public virtual void ClearFog() {
    if (itsFogMode) {
      itsFogMode = false;
      SetupMesh();
    }
  }
  void SetupMesh() {
    int theMeshIndex;
    // 63 is the fallback for unmatched class or type and fog forces 62, so the table needs at
    // least 64 meshes.
    theMeshIndex = 63;
    if (itsFogMode) {
      theMeshIndex = 62;
    } else {
      switch (itsClass) {
      case 0:
        if (0 <= itsType && itsType <= 7) theMeshIndex = 40 + itsType;
        break;
      case 1:
        if (itsPlayerStatus < 1) {
          if (0 <= itsType && itsType <= 4) theMeshIndex = 32 + itsType;
        } else if (itsPlayerStatus < 2) {
          theMeshIndex = itsDirection;
        } else {
          theMeshIndex = 4 + itsDirection;
        }
        break;
      case 2:
        if (1 <= itsType && itsType <= 5) {
          // Types 1..5 each take four meshes by direction: type 3 facing 1 gives 4 + 12 + 1 = 17.
          theMeshIndex = 4 + itsType * 4 + itsDirection;
        } else if (itsType == 0) {
          theMeshIndex = 28;
        }
        break;
      }
    }
    // Outside play mode Awake may not have run, so the lookups are repeated.
    if (!Application.isPlaying) {
      itsFacePlane = transform.Find("FacePlane");
      itsMeshFilter = itsFacePlane.GetComponent<MeshFilter>();
    }
    itsMeshFilter.mesh = itsMeshTable[theMeshIndex];
    // Only class 1 puts the face plane at local height 0.
    var theY = (itsClass == 1) ? 0 : 1;
    Vector3 theLocalPosition = itsFacePlane.localPosition;
    theLocalPosition.y = theY;
    itsFacePlane.localPosition = theLocalPosition;
  }
}
