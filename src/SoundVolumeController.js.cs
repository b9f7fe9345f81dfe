/*
 * Draws a volume console in the bottom-right 200x55 corner of the 800x600 GUI layout and, while
 * active, a 0–128 slider that sets AudioListener.volume. Volume comes from PlayerPrefs in Awake,
 * defaulting to 64, and is saved once the mouse button is released after a change. While busy the
 * number replaces the icon. ConsoleStart and ConsoleStop toggle the slider; ChangeGuiMatrix
 * replaces the matrix taken in Start.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class SoundVolumeController : MonoBehaviour
{
	public Texture2D itsConsolePicture;

	public Texture2D[] itsIconPicture;

	public GUIStyle itsSliderBaseStyle;

	public GUIStyle itsSliderThumbStyle;

	public GUIStyle itsDisplayStyle;

	private int itsSoundVolume;

	private int itsIconIndex;

	private bool isActive;

	private bool isBusy;

	private Matrix4x4 itsGuiMatrix;

	public SoundVolumeController()
	{
	}

	public virtual void Awake()
	{
		itsSoundVolume = PlayerPrefs.GetInt("UserPrefs_SoundVolume", 64);
		AudioListener.volume = (float)itsSoundVolume / 128f;
		// Dividing by 129 keeps the index in 0..3: 0 → 0, 64 → 2, 128 → ceil(2.98) = 3, so
		// itsIconPicture needs four entries.
		itsIconIndex = Mathf.CeilToInt((float)itsSoundVolume / 129f * 3f);
		isActive = false;
		isBusy = false;
	}

	public virtual void Start()
	{
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1f, 0f);
	}

	public virtual void Update()
	{
		// Fires on the first frame without the button held after a change; SetInt stores the value
		// but does not call PlayerPrefs.Save.
		if (isBusy && !Input.GetMouseButton(0))
		{
			itsIconIndex = Mathf.CeilToInt((float)itsSoundVolume / 129f * 3f);
			isBusy = false;
			PlayerPrefs.SetInt("UserPrefs_SoundVolume", itsSoundVolume);
		}
	}

	public virtual void OnGUI()
	{
		int theVolume = default(int);
		GUI.matrix = itsGuiMatrix;
		GUI.BeginGroup(new Rect(600, 545, 200, 55));
		GUI.DrawTexture(new Rect(0, 0, 200, 55), itsConsolePicture);
		if (isActive)
		{
			// The slider's float value is truncated to an int, so a change is noticed only when a
			// whole step is crossed.
			theVolume = (int)GUI.HorizontalSlider(new Rect(40, 22, 136, 16), itsSoundVolume, 0, 128, itsSliderBaseStyle, itsSliderThumbStyle);
			if (theVolume != itsSoundVolume)
			{
				itsSoundVolume = theVolume;
				AudioListener.volume = (float)itsSoundVolume / 128f;
				isBusy = true;
			}
			if (isBusy)
			{
				GUI.Label(new Rect(8, 22, 23, 16), itsSoundVolume.ToString(), itsDisplayStyle);
			}
			else
			{
				GUI.DrawTexture(new Rect(17, 22, 16, 16), itsIconPicture[itsIconIndex]);
			}
		}
		GUI.EndGroup();
	}

	public virtual void ConsoleStart()
	{
		isActive = true;
	}

	public virtual void ConsoleStop()
	{
		isActive = false;
	}

	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}

	public virtual void Main()
	{
	}
}
