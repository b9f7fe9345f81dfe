/*
 * Relays a GUI matrix as a ChangeGuiMatrix message to components on the same GameObject; missing
 * receivers are ignored.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class ScreenManagerGui : MonoBehaviour
{
	public ScreenManagerGui()
	{
	}

	public virtual void ChangeMatrix(Matrix4x4 theGuiMatrix)
	{
		SendMessage("ChangeGuiMatrix", theGuiMatrix, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Main()
	{
	}
}
