/*
 * Removes an explosion: after 0.45 s it checks every frame until any attached sound ends and every
 * child is gone, then destroys the object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ExplosionAction : MonoBehaviour {
  public virtual IEnumerator Start() {
    Transform theTransform = null;
    AudioSource theAudioSource = null; 
    yield return new WaitForSeconds(0.45f); 
    theAudioSource = GetComponent<AudioSource>();
    if (theAudioSource) 
        while (theAudioSource.isPlaying) yield return null;
    theTransform = transform;
    while (0 < theTransform.childCount) yield return null;
    Destroy(gameObject);
  }
}
