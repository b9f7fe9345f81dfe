/*
 * Removes a finished effect: after 1 s it checks every 0.1 s until any attached sound stops and
 * all children are gone, then destroys itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EffectCleaner : MonoBehaviour {
  public virtual IEnumerator Start() {
    Transform theTransform = null;
    AudioSource theAudioSource = null; 
    yield return new WaitForSeconds(1); 
    theAudioSource = GetComponent<AudioSource>();
    if (theAudioSource) 
        while (theAudioSource.isPlaying) yield return new WaitForSeconds(0.1f);
    theTransform = transform;
    while (0 < theTransform.childCount) yield return new WaitForSeconds(0.1f);
    Destroy(gameObject);
  }
}
