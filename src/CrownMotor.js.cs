/*
 * Hides the renderer, waits 30 seconds, then loops forever: show the object and move it left at
 * one unit per second until x passes -15, hide it, put it back at x = 15 and wait 5 seconds. The
 * Start coroutine sets itsSpeed and Update applies it each frame.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class CrownMotor : MonoBehaviour
{
	private Transform itsTransform;

	private Renderer itsRenderer;

	private float itsSpeed;

	public CrownMotor()
	{
	}

	public virtual IEnumerator Start()
	{
		itsTransform = transform;
		itsRenderer = GetComponent<Renderer>();
		itsRenderer.enabled = false;
		itsSpeed = 0f;
		yield return new WaitForSeconds(30);
		while (true)
		{
			itsRenderer.enabled = true;
			itsSpeed = -1f;
			// Position is checked only every 0.1 s, so the object can end slightly past -15 before
			// it is hidden.
			while (-15f < itsTransform.position.x)
			{
				yield return new WaitForSeconds(0.1f);
			}
			itsRenderer.enabled = false;
			itsSpeed = 0f;
			Vector3 thePosition = itsTransform.position;
			thePosition.x = 15;
			itsTransform.position = thePosition;
			yield return new WaitForSeconds(5);
		}
	}

	public virtual void Update()
	{
		// Only a negative speed moves the object; zero stops it between passes.
		if (!(itsSpeed >= 0f))
		{
			itsTransform.Translate(new Vector3(itsSpeed * Time.deltaTime, 0, 0));
		}
	}

	public virtual void Main()
	{
	}
}
