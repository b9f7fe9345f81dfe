/*
 * Turns a score into a row of zero to seven stars, building the string table on the first call.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class RankStringProvider : MonoBehaviour
{
	[NonSerialized]
	public static string[] itsStringTable;

	public RankStringProvider()
	{
	}

	public static string GetRankString(int theValue)
	{
		if (itsStringTable == null)
		{
			itsStringTable = new string[8];
			itsStringTable[0] = string.Empty;
			itsStringTable[1] = "★";
			itsStringTable[2] = "★★";
			itsStringTable[3] = "★★★";
			itsStringTable[4] = "★★★★";
			itsStringTable[5] = "★★★★★";
			itsStringTable[6] = "★★★★★★";
			itsStringTable[7] = "★★★★★★★";
		}
		// Scores below 10, including zero and negatives, give the empty entry; otherwise index =
		// floor(2·log10(score)) − 1 clamped to 1..7, e.g. 10 → 1 star, 100 → 3, 10000 and up → 7.
		return (10 > theValue) ? itsStringTable[0] : itsStringTable[Mathf.Clamp(Mathf.FloorToInt(Mathf.Log10(theValue) * 2f) - 1, 1, 7)];
	}

	public virtual void Main()
	{
	}
}
