/*
 * Fades a child named "FaderPlane" by driving its material alpha between 1 and 0. itsPhase is the
 * state: 0 opaque, 1 fading to clear, 2 clear with the renderer off, 3 fading back to opaque.
 * FadeIn starts only from phase 0 and FadeOut only from phase 2, so other calls do nothing.
 * RefPhase exposes the phase so others can tell when a fade has finished.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class FaderController : MonoBehaviour
{
	public float itsFadeSpeed;

	private Renderer itsRenderer;

	private Material itsMaterial;

	private int itsPhase;

	private float itsAlpha;

	public FaderController()
	{
	}

	public virtual void Awake()
	{
		itsPhase = 0;
		itsAlpha = 1f;
	}

	public virtual void Start()
	{
		itsRenderer = transform.Find("FaderPlane").GetComponent<Renderer>();
		itsMaterial = itsRenderer.material;
		Color theColor = itsMaterial.color;
		theColor.a = itsAlpha;
		itsMaterial.color = theColor;
	}

	public virtual IEnumerator FadeIn()
	{
		if (itsPhase == 0)
		{
			itsPhase = 1;
			yield return null;
			while (true)
			{
				// Alpha changes by deltaTime times itsFadeSpeed each frame, e.g. a speed of 2
				// takes about half a second from 1 to 0; the last step is clamped to 0.
				itsAlpha -= Time.deltaTime * itsFadeSpeed;
				if (!(0f >= itsAlpha))
				{
					Color theColor = itsMaterial.color;
					theColor.a = itsAlpha;
					itsMaterial.color = theColor;
				}
				else
				{
					itsAlpha = 0f;
					Color theColor = itsMaterial.color;
					theColor.a = itsAlpha;
					itsMaterial.color = theColor;
					break;
				}
				yield return null;
			}
			yield return null;
			// The renderer is switched off one frame after alpha reaches 0.
			itsRenderer.enabled = false;
			itsPhase = 2;
		}
	}

	public virtual IEnumerator FadeOut()
	{
		if (itsPhase == 2)
		{
			itsPhase = 3;
			// The renderer is enabled before the first step so the rising alpha is visible.
			itsRenderer.enabled = true;
			yield return null;
			while (true)
			{
				itsAlpha += Time.deltaTime * itsFadeSpeed;
				if (!(itsAlpha >= 1f))
				{
					Color theColor = itsMaterial.color;
					theColor.a = itsAlpha;
					itsMaterial.color = theColor;
				}
				else
				{
					itsAlpha = 1f;
					Color theColor = itsMaterial.color;
					theColor.a = itsAlpha;
					itsMaterial.color = theColor;
					break;
				}
				yield return null;
			}
			yield return null;
			itsPhase = 0;
		}
	}

	public virtual int RefPhase()
	{
		return itsPhase;
	}

	public virtual void Main()
	{
	}
}
