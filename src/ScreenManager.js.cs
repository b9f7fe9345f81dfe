/*
 * Compares the screen's aspect with a design resolution and publishes the result in static fields:
 * an aspect scale for camera viewports and a GUI scale, offset and view fraction for GUI matrices.
 * Awake computes them once; the Start coroutine polls the screen size every 0.1 s and, on a
 * change, recomputes them and pushes the new scale to each ScreenManagerCamera and a new matrix to
 * each ScreenManagerGui. The statics are shared, so with several instances the last SetupAspect
 * call wins.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class ScreenManager : MonoBehaviour
{
	public int itsStandardWidth;

	public int itsStandardHeight;

	[NonSerialized]
	private static float itsAspectScale;

	[NonSerialized]
	private static float itsGuiScale;

	[NonSerialized]
	private static Vector2 itsGuiOffset;

	[NonSerialized]
	private static Vector2 itsGuiView;

	[NonSerialized]
	private static Vector2 itsStandardSize = new Vector2(800, 600);

	[NonSerialized]
	private static Vector2 itsCurrentSize;

	private Camera itsCamera;

	private int itsCurrentWidth;

	private int itsCurrentHeight;

	private float itsCurrentAspect;

	private float itsStandardAspect;

	public ScreenManager()
	{
	}

	public virtual void Awake()
	{
		itsCamera = GetComponent<Camera>();
		// Replaces the 800x600 static default with the inspector size, which GetGuiMatrix's
		// fallback branch uses.
		itsStandardSize = new Vector2(itsStandardWidth, itsStandardHeight);
		// The factor 90 appears in both aspects, so it cancels in their ratio.
		itsStandardAspect = 90f * (float)itsStandardWidth / (float)itsStandardHeight;
		itsCurrentWidth = itsStandardWidth;
		itsCurrentHeight = itsStandardHeight;
		SetupAspect();
	}

	public virtual IEnumerator Start()
	{
		ScreenManagerCamera[] theScreenManagerCameras = null;
		ScreenManagerCamera theScreenManagerCamera = null;
		ScreenManagerGui[] theScreenManagerGuis = null;
		while (true)
		{
			if (itsCurrentWidth != Screen.width || itsCurrentHeight != Screen.height)
			{
				itsCurrentWidth = Screen.width;
				itsCurrentHeight = Screen.height;
				SetupAspect();
				// Only objects found at the moment of the size change are updated.
				theScreenManagerCameras = (ScreenManagerCamera[])UnityEngine.Object.FindObjectsOfType(typeof(ScreenManagerCamera));
				if (theScreenManagerCameras != null)
				{
					IEnumerator enumerator = theScreenManagerCameras.GetEnumerator();
					while (enumerator.MoveNext())
					{
						object theItem = enumerator.Current;
						if (!(theItem is ScreenManagerCamera))
						{
							theItem = RuntimeServices.Coerce(theItem, typeof(ScreenManagerCamera));
						}
						theScreenManagerCamera = (ScreenManagerCamera)theItem;
						theScreenManagerCamera.ChangeAspect(itsAspectScale);
					}
				}
				theScreenManagerGuis = (ScreenManagerGui[])UnityEngine.Object.FindObjectsOfType(typeof(ScreenManagerGui));
				if (theScreenManagerGuis != null)
				{
					int theIndex = 0;
					for (int theCount = theScreenManagerGuis.Length; theIndex < theCount; theIndex++)
					{
						// Every GUI receives the same matrix: zero position, unit size, no
						// rotation.
						theScreenManagerGuis[theIndex].ChangeMatrix(GetGuiMatrix(Vector2.zero, 1f, 0f));
					}
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	private void SetupAspect()
	{
		float theView = default(float);
		itsCurrentAspect = 90f * (float)itsCurrentWidth / (float)itsCurrentHeight;
		// Above 1 the screen is wider than the design and gets side bars; below 1 it is taller and
		// gets bars top and bottom.
		itsAspectScale = itsCurrentAspect / itsStandardAspect;
		itsCurrentSize = new Vector2(itsCurrentWidth, itsCurrentHeight);
		// Exact float comparison, so any slight difference takes the bordered path with the camera
		// enabled.
		if (itsAspectScale == 1f)
		{
			if (itsCamera)
			{
				itsCamera.enabled = false;
			}
			itsGuiScale = 1f * (float)itsCurrentWidth / (float)itsStandardWidth;
			itsGuiOffset = Vector2.zero;
			itsGuiView = Vector2.one;
		}
		else
		{
			if (itsCamera)
			{
				itsCamera.enabled = true;
			}
			if (!(1f >= itsAspectScale))
			{
				// Wider screen: scale by height and use a centred fraction of the width, e.g.
				// design 800x600 on 1600x900 gives scale 1.5, theView 0.75 and x offset 0.125.
				itsGuiScale = 1f * (float)itsCurrentHeight / (float)itsStandardHeight;
				theView = (float)itsStandardWidth * itsGuiScale / (float)itsCurrentWidth;
				itsGuiOffset = new Vector2((1 - theView) / 2, 0);
				itsGuiView = new Vector2(theView, 1);
			}
			else
			{
				// Taller screen: scale by width and use a centred fraction of the height.
				itsGuiScale = 1f * (float)itsCurrentWidth / (float)itsStandardWidth;
				theView = (float)itsStandardHeight * itsGuiScale / (float)itsCurrentHeight;
				itsGuiOffset = new Vector2(0, (1 - theView) / 2);
				itsGuiView = new Vector2(1, theView);
			}
		}
	}

	public static float GetAspectScale()
	{
		return itsAspectScale;
	}

	public static Matrix4x4 GetGuiMatrix(Vector2 thePosition, float theSize, float theAngle)
	{
		Vector3 theTranslation = default(Vector3);
		Quaternion theRotation = default(Quaternion);
		Vector3 theScale = default(Vector3);
		// Before any ScreenManager has set itsGuiScale, the GUI stretches non-uniformly from the
		// 800x600 layout it is drawn in to the screen. In that case thePosition is ignored.
		if (0f >= itsGuiScale)
		{
			theTranslation = Vector3.zero;
			theRotation = Quaternion.Euler(0, 0, theAngle);
			theScale = new Vector3(1f * (float)Screen.width / itsStandardSize.x, 1f * (float)Screen.height / itsStandardSize.y, 1) * theSize;
		}
		else
		{
			// thePosition is a fraction of the design area mapped to pixels, e.g. (0,0) in the
			// 1600x900 case translates to x = 200.
			theTranslation = Vector3.Scale(itsCurrentSize, itsGuiOffset + Vector2.Scale(thePosition, itsGuiView));
			theRotation = Quaternion.Euler(0, 0, theAngle);
			theScale = new Vector3(itsGuiScale, itsGuiScale, 1) * theSize;
		}
		return Matrix4x4.TRS(theTranslation, theRotation, theScale);
	}

	public virtual void Main()
	{
	}
}
