/*
 * Fits a camera viewport into the design-aspect area given by ScreenManager's aspect scale. Awake
 * keeps the inspector rect as the base; ChangeAspect rebuilds the rect from a scale, and
 * ChangeRect swaps the base and reapplies the last scale. Start takes the scale from
 * ScreenManager's static field.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class ScreenManagerCamera : MonoBehaviour
{
	private Camera itsCamera;

	private Rect itsCameraRect;

	private Rect itsBaseRect;

	private float itsAspectScale;

	public ScreenManagerCamera()
	{
	}

	public virtual void Awake()
	{
		itsCamera = GetComponent<Camera>();
		itsCameraRect = itsCamera.rect;
		itsBaseRect = itsCameraRect;
	}

	public virtual void Start()
	{
		itsAspectScale = ScreenManager.GetAspectScale();
		ChangeAspect(itsAspectScale);
	}

	public virtual void ChangeRect(Rect theValue)
	{
		itsBaseRect = theValue;
		ChangeAspect(itsAspectScale);
	}

	public virtual void ChangeAspect(float theScale)
	{
		itsAspectScale = theScale;
		if (itsAspectScale == 1f)
		{
			// At exactly 1 the base rect is used unchanged.
			itsCameraRect = itsBaseRect;
		}
		else
		{
			if (!(1f >= itsAspectScale))
			{
				itsCameraRect.y = 0;
				itsCameraRect.height = 1;
				// Wider screen: width is 1/scale, centred, e.g. scale 4/3 gives width 0.75 at x
				// 0.125.
				itsCameraRect.width = 1f / itsAspectScale;
				itsCameraRect.x = (1 - itsCameraRect.width) / 2;
			}
			else
			{
				itsCameraRect.x = 0;
				itsCameraRect.width = 1;
				itsCameraRect.height = itsAspectScale;
				itsCameraRect.y = (1 - itsCameraRect.height) / 2;
			}
			// A non-full base rect is placed inside the fitted area, e.g. base x 0.5 width 0.5 in
			// the case above gives x 0.5 and width 0.375.
			if (itsBaseRect != new Rect(0, 0, 1, 1))
			{
				itsCameraRect.x = itsCameraRect.x + itsBaseRect.x * itsCameraRect.width;
				itsCameraRect.y = itsCameraRect.y + itsBaseRect.y * itsCameraRect.height;
				itsCameraRect.width = itsCameraRect.width * itsBaseRect.width;
				itsCameraRect.height = itsCameraRect.height * itsBaseRect.height;
			}
		}
		itsCamera.rect = itsCameraRect;
	}

	public virtual void Main()
	{
	}
}
