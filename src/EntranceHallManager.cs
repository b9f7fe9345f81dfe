/*
 * Runs the entry-selection hall as a phase-driven menu over nine save slots. Awake and Start load
 * the slot names and player statistics, the Start coroutine fades in and then waits while Update
 * and OnGUI move itsPhase through selection, renaming, deletion and help pages. Once a phase of 7
 * or higher is set, Start fades out and either loads scene 1 or ends the application. The
 * coroutine, the per-frame input handler and the immediate-mode GUI share no lock; they coordinate
 * only through itsPhase, itsCurrentEntry and itsEntryName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class EntranceHallManager : MonoBehaviour
{
	/// <summary>
	/// Help pages shown one at a time in phase 5; GetHelpString indexes this array by itsHelpPage,
	/// so it must hold at least one element before the help button is used.
	/// </summary>
	public TextAsset[] itsHelpTexts;
	
	public AudioClip itsSelectSoundClip;
	
	public float itsSelectSoundVolume;
	
	public AudioClip itsDeleteSoundClip;
	
	public float itsDeleteSoundVolume;
	
	public AudioClip itsOpeningSoundClip;
	
	public float itsOpeningSoundVolume;
	
	public GUIStyle itsDisplayStyle;
	
	public GUIStyle itsHiliteStyle;
	
	public GUIStyle itsDimStyle;
	
	public GUIStyle itsEditingStyle;
	
	public GUIStyle itsMessageStyle;
	
	public GUIStyle itsInformStyle;
	
	public GUIStyle itsVersionStyle;
	
	public GUIStyle itsHelpStyle;
	
	public GUIStyle itsPageLtStyle;
	
	public GUIStyle itsPageRtStyle;
	
	public GUIStyle itsButtonStyle;
	
	public Texture2D itsBlankButtonPicture;
	
	public Texture2D itsEditFieldPicture;
	
	public Texture2D itsConsolePicture;
	
	public TextAsset itsVersionTextData;
	
	public GUIStyle itsConsoleStyle;
	
	public GUIStyle itsConsoleDimStyle;
	
	public GUIStyle itsLabelStyle;
	
	public GUIStyle itsHeaderStyle;
	
	public Texture2D itsHelpBkPicture;
	
	public Texture2D itsHelpE0Picture;
	
	/// <summary>
	/// Looked up on the same GameObject in Awake; only the slot-indexed and current-entry calls go
	/// through this instance, the rest use static members.
	/// </summary>
	private UserPrefsManager itsUserPrefsManager;
	
	/// <summary>
	/// Selected slot, kept between 1 and 9 by the Up/Down handling.
	/// </summary>
	private int itsCurrentEntry;
	
	/// <summary>
	/// Menu state machine: 0 before fade-in, 1 selection, 2 renaming, 3 delete confirmation, 4
	/// deletion animation, 5 help text, 6 help picture, 7 proceed, 8 loading, 9 exit, 10 quitting,
	/// 11 ended in the editor.
	/// </summary>
	private int itsPhase;
	
	private int itsHelpPage;
	
	private string itsHelpString;
	
	private string itsPageStringLt;
	
	private string itsPageStringRt;
	
	/// <summary>
	/// Holds ten strings so slots can be indexed 1 to 9 directly; element 0 is never filled or
	/// read.
	/// </summary>
	private string[] itsEntryName;
	
	/// <summary>
	/// Time after which the next deletion step in phase 4 may run.
	/// </summary>
	private float itsWaitTime;
	
	private string itsVersionText;
	
	private bool isConsoleActive;
	
	private bool isPlayerInfoActive;
	
	private string itsPlayerRankString;

	private string itsPlayerRankDetString;
	
	private string itsMapLevelString;
	
	private string itsTopLevelString;
	
	private string itsPlayerLevelString;
	
	private string itsPlayerPointString;
	
	private string itsPlayerLifeString;
	
	private string itsPlayerPowerString;
	
	private string itsPlayerStepString;
	
	private bool isTopLevelRecord;

	/// <summary>
	/// Applied at the top of every OnGUI so all rectangles are in one fixed layout space;
	/// ChangeGuiMatrix replaces it.
	/// </summary>
	private Matrix4x4 itsGuiMatrix;

	public virtual void Awake()
	{
		itsUserPrefsManager = (UserPrefsManager)GetComponent(typeof(UserPrefsManager));
		itsCurrentEntry = 1;
		itsPhase = 0;
		itsHelpPage = 0;
		isPlayerInfoActive = false;
		// Fixed left half of the help page label; the right half is rebuilt by GetHelpString.
		itsPageStringLt = "page :";
	}

	public virtual IEnumerator Start()
	{
		itsVersionText = itsVersionTextData.text;
		// A positive stored "Scene" value is reset to 0 and saved, and the console starts at once
		// with no opening sound; otherwise the sound plays and the console starts after the
		// fade-in.
		if (0 < UserPrefsManager.GetIntEntry("Scene", -1))
		{
			UserPrefsManager.SetIntEntry("Scene", 0);
			UserPrefsManager.SaveEntries();
			isConsoleActive = true;
			SendMessage("ConsoleStart");
		}
		else
		{
			isConsoleActive = false;
			StartCoroutine(PlayOpeningSound());
		}
		itsEntryName = new string[10];
		int i = default(int);
		// Empty stored names are replaced by "nameless", the same marker used by renaming and
		// deletion, so every slot always has text to draw.
		for (i = 1; i < 10; i++)
		{
			itsEntryName[i] = itsUserPrefsManager.GetStringIndexed(i, "EntryName");
			if (Extensions.get_length(itsEntryName[i]) < 1)
			{
				itsEntryName[i] = "nameless";
			}
		}
		itsCurrentEntry = itsUserPrefsManager.GetCurrentEntry();
		GetPlayerInfo();
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		// The short wait before looking up the fader gives other components a frame to start.
		yield return new WaitForSeconds(0.1f);
		FaderController theFader = (FaderController)transform.Find("MenuFader").GetComponent(typeof(FaderController));
		StartCoroutine(theFader.FadeIn());
		// Polls the fader until it reports phase 2, which is the value this loop treats as fade-in
		// complete.
		while (theFader.RefPhase() != 2)
		{
			yield return new WaitForSeconds(0.1f);
		}
		// Clears input so a button still held during the fade is not read as a menu choice in
		// phase 1.
		Input.ResetInputAxes();
		if (!isConsoleActive)
		{
			isConsoleActive = true;
			SendMessage("ConsoleStart");
		}
		itsPhase = 1;
		// Phases 1 to 6 are all below 7, so renaming and help screens keep this loop waiting; only
		// Update's Lift (7) or Exit (9) ends it.
		while (itsPhase < 7)
		{
			yield return new WaitForSeconds(0.1f);
		}
		if (itsPhase == 9)
		{
			isConsoleActive = false;
			SendMessage("ConsoleStop");
		}
		StartCoroutine(theFader.FadeOut());
		// Waits for the fader to report phase 0 before switching scenes or quitting, so the screen
		// is dark first.
		while (theFader.RefPhase() != 0)
		{
			yield return new WaitForSeconds(0.1f);
		}
		if (itsPhase == 7)
		{
			itsPhase = 8;
			// If the selected slot is unnamed, the stored name is forced to "nameless", and only
			// written when it differs.
			if (itsEntryName[itsCurrentEntry] == "nameless" && UserPrefsManager.GetStringEntry("EntryName", string.Empty) != "nameless")
			{
				UserPrefsManager.SetStringEntry("EntryName", "nameless");
			}
			yield return new WaitForSeconds(0.1f);
			SceneManager.LoadScene(1);
			yield break;
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
			// In the editor Application.Quit does nothing, so phase 11 makes OnGUI show an end
			// message instead.
			if (Application.isEditor)
			{
				itsPhase = 11;
				yield break;
			}
			else
			{
				itsPhase = 10;
				yield return new WaitForSeconds(0.1f);
				Application.Quit();
				yield break;
			}
		}
	}

	/// <summary>
	/// Delays the opening sound by 0.1 s; started only when Start did not skip straight to the
	/// console.
	/// </summary>
	private IEnumerator PlayOpeningSound()
	{
		yield return new WaitForSeconds(0.1f);
		GetComponent<AudioSource>().PlayOneShot(itsOpeningSoundClip, itsOpeningSoundVolume);
	}

	public virtual void Update()
	{
		if (itsPhase == 1)
		{
			// A "Void" press in the same frame suppresses every other menu button.
			if (!Input.GetButtonDown("Void"))
			{
				if (Input.GetButtonDown("Exit"))
				{
					itsPhase = 9;
				}
				else
				{
					if (Input.GetButtonDown("Lift"))
					{
						itsPhase = 7;
					}
					else
					{
						if (Input.GetButtonDown("Up"))
						{
							// Each move is limited to slots 1 to 9, saved as the current entry at
							// once and followed by a refresh of the statistics panel.
							if (1 < itsCurrentEntry)
							{
								GetComponent<AudioSource>().PlayOneShot(itsSelectSoundClip, itsSelectSoundVolume);
								itsCurrentEntry--;
								itsUserPrefsManager.SetCurrentEntry(itsCurrentEntry);
								GetPlayerInfo();
							}
						}
						else
						{
							if (Input.GetButtonDown("Down") && itsCurrentEntry < 9)
							{
								GetComponent<AudioSource>().PlayOneShot(itsSelectSoundClip, itsSelectSoundVolume);
								itsCurrentEntry++;
								itsUserPrefsManager.SetCurrentEntry(itsCurrentEntry);
								GetPlayerInfo();
							}
						}
					}
				}
			}
		}
		else
		{
			// Deletion animation: each step removes one character and runs once Time.time has
			// passed itsWaitTime.
			if (itsPhase == 4)
			{
				if (!(itsWaitTime >= Time.time))
				{
					if (0 < Extensions.get_length(itsEntryName[itsCurrentEntry]))
					{
						itsEntryName[itsCurrentEntry] = itsEntryName[itsCurrentEntry].Substring(0, Extensions.get_length(itsEntryName[itsCurrentEntry]) - 1);
						if (0 < Extensions.get_length(itsEntryName[itsCurrentEntry]))
						{
							// For "abc" this shows "ab" then "a", 0.1 s apart; the step that
							// empties the name deletes the data instead.
							itsWaitTime = Time.time + 0.1f;
						}
						else
						{
							// When the name becomes empty, the stored data is deleted, the panel
							// reloaded and the sound played; 0.5 s later the empty name hits the
							// else branch, becomes "nameless" and the menu returns to phase 1.
							this.DeleteCurrentEntry();
							GetPlayerInfo();
							GetComponent<AudioSource>().PlayOneShot(itsDeleteSoundClip, itsDeleteSoundVolume);
							itsWaitTime = Time.time + 0.5f;
						}
					}
					else
					{
						itsEntryName[itsCurrentEntry] = "nameless";
						itsPhase = 1;
					}
				}
			}
		}
	}

	public virtual void OnGUI()
	{
		int i = default(int);
		GUI.matrix = itsGuiMatrix;
		// Side console occupying x 600 to 800; the statistics are drawn only when the console is
		// running and GetPlayerInfo found data.
		GUI.BeginGroup(new Rect(600, 0, 200, 555));
		GUI.DrawTexture(new Rect(0, 0, 200, 555), itsConsolePicture);
		if (isConsoleActive && isPlayerInfoActive)
		{
			if (itsPhase == 1)
			{
				// Holding R on the selection screen swaps the rank header for the detailed rank
				// string.
				if (Input.GetKey(KeyCode.R))
				{
					GUI.Label(new Rect(1, 5, 198, 12), itsPlayerRankDetString, itsHeaderStyle);
				}
				else
				{
					GUI.Label(new Rect(1, 5, 198, 12), itsPlayerRankString, itsHeaderStyle);
				}
			}
			else
			{
				GUI.Label(new Rect(1, 5, 198, 12), itsPlayerRankString, itsHeaderStyle);
			}
			GUI.Label(new Rect(1, 17, 198, 12), itsEntryName[itsCurrentEntry], itsHeaderStyle);
			GUI.Label(new Rect(20, 40, 185, 15), "現在位置", itsLabelStyle);
			GUI.Label(new Rect(5, 55, 175, 30), itsMapLevelString, itsConsoleStyle);
			GUI.Label(new Rect(20, 90, 185, 15), "最高到達", itsLabelStyle);
			// The top-floor value uses the normal style only when isTopLevelRecord is set,
			// otherwise the dim style.
			GUI.Label(new Rect(5, 105, 175, 30), itsTopLevelString, !isTopLevelRecord ? itsConsoleDimStyle : itsConsoleStyle);
			GUI.Label(new Rect(20, 170, 185, 15), "プレイヤーレベル", itsLabelStyle);
			GUI.Label(new Rect(5, 185, 175, 30), itsPlayerLevelString, itsConsoleStyle);
			GUI.Label(new Rect(20, 220, 185, 15), "次のレベルまで", itsLabelStyle);
			GUI.Label(new Rect(5, 235, 175, 30), itsPlayerPointString, itsConsoleStyle);
			GUI.Label(new Rect(20, 270, 185, 15), "被害", itsLabelStyle);
			GUI.Label(new Rect(5, 285, 175, 30), itsPlayerLifeString, itsConsoleStyle);
			GUI.Label(new Rect(20, 320, 185, 15), "持ち上げ可能", itsLabelStyle);
			GUI.Label(new Rect(5, 335, 175, 30), itsPlayerPowerString, itsConsoleStyle);
			GUI.Label(new Rect(20, 370, 185, 15), "歩いた距離", itsLabelStyle);
			GUI.Label(new Rect(5, 385, 175, 30), itsPlayerStepString, itsConsoleStyle);
		}
		GUI.EndGroup();
		if (0 < itsPhase && itsPhase < 6)
		{
			GUI.Label(new Rect(450, 125, 150, 20), itsVersionText, itsVersionStyle);
		}
		switch (itsPhase)
		{
			case 1:
				// Rows sit at y = i * 28 + 122, so slot 1 is at 150 and slot 9 at 374; the
				// selected row gets a marker and highlight style.
				for (i = 1; i < 10; i++)
				{
					if (i == itsCurrentEntry)
					{
						GUI.Label(new Rect(80, i * 28 + 122, 20, 25), ">", itsHiliteStyle);
						GUI.Label(new Rect(100, i * 28 + 122, 40, 25), i.ToString("D"), itsHiliteStyle);
						GUI.Label(new Rect(140, i * 28 + 122, 420, 25), itsEntryName[i], itsHiliteStyle);
					}
					else
					{
						GUI.Label(new Rect(100, i * 28 + 122, 40, 25), i.ToString("D"), itsDisplayStyle);
						GUI.Label(new Rect(140, i * 28 + 122, 420, 25), itsEntryName[i], itsDisplayStyle);
					}
				}
				if (GUI.Button(new Rect(615, 480, 80, 25), "名前変更", itsButtonStyle))
				{
					itsPhase = 2;
				}
				if (GUI.Button(new Rect(705, 480, 80, 25), "名前消去", itsButtonStyle))
				{
					itsPhase = 3;
				}
				if (GUI.Button(new Rect(615, 520, 80, 25), "操作説明", itsButtonStyle))
				{
					itsPhase = 6;
				}
				if (GUI.Button(new Rect(705, 520, 80, 25), "説明", itsButtonStyle))
				{
					itsPhase = 5;
					this.GetHelpString();
				}
				break;
			case 2:
				for (i = 1; i < 10; i++)
				{
					if (i == itsCurrentEntry)
					{
						GUI.Label(new Rect(80, i * 28 + 122, 20, 25), "?", itsHiliteStyle);
						GUI.Label(new Rect(100, i * 28 + 122, 40, 25), i.ToString("D"), itsHiliteStyle);
						GUI.DrawTexture(new Rect(130, i * 28 + 122, 420, 25), itsEditFieldPicture);
						// The text field writes straight into itsEntryName every frame and caps
						// input at 20 characters; Update ignores Up/Down outside phase 1, so the
						// edited slot cannot change mid-edit.
						itsEntryName[i] = GUI.TextField(new Rect(140, i * 28 + 122, 420, 25), itsEntryName[i], 20, itsEditingStyle);
					}
					else
					{
						GUI.Label(new Rect(100, i * 28 + 122, 40, 25), i.ToString("D"), itsDimStyle);
						GUI.Label(new Rect(140, i * 28 + 122, 420, 25), itsEntryName[i], itsDimStyle);
					}
				}
				if (GUI.Button(new Rect(400, 450, 80, 25), "変更終了", itsButtonStyle))
				{
					// Finishing with an empty field stores "nameless" rather than an empty name,
					// then saves immediately.
					if (Extensions.get_length(itsEntryName[itsCurrentEntry]) < 1)
					{
						itsEntryName[itsCurrentEntry] = "nameless";
					}
					UserPrefsManager.SetStringEntry("EntryName", itsEntryName[itsCurrentEntry]);
					UserPrefsManager.SaveEntries();
					itsPhase = 1;
				}
				GUI.Label(new Rect(150, 420, 400, 20), "名前を入力して下さい。（20文字まで）", itsMessageStyle);
				break;
			case 3:
				for (i = 1; i < 10; i++)
				{
					if (i == itsCurrentEntry)
					{
						GUI.Label(new Rect(80, i * 28 + 122, 20, 25), ">", itsHiliteStyle);
						GUI.Label(new Rect(100, i * 28 + 122, 40, 25), i.ToString("D"), itsHiliteStyle);
						GUI.Label(new Rect(140, i * 28 + 122, 420, 25), itsEntryName[i], itsHiliteStyle);
					}
					else
					{
						GUI.Label(new Rect(100, i * 28 + 122, 40, 25), i.ToString("D"), itsDimStyle);
						GUI.Label(new Rect(140, i * 28 + 122, 420, 25), itsEntryName[i], itsDimStyle);
					}
				}
				GUI.Label(new Rect(150, 420, 500, 20), "この名前と全てのデータを消去します。", itsMessageStyle);
				GUI.Label(new Rect(150, 440, 500, 20), "消えたデータを取り戻す事はできません。", itsMessageStyle);
				GUI.Label(new Rect(150, 460, 500, 20), "本当に消去しますか？", itsMessageStyle);
				if (GUI.Button(new Rect(300, 490, 80, 25), "消去しない", itsButtonStyle))
				{
					itsPhase = 1;
				}
				if (GUI.Button(new Rect(400, 490, 80, 25), "消去する", itsButtonStyle))
				{
					// Starts the deletion with a 0.5 s pause before the first character is
					// removed.
					itsPhase = 4;
					itsWaitTime = Time.time + 0.5f;
				}
				break;
			case 4:
				for (i = 1; i < 10; i++)
				{
					if (i == itsCurrentEntry)
					{
						GUI.Label(new Rect(80, i * 28 + 122, 20, 25), ">", itsHiliteStyle);
						GUI.Label(new Rect(100, i * 28 + 122, 40, 25), i.ToString("D"), itsHiliteStyle);
						GUI.Label(new Rect(140, i * 28 + 122, 480, 25), itsEntryName[i], itsHiliteStyle);
					}
					else
					{
						GUI.Label(new Rect(100, i * 28 + 122, 40, 25), i.ToString("D"), itsDimStyle);
						GUI.Label(new Rect(140, i * 28 + 122, 480, 25), itsEntryName[i], itsDimStyle);
					}
				}
				break;
			case 5:
				GUI.Label(new Rect(20, 145, 560, 400), itsHelpString, itsHelpStyle);
				GUI.Label(new Rect(14, 555, 72, 25), itsPageStringLt, itsPageLtStyle);
				GUI.Label(new Rect(14, 555, 72, 25), itsPageStringRt, itsPageRtStyle);
				// Navigation buttons are replaced by blank pictures at the first or last page,
				// keeping itsHelpPage within 0 to length - 1.
				if (0 < itsHelpPage)
				{
					if (GUI.Button(new Rect(125, 555, 80, 25), "‖＜ 先頭", itsButtonStyle))
					{
						itsHelpPage = 0;
						this.GetHelpString();
					}
					if (GUI.Button(new Rect(215, 555, 80, 25), "＜ 前", itsButtonStyle))
					{
						itsHelpPage--;
						this.GetHelpString();
					}
				}
				else
				{
					GUI.DrawTexture(new Rect(125, 555, 80, 25), itsBlankButtonPicture);
					GUI.DrawTexture(new Rect(215, 555, 80, 25), itsBlankButtonPicture);
				}
				if (itsHelpPage < Extensions.get_length(itsHelpTexts) - 1)
				{
					if (GUI.Button(new Rect(305, 555, 80, 25), "次 ＞", itsButtonStyle))
					{
						itsHelpPage++;
						this.GetHelpString();
					}
					if (GUI.Button(new Rect(395, 555, 80, 25), "最後 ＞‖", itsButtonStyle))
					{
						itsHelpPage = Extensions.get_length(itsHelpTexts) - 1;
						this.GetHelpString();
					}
				}
				else
				{
					GUI.DrawTexture(new Rect(305, 555, 80, 25), itsBlankButtonPicture);
					GUI.DrawTexture(new Rect(395, 555, 90, 25), itsBlankButtonPicture);
				}
				if (GUI.Button(new Rect(500, 555, 80, 25), "戻る", itsButtonStyle))
				{
					itsPhase = 1;
				}
				break;
			case 6:
				GUI.DrawTexture(new Rect(0, 0, 600, 600), itsHelpBkPicture);
				GUI.BeginGroup(new Rect(5, 5, 590, 590));
				GUI.DrawTexture(new Rect(-5, -5, 600, 600), itsHelpE0Picture);
				GUI.EndGroup();
				if (GUI.Button(new Rect(500, 555, 80, 25), "戻る", itsButtonStyle))
				{
					itsPhase = 1;
				}
				break;
			case 11:
				GUI.Label(new Rect(0, 0, 600, 600), "終了しました。ウインドウを閉じて下さい。", itsInformStyle);
				break;
		}
	}

	/// <summary>
	/// Fills the console strings from three stored integer tables; without a first table of at
	/// least two values the panel is hidden.
	/// </summary>
	private void GetPlayerInfo()
	{
		int[] array = null;
		array = UserPrefsManager.GetIntTable("02B02");
		if (array != null)
		{
			if (2 <= Extensions.get_length(array))
			{
				isPlayerInfoActive = true;
				itsMapLevelString = RuntimeServices.op_Addition(array[0].ToString(), " 階");
				itsTopLevelString = RuntimeServices.op_Addition(array[1].ToString(), " 階");
				if (3 <= Extensions.get_length(array))
				{
					// With a third value the top floor counts as a record only when the second and
					// third values are equal; with two values it always does.
					isTopLevelRecord = array[1] == array[2];
				}
				else
				{
					isTopLevelRecord = true;
				}
				array = UserPrefsManager.GetIntTable("01B02");
				if (array != null)
				{
					// Needs nine values because indices 4 to 8 are read; shorter or missing tables
					// fall back to fixed starting values.
					if (9 <= Extensions.get_length(array))
					{
						itsPlayerLevelString = RuntimeServices.op_Addition(array[4].ToString(), " 階");
						// Shown as remaining amounts: array[5] = 30 gives "70 / 100" and array[6]
						// = 3 gives "7 / 10"; array[7] = 7 gives "1.4" because of the 0.2 factor
						// and one decimal.
						itsPlayerPointString = RuntimeServices.op_Addition((100 - array[5]).ToString(), " / 100");
						itsPlayerLifeString = RuntimeServices.op_Addition((10 - array[6]).ToString(), " / 10");
						itsPlayerPowerString = RuntimeServices.op_Addition((array[7] * 0.2f).ToString("F1"), " 回");
						itsPlayerStepString = RuntimeServices.op_Addition(array[8].ToString(), " 歩");
					}
					else
					{
						itsPlayerLevelString = "1 階";
						itsPlayerPointString = "100 / 100";
						itsPlayerLifeString = "0 / 10";
						itsPlayerPowerString = "0.0 回";
						itsPlayerStepString = "0 歩";
					}
				}
				else
				{
					itsPlayerLevelString = "1 階";
					itsPlayerPointString = "100 / 100";
					itsPlayerLifeString = "0 / 10";
					itsPlayerPowerString = "0.0 回";
					itsPlayerStepString = "0 歩";
				}
				array = UserPrefsManager.GetIntTable("01B04");
				if (array != null)
				{
					if (2 <= Extensions.get_length(array))
					{
						itsPlayerRankString = RankStringProvider.GetRankString(array[0]);
						// Detailed form appends the two raw values, for example the rank string
						// followed by " (5,120)".
						itsPlayerRankDetString = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RankStringProvider.GetRankString(array[0]), " ("), array[0]), ","), array[1]), ")");
					}
					else
					{
						itsPlayerRankString = string.Empty;
						itsPlayerRankDetString = string.Empty;
					}
				}
				else
				{
					itsPlayerRankString = string.Empty;
					itsPlayerRankDetString = string.Empty;
				}
			}
			else
			{
				isPlayerInfoActive = false;
			}
		}
		else
		{
			isPlayerInfoActive = false;
		}
	}

	/// <summary>
	/// Removes the fixed set of keys listed below and saves once at the end; the slot name array is
	/// trimmed separately by Update.
	/// </summary>
	private void DeleteCurrentEntry()
	{
		UserPrefsManager.DeleteEntry("EntryName");
		UserPrefsManager.DeleteEntry("Scene");
		UserPrefsManager.DeleteEntry("01B01");
		UserPrefsManager.DeleteEntry("01B02");
		UserPrefsManager.DeleteEntry("01B03");
		UserPrefsManager.DeleteEntry("01B04");
		UserPrefsManager.DeleteEntry("02B01");
		UserPrefsManager.DeleteEntry("02B02");
		UserPrefsManager.DeleteEntry("02B03");
		UserPrefsManager.DeleteEntry("02B10");
		UserPrefsManager.DeleteEntry("02B11");
		UserPrefsManager.DeleteEntry("02B12");
		UserPrefsManager.DeleteEntry("02B13");
		UserPrefsManager.DeleteEntry("02B14");
		UserPrefsManager.DeleteEntry("02B15");
		UserPrefsManager.DeleteEntry("02B16");
		UserPrefsManager.DeleteEntry("02B17");
		UserPrefsManager.DeleteEntry("02B18");
		UserPrefsManager.DeleteEntry("02B19");
		UserPrefsManager.DeleteEntry("03A01");
		UserPrefsManager.SaveEntries();
	}

	private void GetHelpString()
	{
		// Caller must set itsHelpPage to a valid index first; the page label is one-based, so page
		// 0 of 3 reads "1 / 3".
		itsHelpString = itsHelpTexts[itsHelpPage].text;
		itsPageStringRt = RuntimeServices.op_Addition(RuntimeServices.op_Addition((itsHelpPage + 1).ToString("D"), " / "), Extensions.get_length(itsHelpTexts).ToString("D"));
	}

	/// <summary>
	/// Lets other components poll the menu state, the same way Start polls the fader.
	/// </summary>
	public virtual int RefPhase()
	{
		return itsPhase;
	}

	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}

	public virtual void Main()
	{
	}
}
