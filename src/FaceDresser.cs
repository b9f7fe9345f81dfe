/*
 * Switches a renderer between a base and a symbol material; Awake caches it and applies the base,
 * so SetSymbolMode needs Awake first.
 */
using UnityEngine;

[System.Serializable]
public class FaceDresser : MonoBehaviour {
  public Material itsBaseMaterial;
  public Material itsSymbolMaterial;
  Renderer itsRenderer;
  public virtual void Awake() {
    itsRenderer = GetComponent<Renderer>();
    itsRenderer.material = itsBaseMaterial;
  }
  public virtual void SetSymbolMode(bool theSymbolMode) {
    if (theSymbolMode) itsRenderer.material = itsSymbolMaterial;
    else itsRenderer.material = itsBaseMaterial;
  }
}
