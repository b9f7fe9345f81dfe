/*
 * Shows a brief line between two cells: SetTarget sets both endpoints, then Start waits 0.1 s,
 * plays the sound, shows the line for 0.1 s, hides it and destroys the object a frame later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BeamAction : MonoBehaviour {
  public float itsStartOffset;
  public float itsEndOffset;
  LineRenderer itsLineRenderer;
  public virtual void Awake() {
    itsLineRenderer = GetComponent<LineRenderer>();
  }
  public virtual IEnumerator Start() {
    yield return new WaitForSeconds(0.1f);
    GetComponent<AudioSource>().Play();
    itsLineRenderer.enabled = true;
    yield return new WaitForSeconds(0.1f);
    itsLineRenderer.enabled = false;
    yield return null;
    Destroy(gameObject);
  }
  public virtual void SetTarget(
      GameCellController theStartCell,
      GameCellController theEndCell) {
    Vector3 theStartPos;
    Vector3 theEndPos;
    Vector3 theDiff;
    theStartPos = theStartCell.transform.position + Vector3.up;
    theEndPos = theEndCell.transform.position + Vector3.up;
    // The endpoints are pulled inward along this unit direction: for cells 10 apart, with start
    // offset 1 and end offset 2, the line covers 7 units.
    theDiff = (theEndPos - theStartPos).normalized;
    itsLineRenderer.SetPosition(0, theStartPos + theDiff * itsStartOffset);
    itsLineRenderer.SetPosition(1, theEndPos - theDiff * itsEndOffset);
  }
}
