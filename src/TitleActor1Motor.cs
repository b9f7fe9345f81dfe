/*
 * Drives a title-screen walker: Start hides it at x -15 and waits for 180 unbroken seconds of
 * phase 1 from the entrance hall manager. It then loops forever, crossing to x 15 and back with
 * the right or left material and hiding 15 s between crossings, while Update moves it by the
 * current speed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TitleActor1Motor : MonoBehaviour {
  public EntranceHallManager itsEntranceHallManager;
  public Material itsMaterialR;
  public Material itsMaterialL;
  Transform itsTransform;
  Renderer itsRenderer;
  float itsSpeed;
  float itsReleaseTime;
  public virtual IEnumerator Start() {
    itsTransform = transform;
    Vector3 thePosition = itsTransform.position;
    thePosition.x = -15;
    itsTransform.position = thePosition;
    itsRenderer = GetComponent<Renderer>();
    itsRenderer.enabled = false;
    itsSpeed = 0;
    itsReleaseTime = Time.time + 180;
    yield return new WaitForSeconds(0.5f);
    while (Time.time < itsReleaseTime) {
      // Any check that sees a phase other than 1 pushes the deadline 180 s out again, restarting
      // the wait.
      if (itsEntranceHallManager.RefPhase() != 1) itsReleaseTime = Time.time + 180;
      yield return new WaitForSeconds(0.1f);
    }
    yield return new WaitForSeconds(0.5f);
    for (;;) {
      itsRenderer.material = itsMaterialR;
      itsRenderer.enabled = true;
      itsSpeed = 2;
      while (itsTransform.position.x < 15) yield return new WaitForSeconds(0.1f);
      itsRenderer.enabled = false;
      itsSpeed = 0;
      yield return new WaitForSeconds(15);
      itsRenderer.material = itsMaterialL;
      itsRenderer.enabled = true;
      itsSpeed = -2;
      while (-15 < itsTransform.position.x) yield return new WaitForSeconds(0.1f);
      itsRenderer.enabled = false;
      itsSpeed = 0;
      yield return new WaitForSeconds(15);
    }
  }
  public virtual void Update() {
    if (itsSpeed != 0) itsTransform.Translate(
	    new Vector3(itsSpeed * Time.deltaTime, 0, 0));
  }
}
