/*
 * Splits PlayerPrefs into nine numbered slots: the static keyed accessors prefix keys with
 * "UserPrefs_<n>_" for the current slot. Awake loads the slot from "UserPrefs_0_CurrentEntry" and
 * SetCurrentEntry changes and saves it. The prefix is static, so before an instance's Awake the
 * accessors use the "undefined" prefix. Int tables are stored as space-separated decimal strings.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityScript.Lang;
using System.Linq;

[Serializable]
public class UserPrefsManager : MonoBehaviour
{
	[NonSerialized]
	private static string itsCurrentPrefix = "UserPrefs_undefined_";

	[NonSerialized]
	private static int itsCurrentEntry;

	public UserPrefsManager()
	{
	}

	public virtual void Awake()
	{
		// The default 10 is out of range, so a first run falls back to slot 1 and writes it.
		itsCurrentEntry = PlayerPrefs.GetInt("UserPrefs_0_CurrentEntry", 10);
		if (1 > itsCurrentEntry || itsCurrentEntry > 9)
		{
			itsCurrentEntry = 1;
			PlayerPrefs.SetInt("UserPrefs_0_CurrentEntry", itsCurrentEntry);
		}
		// E.g. slot 3 gives the prefix "UserPrefs_3_".
		itsCurrentPrefix = RuntimeServices.op_Addition(RuntimeServices.op_Addition("UserPrefs_", itsCurrentEntry.ToString("D")), "_");
	}

	public virtual void SetCurrentEntry(int theEntry)
	{
		// Values outside 1..9 and the current slot are ignored; a valid change is saved to disk at
		// once.
		if (0 < theEntry && theEntry < 10 && theEntry != itsCurrentEntry)
		{
			itsCurrentEntry = theEntry;
			itsCurrentPrefix = RuntimeServices.op_Addition(RuntimeServices.op_Addition("UserPrefs_", itsCurrentEntry.ToString("D")), "_");
			PlayerPrefs.SetInt("UserPrefs_0_CurrentEntry", itsCurrentEntry);
			PlayerPrefs.Save();
		}
	}

	public virtual int GetCurrentEntry()
	{
		return itsCurrentEntry;
	}

	public virtual string GetStringIndexed(int theIndex, string theKey)
	{
		// Reads from any slot, not only the current one, and gives an empty string if the key is
		// absent.
		return PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("UserPrefs_", theIndex.ToString("D")), "_"), theKey), string.Empty);
	}

	public static void SaveEntries()
	{
		// The Set methods do not save by themselves; this flushes PlayerPrefs.
		PlayerPrefs.Save();
	}

	public static bool HasEntry(string theKey)
	{
		return PlayerPrefs.HasKey(RuntimeServices.op_Addition(itsCurrentPrefix, theKey));
	}

	public static void DeleteEntry(string theKey)
	{
		PlayerPrefs.DeleteKey(RuntimeServices.op_Addition(itsCurrentPrefix, theKey));
	}

	public static int GetIntEntry(string theKey, int theDefaultValue)
	{
		return PlayerPrefs.GetInt(RuntimeServices.op_Addition(itsCurrentPrefix, theKey), theDefaultValue);
	}

	public static float GetFloatEntry(string theKey, float theDefaultValue)
	{
		return PlayerPrefs.GetFloat(RuntimeServices.op_Addition(itsCurrentPrefix, theKey), theDefaultValue);
	}

	public static string GetStringEntry(string theKey, string theDefaultValue)
	{
		return PlayerPrefs.GetString(RuntimeServices.op_Addition(itsCurrentPrefix, theKey), theDefaultValue);
	}

	public static void SetIntEntry(string theKey, int theValue)
	{
		PlayerPrefs.SetInt(RuntimeServices.op_Addition(itsCurrentPrefix, theKey), theValue);
	}

	public static void SetFloatEntry(string theKey, float theValue)
	{
		PlayerPrefs.SetFloat(RuntimeServices.op_Addition(itsCurrentPrefix, theKey), theValue);
	}

	public static void SetStringEntry(string theKey, string theValue)
	{
		PlayerPrefs.SetString(RuntimeServices.op_Addition(itsCurrentPrefix, theKey), theValue);
	}

	public static int[] GetIntTable(string theKey)
	{
		string theText = null;
		string[] theParts = null;
		int[] theTable = null;
		int theIndex = default(int);
		theText = GetStringEntry(theKey, string.Empty);
		if (0 < Extensions.get_length(theText))
		{
			// Split() with no arguments splits on whitespace, e.g. "3 -1 20" becomes {3, -1, 20};
			// Convert.ToInt32 throws on a part that is not a number.
			theParts = theText.Split();
			theTable = new int[Extensions.get_length(theParts)];
			theIndex = 0;
			while (theIndex < Extensions.get_length(theParts))
			{
				theTable[theIndex] = Convert.ToInt32(theParts[theIndex]);
				theIndex++;
			}
		}
		else
		{
			// A missing or empty entry yields null, not an empty array.
			theTable = null;
		}
		return theTable;
	}

	public static void SetIntTable(string theKey, int[] theTable)
	{
		string theText = null;
		string[] theParts = null;
		int theIndex = default(int);
		theText = string.Empty;
		// A null or empty table is stored as an empty string, which GetIntTable turns back into
		// null.
		if (theTable != null && 0 < Extensions.get_length(theTable))
		{
			theParts = new string[Extensions.get_length(theTable)];
			theIndex = 0;
			while (theIndex < Extensions.get_length(theTable))
			{
				theParts[theIndex] = theTable[theIndex].ToString("D");
				theIndex++;
			}
			theText = string.Join(" ", theParts);
		}
		SetStringEntry(theKey, theText);
	}

	public virtual void Main()
	{
	}
}
