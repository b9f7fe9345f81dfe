/*
 * Keeps this object across scene loads and, on start, gives the face plane the symbol material if
 * the stored flag table's first entry is 1.
 */
using UnityEngine;

[System.Serializable]
public class DummyPlayerAction : MonoBehaviour {
  public Material itsSymbolMaterial;
  public virtual void Awake() {
    DontDestroyOnLoad(gameObject);
  }
  public virtual void Start() {
    int[] theFlags = null;
    theFlags = UserPrefsManager.GetIntTable("03A01");
    if (theFlags != null && 0 < theFlags.Length && theFlags[0] == 1) {
      transform.Find("FacePlane").GetComponent<Renderer>().material =
          itsSymbolMaterial;
    }
  }
}
