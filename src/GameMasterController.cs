/*
 * Runs one floor of a grid game: a 26-by-26 table of GameCellController cells, a player who turns,
 * steps, lifts and drops blocks, and turn-based beam exchanges with enemy cells. Start loads the
 * saved state through UserPrefsManager, fades in and runs an opening battle. It then waits for
 * itsPhase to reach 6, saves and reloads scene 1 after a level change, or loads scene 0 on exit or
 * death. Update is a state machine on itsPhase, with itsAction choosing the branch, and it drives
 * BattleAction(0) one step per frame until it returns 8 or 9. OnGUI draws the side console from
 * cached strings that are rebuilt wherever their numbers change.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class GameMasterController : MonoBehaviour
{
	/// <summary>
	/// Indexed by PosToIndex (x*26+z). BuildCellMap fills it with class 0 border cells and fogged
	/// class 1 interior cells.
	/// </summary>
	public GameCellController[] itsGameTable;

	public GameObject itsGameCell;

	public GameObject[] itsDummyPlayer;

	public GameObject itsBeamP;

	public GameObject itsBeamE;

	public GameObject itsExplosionP;

	public GameObject itsExplosionE;

	public GameObject itsExplosionI;

	public GameObject itsLuckyEffect;

	public Texture2D itsConsolePicture;

	public GUIStyle itsConsoleStyle;

	public GUIStyle itsConsoleDimStyle;

	public GUIStyle itsConsoleRedStyle;

	public GUIStyle itsLabelStyle;

	public GUIStyle itsLuckyStyle;

	public GUIStyle itsLuckyLabelStyle;

	public GUIStyle itsHeaderStyle;

	public GUIStyle itsButtonStyle;

	public AudioClip itsGoUpSoundClip;

	public float itsGoUpSoundVolume;

	public AudioClip itsGoDownSoundClip;

	public float itsGoDownSoundVolume;

	public AudioClip itsLevelMovedSoundClip;

	public float itsLevelMovedSoundVolume;

	public AudioClip itsRecordSoundClip;

	public float itsRecordSoundVolume;

	public AudioClip itsLevelupSoundClip;

	public float itsLevelupSoundVolume;

	public Texture2D itsHelpBkPicture;

	public Texture2D itsHelpG1Picture;

	public Texture2D itsHelpG2Picture;

	public Texture2D itsExitAlartPicture;

	private AudioSource itsAudio;

	private MapLevelManager itsMapLevelManager;

	private FaderController itsFaderController;

	private GameCellController itsPlayerCell;

	private int itsPlayerPosX;

	private int itsPlayerPosZ;

	/// <summary>
	/// Direction 0..3, mapped by PosToNext: 0 is +Z, 1 is +X, 2 is -Z and 3 is -X.
	/// </summary>
	private int itsPlayerDir;

	/// <summary>
	/// 1 when walking and 2 when carrying a lifted block. Stairs only work below 2, and
	/// SetPlayerStatus(0, 0) clears the player from a cell.
	/// </summary>
	private int itsPlayerStat;

	private int itsPlayerLevel;

	/// <summary>
	/// HitEnemy adds to it, and at 100 or more it raises itsPlayerLevel and goes back to 0. The
	/// console shows 100 minus this value.
	/// </summary>
	private int itsPlayerPoint;

	/// <summary>
	/// Starts at 10, is lowered by HitPlayer and is reset to 10 on a type 1 cell. The console shows
	/// 10 minus this value as damage.
	/// </summary>
	private int itsPlayerLife;

	/// <summary>
	/// Gains 1 per destroyed enemy, up to 150. LiftUp costs 5, and the console shows power*0.2, so
	/// 5 points read as 1.0.
	/// </summary>
	private int itsPlayerPower;

	private int itsPlayerStep;

	/// <summary>
	/// LuckyEvent sets type 1 for 100 steps, which gives itsLuckyLevel 1. Moves 1 to 99 count the
	/// steps down to 1, and the 100th move clears all three fields.
	/// </summary>
	private int itsLuckyType;

	private int itsLuckyStep;

	private int itsLuckyLevel;

	/// <summary>
	/// 0 before Start, 1 fading in, 2 waiting for input, 3 action chosen, 4 battle or exit
	/// confirmation, 5 help screen, 6 finished, 7 fading out, 8 loading the next scene.
	/// </summary>
	private int itsPhase;

	/// <summary>
	/// In phases 2 and 3: 1 move, 2 lift, 9 exit. In phase 4: 4 battle only, 5 battle then cell
	/// effect, 9 exit confirmation. 8 or 9 on reaching phase 6 picks the next scene, and in phase 5
	/// it picks the help picture.
	/// </summary>
	private int itsAction;

	/// <summary>
	/// Step of the BattleAction machine. 99 marks a finished battle until the next setup call.
	/// </summary>
	private int itsBattlePhase;

	/// <summary>
	/// Distance from the player along itsBattleDir that TestTarget inspects.
	/// </summary>
	private int itsBattleRange;

	private int itsBattleDir;

	/// <summary>
	/// Slot within one round of the four-direction scan. It starts at 3 so that the first step
	/// wraps to 0 and sets the range to 1.
	/// </summary>
	private int itsBattleIndex;

	/// <summary>
	/// One entry per direction. Below 6 means still scanned; 6 means the enemy survived the
	/// player's beam; 7 means an enemy with matching direction did not fire; 8 means a block; 9
	/// means an edge or an excluded direction.
	/// </summary>
	private int[] itsBattleStat;

	/// <summary>
	/// Directions still open in the phase 1 scan. The scan ends when this reaches 0.
	/// </summary>
	private int itsBattleDirCount;

	/// <summary>
	/// Cell found by the last TestTarget call. Beams, FogClear, HitPlayer, HitEnemy and
	/// DestroyEnemy all read it.
	/// </summary>
	private GameCellController itsBattleTarget;

	private int itsMapLevel;

	private int itsTopLevel;

	/// <summary>
	/// Compared with MapLevelManager's recorded level in TestRecordLevel. OnGUI dims the top level
	/// while the two differ.
	/// </summary>
	private int itsRecordLevel;

	/// <summary>
	/// Direction requested this turn: it equals itsPlayerDir for a step, and any other value means
	/// a turn.
	/// </summary>
	private int itsMoveDir;

	private string itsEntryName;

	/// <summary>
	/// BattleAction polls this each frame: Unity's destroyed-object check turns false once the beam
	/// removes itself, and that ends the wait.
	/// </summary>
	private GameObject itsBeamInstance;

	private GameObject itsExplosionInstance;

	private string itsPlayerRankString;

	private string itsPlayerRankDetString;

	private string itsPlayerNameString;

	private string itsMapLevelString;

	private string itsTopLevelString;

	private string itsPlayerLevelString;

	private string itsPlayerPointString;

	private string itsPlayerLifeString;

	private string itsPlayerPowerString;

	private string itsPlayerStepString;

	private string itsLuckyStepString;

	/// <summary>
	/// Applied at the top of every OnGUI call. It is set in Start and replaced through
	/// ChangeGuiMatrix.
	/// </summary>
	private Matrix4x4 itsGuiMatrix;

	/// <summary>
	/// Defaults match the fallback in LoadField. itsBattleStat gets one slot per direction, because
	/// BattleAction indexes it by itsBattleDir.
	/// </summary>
	public void Awake()
	{
		itsAudio = GetComponent<AudioSource>();
		itsMapLevelManager = GetComponent<MapLevelManager>();
		itsPlayerPosX = 5;
		itsPlayerPosZ = 5;
		itsPlayerDir = 0;
		itsPlayerStat = 1;
		itsPlayerLevel = 1;
		itsPlayerPoint = 0;
		itsPlayerLife = 10;
		itsPlayerPower = 0;
		itsPlayerStep = 0;
		itsLuckyType = 0;
		itsLuckyStep = 0;
		itsLuckyLevel = 0;
		itsPhase = 0;
		itsAction = 0;
		itsBattlePhase = 0;
		itsBattleStat = new int[4];
		itsMoveDir = 0;
	}

	public IEnumerator Start()
	{
		bool theResumeFlag = false;
		GameObject theDummyPlayer = null;
		// When the "Scene" entry is not 1, the flag is true. The scene is then marked as 1, 01B01
		// is overwritten with the 01B02 copy taken on record cells, and the lucky table is reset
		// to "0 0".
		theResumeFlag = UserPrefsManager.GetIntEntry("Scene", 0) != 1;
		if (theResumeFlag)
		{
			UserPrefsManager.SetIntEntry("Scene", 1);
			UserPrefsManager.SetStringEntry("01B01", UserPrefsManager.GetStringEntry("01B02", "5 5 0 1 1 0 10 0 0 0"));
			UserPrefsManager.SetStringEntry("01B03", "0 0");
			UserPrefsManager.SaveEntries();
		}
		itsEntryName = UserPrefsManager.GetStringEntry("EntryName", "?");
		// LoadField needs the 01B01 and 01B03 tables that were just rewritten, so it must run
		// after the block above.
		LoadField(theResumeFlag);
		SendMessage("ConsoleStart");
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		yield return null;
		itsPhase = 1;
		itsFaderController = (transform.Find("MapFader")).GetComponent<FaderController>();
		StartCoroutine(itsFaderController.FadeIn());
		yield return new WaitForSeconds(0.9f);
		// Input stays ignored until the fader reports phase 2, because itsPhase is 1 here and
		// Update only reacts from phase 2.
		while (itsFaderController.RefPhase() != 2)
		{
			yield return null;
		}
		// The level-moved sound plays only on the non-flag path, the one Start takes when it
		// reloads scene 1 after stairs.
		if (!theResumeFlag)
		{
			itsAudio.PlayOneShot(itsLevelMovedSoundClip, itsLevelMovedSoundVolume);
		}
		theDummyPlayer = GameObject.FindWithTag("DummyPlayer");
		if (theDummyPlayer)
		{
			Destroy(theDummyPlayer);
		}
		itsPhase = 4;
		itsAction = 4;
		// Opening battle of type 4 scans all four directions before the first input is accepted.
		BattleAction(4);
		while (itsPhase < 6)
		{
			yield return null;
		}
		itsPhase = 7;
		// itsAction 8 (stairs) saves the player and leaves a dummy at the same world offset
		// BuildGameCell uses. Exit or death (9) skips both.
		if (itsAction < 9)
		{
			Instantiate(itsDummyPlayer[itsPlayerDir], new Vector3((float)itsPlayerPosX - 12.5f, 0f, (float)itsPlayerPosZ - 12.5f), Quaternion.identity);
			SavePlayer();
		}
		StartCoroutine(itsFaderController.FadeOut());
		yield return new WaitForSeconds(0.9f);

		// Waits for playing clips to finish so the scene load does not cut off the stairs or
		// record sound.
		while (itsAudio.isPlaying)
		{
			yield return null;
		}
		while (itsFaderController.RefPhase() != 0)
		{
			yield return null;
		}
		itsPhase = 8;
		if (itsAction >= 9)
		{
			SceneManager.LoadScene(0);
		}
		else
		{
			SceneManager.LoadScene(1);
		}
	}

	public void Update()
	{
		if (itsPhase == 2)
		{
			// A "Void" press suppresses every other input that frame. Otherwise only the first
			// match is handled, in the order Exit, Lift, Up, Right, Down, Left.
			if (!Input.GetButtonDown("Void"))
			{
				if (Input.GetButtonDown("Exit"))
				{
					itsPhase = 3;
					itsAction = 9;
				}
				else if (Input.GetButtonDown("Lift"))
				{
					itsPhase = 3;
					itsAction = 2;
				}
				else if (Input.GetButtonDown("Up"))
				{
					itsPhase = 3;
					itsAction = 1;
					itsMoveDir = 0;
				}
				else if (Input.GetButtonDown("Right"))
				{
					itsPhase = 3;
					itsAction = 1;
					itsMoveDir = 1;
				}
				else if (Input.GetButtonDown("Down"))
				{
					itsPhase = 3;
					itsAction = 1;
					itsMoveDir = 2;
				}
				else if (Input.GetButtonDown("Left"))
				{
					itsPhase = 3;
					itsAction = 1;
					itsMoveDir = 3;
				}
			}
		}
		else if (itsPhase == 3)
		{
			if (itsAction != 1)
			{
				if (itsAction != 2)
				{
					// Exit on a type 1 cell finishes at once with itsAction 9. Anywhere else,
					// phase 4 shows the confirmation picture, where Lift confirms and Exit
					// cancels.
					if (itsAction != 9)
					{
						itsPhase = 2;
						itsAction = 0;
					}
					else if (itsPlayerCell.itsType == 1)
					{
						itsPhase = 6;
					}
					else
					{
						itsPhase = 4;
					}
				}
				else if (itsPlayerStat < 2)
				{
					if (LiftUp())
					{
						itsPhase = 4;
						itsAction = 4;
						BattleAction(3);
					}
					else
					{
						itsPhase = 2;
						itsAction = 0;
					}
				}
				else
				{
					// Dropping a block never triggers a battle, even when LiftDown places nothing.
					LiftDown();
					itsPhase = 2;
					itsAction = 0;
				}
			}
			else if (itsMoveDir == itsPlayerDir)
			{
				if (MoveNext())
				{
					// The step counter stops at 1,000,000,000 so it cannot overflow.
					if (itsPlayerStep < 1000000000)
					{
						itsPlayerStep++;
						itsPlayerStepString = (itsPlayerStep + " 歩");
					}
					if (0 < itsLuckyType)
					{
						if (1 < itsLuckyStep)
						{
							itsLuckyStep--;
							itsLuckyStepString = (itsLuckyStep + " 歩");
						}
						else
						{
							itsLuckyType = 0;
							itsLuckyStep = 0;
							itsLuckyLevel = 0;
							itsLuckyStepString = string.Empty;
						}
					}
					itsPhase = 4;
					itsAction = 5;
					// Type 2 scans only the two directions perpendicular to the move.
					BattleAction(2);
				}
				else
				{
					itsPhase = 2;
					itsAction = 0;
				}
			}
			else
			{
				TurnDirection();
				itsPhase = 4;
				itsAction = 4;
				BattleAction(1);
			}
		}
		else if (itsPhase == 4)
		{
			if (itsAction != 4)
			{
				if (itsAction != 5)
				{
					if (itsAction != 9)
					{
						itsPhase = 2;
						itsAction = 0;
					}
					else if (Input.GetButtonDown("Exit"))
					{
						itsPhase = 2;
						itsAction = 0;
					}
					else if (Input.GetButtonDown("Lift"))
					{
						itsPhase = 6;
					}
				}
				else
				{
					// Result 8 means the battle ended with the player alive, so the effect of the
					// cell the player now stands on applies. Result 9 means the player was
					// destroyed.
					int theResult = BattleAction(0);
					if (theResult != 8)
					{
						if (theResult == 9)
						{
							itsPhase = 6;
							itsAction = 9;
						}
					}
					else
					{
						// Cell types: 1 restores life and records progress, 2 and 3 change level
						// only when not carrying, 4 grants the lucky bonus, and anything else has
						// no effect.
						int cellType = itsPlayerCell.itsType;
						if (cellType != 1)
						{
							if (cellType != 2)
							{
								if (cellType != 3)
								{
									if (cellType != 4)
									{
										itsPhase = 2;
										itsAction = 0;
									}
									else
									{
										LuckyEvent();
										itsPhase = 2;
										itsAction = 0;
									}
								}
								else if (itsPlayerStat < 2)
								{
									itsAudio.PlayOneShot(itsGoDownSoundClip, itsGoDownSoundVolume);
									itsMapLevelManager.LevelDown(itsGameTable);
									itsPhase = 6;
									// itsAction 8 makes Start save the player and reload scene 1
									// after the fade.
									itsAction = 8;
								}
								else
								{
									itsPhase = 2;
									itsAction = 0;
								}
							}
							else if (itsPlayerStat < 2)
							{
								itsAudio.PlayOneShot(itsGoUpSoundClip, itsGoUpSoundVolume);
								itsMapLevelManager.LevelUp(itsGameTable);
								itsPhase = 6;
								itsAction = 8;
							}
							else
							{
								itsPhase = 2;
								itsAction = 0;
							}
						}
						else
						{
							itsPlayerLife = 10;
							itsPlayerLifeString = ((10 - itsPlayerLife) + " / 10");
							itsMapLevelManager.LevelRecord(itsGameTable);
							SavePlayer();
							// Copies the table SavePlayer just wrote into 01B02, the snapshot
							// Start restores when the "Scene" entry is not 1.
							UserPrefsManager.SetStringEntry("01B02", UserPrefsManager.GetStringEntry("01B01", "5 5 0 1 1 0 10 0 0 0"));
							TestRecordLevel();
							itsAudio.PlayOneShot(itsRecordSoundClip, itsRecordSoundVolume);
							itsPhase = 2;
							itsAction = 0;
						}
					}
				}
			}
			else
			{
				int theResult = BattleAction(0);
				if (theResult != 8)
				{
					if (theResult == 9)
					{
						itsPhase = 6;
						itsAction = 9;
					}
				}
				else
				{
					itsPhase = 2;
					itsAction = 0;
				}
			}
		}
	}

	/// <summary>
	/// Acts only when MapLevelManager reports a recorded level above the last one seen. Table 01B04
	/// holds [rank, death count]: with no deaths the rank rises, so [3,0] becomes [4,0]; otherwise
	/// only the deaths are cleared, so [3,2] becomes [3,0].
	/// </summary>
	private void TestRecordLevel()
	{
		int theRecordedLevel = 0;
		int[] array = null;
		int theRankValue = 0;
		int theDeathCount = 0;
		theRecordedLevel = itsMapLevelManager.RefRecordedLevel();
		if (itsRecordLevel < theRecordedLevel)
		{
			array = UserPrefsManager.GetIntTable("01B04");
			if (array != null)
			{
				if (2 <= array.Length)
				{
					theRankValue = array[0];
					theDeathCount = array[1];
					if (theDeathCount == 0)
					{
						theRankValue++;
						array[0] = theRankValue;
					}
					else
					{
						theDeathCount = 0;
						array[1] = theDeathCount;
					}
					itsPlayerRankString = RankStringProvider.GetRankString(theRankValue);
					itsPlayerRankDetString = "" + RankStringProvider.GetRankString(theRankValue) + " (" + theRankValue + "," + theDeathCount + ")";
				}
				else
				{
					// A short or missing table is replaced by [0,0] and saved, with no rank
					// gained.
					array = new int[2];
					array[0] = 0;
					array[1] = 0;
					itsPlayerRankString = string.Empty;
					itsPlayerRankDetString = " (0,0)";
				}
			}
			else
			{
				array = new int[2];
				array[0] = 0;
				array[1] = 0;
				itsPlayerRankString = string.Empty;
				itsPlayerRankDetString = " (0,0)";
			}
			UserPrefsManager.SetIntTable("01B04", array);
			itsRecordLevel = theRecordedLevel;
		}
	}

	public void OnGUI()
	{
		// All rectangles below are in the coordinate space set by itsGuiMatrix: the console is the
		// 200-wide strip at x 600.
		GUI.matrix = itsGuiMatrix;
		GUI.BeginGroup(new Rect(600f, 0f, 200f, 555f));
		GUI.DrawTexture(new Rect(0f, 0f, 200f, 555f), itsConsolePicture);
		// Holding R shows the rank with its raw (rank, deaths) pair.
		if (Input.GetKey(KeyCode.R))
		{
			GUI.Label(new Rect(1f, 5f, 198f, 12f), itsPlayerRankDetString, itsHeaderStyle);
		}
		else
		{
			GUI.Label(new Rect(1f, 5f, 198f, 12f), itsPlayerRankString, itsHeaderStyle);
		}
		GUI.Label(new Rect(1f, 17f, 198f, 12f), itsPlayerNameString, itsHeaderStyle);
		GUI.Label(new Rect(20f, 40f, 185f, 15f), "現在位置", itsLabelStyle);
		GUI.Label(new Rect(5f, 55f, 175f, 30f), itsMapLevelString, itsConsoleStyle);
		GUI.Label(new Rect(20f, 90f, 185f, 15f), "最高到達", itsLabelStyle);
		GUI.Label(new Rect(5f, 105f, 175f, 30f), itsTopLevelString, (itsTopLevel != itsRecordLevel) ? itsConsoleDimStyle : itsConsoleStyle);
		GUI.Label(new Rect(20f, 170f, 185f, 15f), "プレイヤーレベル", itsLabelStyle);
		GUI.Label(new Rect(5f, 185f, 175f, 30f), itsPlayerLevelString, itsConsoleStyle);
		GUI.Label(new Rect(20f, 220f, 185f, 15f), "次のレベルまで", itsLabelStyle);
		GUI.Label(new Rect(5f, 235f, 175f, 30f), itsPlayerPointString, itsConsoleStyle);
		GUI.Label(new Rect(20f, 270f, 185f, 15f), "被害", itsLabelStyle);
		// The damage text turns red once life is 3 or lower.
		GUI.Label(new Rect(5f, 285f, 175f, 30f), itsPlayerLifeString, (3 < itsPlayerLife) ? itsConsoleStyle : itsConsoleRedStyle);
		GUI.Label(new Rect(20f, 320f, 185f, 15f), "持ち上げ可能", itsLabelStyle);
		GUI.Label(new Rect(5f, 335f, 175f, 30f), itsPlayerPowerString, itsConsoleStyle);
		GUI.Label(new Rect(20f, 370f, 185f, 15f), "歩いた距離", itsLabelStyle);
		GUI.Label(new Rect(5f, 385f, 175f, 30f), itsPlayerStepString, itsConsoleStyle);
		if (0 < itsLuckyType)
		{
			GUI.Label(new Rect(20f, 450f, 185f, 15f), "プレイヤーレベル＋１", itsLuckyLabelStyle);
			GUI.Label(new Rect(5f, 465f, 175f, 30f), itsLuckyStepString, itsLuckyStyle);
		}
		GUI.EndGroup();
		// The two help buttons react only in phase 2. In phases 3 and 4 they are drawn, but their
		// clicks are ignored.
		if (itsPhase != 2)
		{
			if (itsPhase == 3 || itsPhase == 4)
			{
				GUI.Button(new Rect(615f, 520f, 80f, 25f), "操作説明", itsButtonStyle);
				GUI.Button(new Rect(705f, 520f, 80f, 25f), "項目説明", itsButtonStyle);
			}
			else if (itsPhase == 5)
			{
				GUI.DrawTexture(new Rect(0f, 0f, 600f, 600f), itsHelpBkPicture);
				GUI.BeginGroup(new Rect(5f, 5f, 590f, 590f));
				// itsAction 1 (from the first button) picks itsHelpG1Picture, and any other value
				// picks itsHelpG2Picture.
				GUI.DrawTexture(new Rect(0f, 0f, 600f, 600f), (itsAction != 1) ? itsHelpG2Picture : itsHelpG1Picture);
				GUI.EndGroup();
				if (GUI.Button(new Rect(500f, 555f, 80f, 25f), "戻る", itsButtonStyle))
				{
					itsPhase = 2;
					itsAction = 0;
				}
			}
		}
		else
		{
			if (GUI.Button(new Rect(615f, 520f, 80f, 25f), "操作説明", itsButtonStyle))
			{
				itsPhase = 5;
				itsAction = 1;
			}
			if (GUI.Button(new Rect(705f, 520f, 80f, 25f), "項目説明", itsButtonStyle))
			{
				itsPhase = 5;
				itsAction = 2;
			}
		}
		// Exit confirmation overlay for the phase 4, action 9 state set in Update.
		if (itsPhase == 4 && itsAction == 9)
		{
			GUI.DrawTexture(new Rect(140f, 200f, 320f, 200f), itsExitAlartPicture);
		}
	}

	/// <summary>
	/// Reads the floor from MapLevelManager, then the player, lucky and rank tables. The player
	/// table needs at least 9 entries in SavePlayer's order, and a short or missing table falls
	/// back to the Awake defaults.
	/// </summary>
	private void LoadField(bool theResumeFlag)
	{
		int[] array = null;
		itsMapLevelManager.LevelLoad(itsGameTable, theResumeFlag);
		itsMapLevel = itsMapLevelManager.RefCurrentLevel();
		itsMapLevelString = (itsMapLevel + " 階");
		itsTopLevel = itsMapLevelManager.RefHighLevel();
		itsTopLevelString = (itsTopLevel + " 階");
		itsRecordLevel = itsMapLevelManager.RefRecordedLevel();
		itsPlayerNameString = UserPrefsManager.GetStringEntry("EntryName", "?");
		array = UserPrefsManager.GetIntTable("01B01");
		if (array != null)
		{
			if (9 <= array.Length)
			{
				itsPlayerPosX = array[0];
				itsPlayerPosZ = array[1];
				itsPlayerDir = array[2];
				itsPlayerStat = array[3];
				itsPlayerLevel = array[4];
				itsPlayerPoint = array[5];
				itsPlayerLife = array[6];
				itsPlayerPower = array[7];
				itsPlayerStep = array[8];
			}
			else
			{
				itsPlayerPosX = 5;
				itsPlayerPosZ = 5;
				itsPlayerDir = 0;
				itsPlayerStat = 1;
				itsPlayerLevel = 1;
				itsPlayerPoint = 0;
				itsPlayerLife = 10;
				itsPlayerPower = 0;
				itsPlayerStep = 0;
			}
		}
		else
		{
			itsPlayerPosX = 5;
			itsPlayerPosZ = 5;
			itsPlayerDir = 0;
			itsPlayerStat = 1;
			itsPlayerLevel = 1;
			itsPlayerPoint = 0;
			itsPlayerLife = 10;
			itsPlayerPower = 0;
			itsPlayerStep = 0;
		}
		itsPlayerLevelString = (itsPlayerLevel + " 階");
		itsPlayerPointString = ((100 - itsPlayerPoint) + " / 100");
		itsPlayerLifeString = ((10 - itsPlayerLife) + " / 10");
		itsPlayerPowerString = (((float)itsPlayerPower * 0.2f).ToString("F1") + " 回");
		itsPlayerStepString = (itsPlayerStep + " 歩");
		// Marks the player on the cell at the loaded position, so PosToCell must get a position
		// inside the table.
		itsPlayerCell = PosToCell(itsPlayerPosX, itsPlayerPosZ);
		itsPlayerCell.SetPlayerStatus(itsPlayerStat, itsPlayerDir);
		array = UserPrefsManager.GetIntTable("01B03");
		if (array != null)
		{
			if (2 <= array.Length)
			{
				itsLuckyType = array[0];
				itsLuckyStep = array[1];
				// Only lucky type 1 gives the +1 level bonus used by HitPlayer and HitEnemy.
				switch (itsLuckyType)
				{
				case 1:
					itsLuckyLevel = 1;
					break;
				default:
					itsLuckyLevel = 0;
					break;
				}
				itsLuckyStepString = (itsLuckyStep + " 歩");
			}
			else
			{
				itsLuckyType = 0;
				itsLuckyStep = 0;
				itsLuckyLevel = 0;
				itsLuckyStepString = string.Empty;
			}
		}
		else
		{
			itsLuckyType = 0;
			itsLuckyStep = 0;
			itsLuckyLevel = 0;
			itsLuckyStepString = string.Empty;
		}
		array = UserPrefsManager.GetIntTable("01B04");
		if (array != null)
		{
			if (2 <= array.Length)
			{
				itsPlayerRankString = RankStringProvider.GetRankString(array[0]);
				itsPlayerRankDetString = "" + RankStringProvider.GetRankString(array[0]) + " (" + array[0] + "," + array[1] + ")";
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
		// Lifts the fog from the cell the player faces.
		WatchNext();
	}

	/// <summary>
	/// Writes the 9 fields LoadField reads, plus a tenth slot set to 0, and then the lucky type and
	/// remaining steps.
	/// </summary>
	private void SavePlayer()
	{
		int[] array = null;
		array = new int[10];
		array[0] = itsPlayerPosX;
		array[1] = itsPlayerPosZ;
		array[2] = itsPlayerDir;
		array[3] = itsPlayerStat;
		array[4] = itsPlayerLevel;
		array[5] = itsPlayerPoint;
		array[6] = itsPlayerLife;
		array[7] = itsPlayerPower;
		array[8] = itsPlayerStep;
		array[9] = 0;
		UserPrefsManager.SetIntTable("01B01", array);
		array = new int[2];
		array[0] = itsLuckyType;
		array[1] = itsLuckyStep;
		UserPrefsManager.SetIntTable("01B03", array);
	}

	private void TurnDirection()
	{
		AimDirection(itsMoveDir);
	}

	/// <summary>
	/// Used both for player turns and by BattleAction to face an enemy that fired. It re-marks the
	/// player's cell and reveals the new cell ahead.
	/// </summary>
	private void AimDirection(int theDirection)
	{
		itsPlayerDir = theDirection;
		itsPlayerCell.SetPlayerStatus(itsPlayerStat, itsPlayerDir);
		WatchNext();
	}

	/// <summary>
	/// Only class 1 cells can be entered. The new cell is marked before the old one is cleared with
	/// status 0, and the player's position is then taken from the new cell.
	/// </summary>
	private bool MoveNext()
	{
		GameCellController gameCellController = null;
		bool result = default(bool);
		result = false;
		gameCellController = PosToNext(itsPlayerPosX, itsPlayerPosZ, itsPlayerDir);
		if (gameCellController.itsClass == 1)
		{
			gameCellController.SetPlayerStatus(itsPlayerStat, itsPlayerDir);
			itsPlayerCell.SetPlayerStatus(0, 0);
			itsPlayerCell = gameCellController;
			itsPlayerPosX = itsPlayerCell.itsPosX;
			itsPlayerPosZ = itsPlayerCell.itsPosZ;
			WatchNext();
			result = true;
		}
		return result;
	}

	private void WatchNext()
	{
		PosToNext(itsPlayerPosX, itsPlayerPosZ, itsPlayerDir).ClearFog();
	}

	/// <summary>
	/// Needs at least 5 power and a class 2, type 0 cell ahead (a block, as TestTarget treats type
	/// above 0 as an enemy). The block becomes floor and the player starts carrying.
	/// </summary>
	private bool LiftUp()
	{
		GameCellController gameCellController = null;
		bool result = default(bool);
		result = false;
		if (4 < itsPlayerPower)
		{
			gameCellController = PosToNext(itsPlayerPosX, itsPlayerPosZ, itsPlayerDir);
			if (gameCellController.itsClass == 2 && gameCellController.itsType == 0)
			{
				itsPlayerPower -= 5;
				itsPlayerPowerString = (((float)itsPlayerPower * 0.2f).ToString("F1") + " 回");
				gameCellController.SetCellType(1, 0, 0, false);
				itsPlayerStat = 2;
				itsPlayerCell.SetPlayerStatus(itsPlayerStat, itsPlayerDir);
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Places the carried block only on an empty class 1, type 0 cell ahead. Otherwise it leaves
	/// everything unchanged.
	/// </summary>
	private void LiftDown()
	{
		GameCellController gameCellController = null;
		gameCellController = PosToNext(itsPlayerPosX, itsPlayerPosZ, itsPlayerDir);
		if (gameCellController.itsClass == 1 && gameCellController.itsType == 0)
		{
			gameCellController.SetCellType(2, 0, 0, false);
			itsPlayerStat = 1;
			itsPlayerCell.SetPlayerStatus(itsPlayerStat, itsPlayerDir);
		}
	}

	/// <summary>
	/// A nonzero type only sets up the battle and returns 0. Type 0 advances one step and returns 0
	/// while running, 8 when the player survives and 9 when the player is destroyed. Types: 1 after
	/// a turn (forward), 2 after a move (sideways), 3 after a lift (forward, enemies may fire
	/// first), anything else all four directions.
	/// </summary>
	private int BattleAction(int theActionType)
	{
		int theResult = 0;
		if (0 < theActionType)
		{
			itsBattleRange = 0;
			itsBattleIndex = 3;
			switch (theActionType)
			{
			case 1:
				itsBattleDir = itsPlayerDir;
				itsBattleStat[itsBattleDir] = 0;
				itsBattleDirCount = 1;
				itsBattlePhase = 11;
				break;
			case 2:
			{
				itsBattleDir = UnityEngine.Random.Range(0, 4);
				if (0 < itsPlayerDir % 2)
				{
					itsBattleStat[0] = 0;
					itsBattleStat[1] = 9;
					itsBattleStat[2] = 0;
					itsBattleStat[3] = 9;
				}
				else
				{
					itsBattleStat[0] = 9;
					itsBattleStat[1] = 0;
					itsBattleStat[2] = 9;
					itsBattleStat[3] = 0;
				}
				itsBattleDirCount = 2;
				itsBattlePhase = 1;
				break;
			}
			case 3:
				itsBattleDir = itsPlayerDir;
				itsBattleStat[itsBattleDir] = 0;
				itsBattleDirCount = 1;
				itsBattlePhase = 21;
				break;
			default:
				itsBattleDir = UnityEngine.Random.Range(0, 4);
				itsBattleStat[0] = 0;
				itsBattleStat[1] = 0;
				itsBattleStat[2] = 0;
				itsBattleStat[3] = 0;
				itsBattleDirCount = 4;
				itsBattlePhase = 1;
				break;
			}
		}
		else
		{
			if (itsBattlePhase != 1)
			{
				if (itsBattlePhase == 2)
				{
					BeamEnemy();
					itsBattlePhase = 3;
				}
				else if (itsBattlePhase == 3)
				{
					if (!itsBeamInstance)
					{
						if (HitPlayer())
						{
							DestroyPlayer();
							itsBattlePhase = 4;
						}
						else
						{
							AimDirection(itsBattleDir);
							itsBattlePhase = 5;
						}
					}
				}
				else if (itsBattlePhase == 4)
				{
					if (!itsExplosionInstance)
					{
						theResult = 9;
						itsBattlePhase = 99;
					}
				}
				else if (itsBattlePhase == 5)
				{
					BeamPlayer();
					itsBattlePhase = 6;
				}
				else if (itsBattlePhase == 6)
				{
					if (!itsBeamInstance)
					{
						if (HitEnemy())
						{
							DestroyEnemy();
							itsBattlePhase = 7;
						}
						else
						{
							// A surviving enemy closes this direction (stat 6) so the scan stops
							// looking past it.
							itsBattleStat[itsBattleDir] = 6;
							itsBattleDirCount--;
							itsBattlePhase = 1;
						}
					}
				}
				else if (itsBattlePhase == 7)
				{
					if (!itsExplosionInstance)
					{
						// After a kill the stat is left open, so the scan continues past the
						// destroyed enemy in that direction.
						itsBattlePhase = 1;
					}
				}
				else if (itsBattlePhase != 11)
				{
					// Phases 15 to 17 run after a turn: the player fires at the first enemy ahead.
					// Phases 21 to 27 run after a lift: an enemy whose direction differs fires
					// first.
					switch (itsBattlePhase)
					{
					case 15:
						BeamPlayer();
						itsBattlePhase = 16;
						break;
					case 16:
						if (!itsBeamInstance)
						{
							if (HitEnemy())
							{
								DestroyEnemy();
								itsBattlePhase = 17;
							}
							else
							{
								theResult = 8;
								itsBattlePhase = 99;
							}
						}
						break;
					case 17:
						if (!itsExplosionInstance)
						{
							itsBattlePhase = 21;
						}
						break;
					case 21:
						do
						{
							itsBattleRange++;
							switch (TestTarget())
							{
							case 2:
								itsBattlePhase = 22;
								break;
							case 1:
								itsBattlePhase = 25;
								break;
							case 8:
							case 9:
								theResult = 8;
								itsBattlePhase = 99;
								break;
							}
						}
						while (itsBattlePhase == 21);
						break;
					case 22:
						BeamEnemy();
						itsBattlePhase = 23;
						break;
					case 23:
						if (!itsBeamInstance)
						{
							if (HitPlayer())
							{
								DestroyPlayer();
								itsBattlePhase = 24;
							}
							else
							{
								itsBattlePhase = 25;
							}
						}
						break;
					case 24:
						if (!itsExplosionInstance)
						{
							theResult = 9;
							itsBattlePhase = 99;
						}
						break;
					case 25:
						BeamPlayer();
						itsBattlePhase = 26;
						break;
					case 26:
						if (!itsBeamInstance)
						{
							if (HitEnemy())
							{
								DestroyEnemy();
								itsBattlePhase = 27;
							}
							else
							{
								theResult = 8;
								itsBattlePhase = 99;
							}
						}
						break;
					case 27:
						if (!itsExplosionInstance)
						{
							itsBattlePhase = 21;
						}
						break;
					default:
						// Any phase not handled here ends the battle with 9, the result the caller
						// handles as the player's destruction.
						print("Incorrect BattlePhase " + itsBattlePhase);
						theResult = 9;
						break;
					}
				}
				else
				{
					do
					{
						itsBattleRange++;
						switch (TestTarget())
						{
						case 1:
						case 2:
							itsBattlePhase = 15;
							break;
						case 8:
						case 9:
							theResult = 8;
							itsBattlePhase = 99;
							break;
						}
					}
					while (itsBattlePhase == 11);
				}
			}
			else
			{
				// Directions are visited in rotation, and each full round of four extends the
				// range by 1. For example, with a start direction of 2, the order is 3, 0, 1, 2 at
				// range 1, then 3 at range 2. Closed directions still use their slot, so the range
				// stays in step.
				while (itsBattlePhase == 1)
				{
					if (0 < itsBattleDirCount)
					{
						itsBattleDir = (itsBattleDir + 1) % 4;
						itsBattleIndex++;
						if (3 < itsBattleIndex)
						{
							itsBattleIndex = 0;
							itsBattleRange++;
						}
						if (itsBattleStat[itsBattleDir] < 6)
						{
							switch (TestTarget())
							{
							case 2:
								itsBattlePhase = 2;
								break;
							case 1:
								itsBattleStat[itsBattleDir] = 7;
								itsBattleDirCount--;
								break;
							case 8:
								itsBattleStat[itsBattleDir] = 8;
								itsBattleDirCount--;
								break;
							case 9:
								itsBattleStat[itsBattleDir] = 9;
								itsBattleDirCount--;
								break;
							}
						}
					}
					else
					{
						// When every direction is closed, a forward enemy that did not fire (stat
						// 7) becomes the player's target through phase 11, starting again from
						// range 0.
						itsBattleDir = itsPlayerDir;
						if (itsBattleStat[itsBattleDir] == 7)
						{
							itsBattleRange = 0;
							itsBattlePhase = 11;
						}
						else
						{
							theResult = 8;
							itsBattlePhase = 99;
						}
					}
				}
			}
		}
		return theResult;
	}

	/// <summary>
	/// Returns 0 for a passable cell (keep scanning), 1 for an enemy whose itsDirection equals the
	/// scan direction, 2 for any other enemy, 8 for a type 0 block, and 9 for class 0 or a position
	/// outside the bounds checked here.
	/// </summary>
	private int TestTarget()
	{
		int thePos = 0;
		int result = default(int);
		itsBattleTarget = null;
		result = 0;
		switch (itsBattleDir)
		{
		case 0:
			thePos = itsPlayerPosZ + itsBattleRange;
			if (thePos < 25)
			{
				itsBattleTarget = PosToCell(itsPlayerPosX, thePos);
			}
			break;
		case 1:
			thePos = itsPlayerPosX + itsBattleRange;
			if (thePos < 25)
			{
				itsBattleTarget = PosToCell(thePos, itsPlayerPosZ);
			}
			break;
		case 2:
			thePos = itsPlayerPosZ - itsBattleRange;
			if (0 < thePos)
			{
				itsBattleTarget = PosToCell(itsPlayerPosX, thePos);
			}
			break;
		case 3:
			thePos = itsPlayerPosX - itsBattleRange;
			if (0 < thePos)
			{
				itsBattleTarget = PosToCell(thePos, itsPlayerPosZ);
			}
			break;
		}
		if (itsBattleTarget)
		{
			switch (itsBattleTarget.itsClass)
			{
			case 2:
				if (0 < itsBattleTarget.itsType)
				{
					if (itsBattleTarget.itsDirection == itsBattleDir)
					{
						result = 1;
					}
					else
					{
						result = 2;
					}
				}
				else
				{
					result = 8;
				}
				break;
			case 0:
				result = 9;
				break;
			}
		}
		else
		{
			result = 9;
		}
		return result;
	}

	/// <summary>
	/// FogClear runs first so the cells the beam crosses are revealed before it is spawned.
	/// </summary>
	private void BeamPlayer()
	{
		FogClear();
		itsBeamInstance = Instantiate(itsBeamP);
		itsBeamInstance.GetComponent<BeamAction>().SetTarget(itsPlayerCell, itsBattleTarget);
	}

	private void BeamEnemy()
	{
		FogClear();
		itsBeamInstance = Instantiate(itsBeamE);
		itsBeamInstance.GetComponent<BeamAction>().SetTarget(itsBattleTarget, itsPlayerCell);
	}

	/// <summary>
	/// Clears fog only on cells strictly between the player and the target on their shared row or
	/// column. Player (5,5) and target (5,9) clear z 6, 7 and 8. If the two share neither, nothing
	/// changes.
	/// </summary>
	private void FogClear()
	{
		int thePlayerPosX = 0;
		int thePlayerPosZ = 0;
		int theTargetPosX = 0;
		int theTargetPosZ = 0;
		int thePos = 0;
		GameCellController theCell = null;
		thePlayerPosX = itsPlayerCell.itsPosX;
		thePlayerPosZ = itsPlayerCell.itsPosZ;
		theTargetPosX = itsBattleTarget.itsPosX;
		theTargetPosZ = itsBattleTarget.itsPosZ;
		if (thePlayerPosX == theTargetPosX)
		{
			if (thePlayerPosZ < theTargetPosZ)
			{
				for (thePos = thePlayerPosZ + 1; thePos < theTargetPosZ; thePos++)
				{
					theCell = PosToCell(thePlayerPosX, thePos);
					if (theCell.itsFogMode)
					{
						theCell.SetFogMode(false);
					}
				}
			}
			else
			{
				for (thePos = theTargetPosZ + 1; thePos < thePlayerPosZ; thePos++)
				{
					theCell = PosToCell(thePlayerPosX, thePos);
					if (theCell.itsFogMode)
					{
						theCell.SetFogMode(false);
					}
				}
			}
		}
		else if (thePlayerPosZ == theTargetPosZ)
		{
			if (thePlayerPosX < theTargetPosX)
			{
				for (thePos = thePlayerPosX + 1; thePos < theTargetPosX; thePos++)
				{
					theCell = PosToCell(thePos, thePlayerPosZ);
					if (theCell.itsFogMode)
					{
						theCell.SetFogMode(false);
					}
				}
			}
			else
			{
				for (thePos = theTargetPosX + 1; thePos < thePlayerPosX; thePos++)
				{
					theCell = PosToCell(thePos, thePlayerPosZ);
					if (theCell.itsFogMode)
					{
						theCell.SetFogMode(false);
					}
				}
			}
		}
	}

	private bool HitPlayer()
	{
		bool result = default(bool);
		// Damage is at least 1. Floor 3, enemy type 2, player level 2 and lucky 1 give 2, so life
		// 10 becomes 8 and the console shows "2 / 10".
		itsPlayerLife -= Mathf.Max(itsMapLevel + itsBattleTarget.itsType - (itsPlayerLevel + itsLuckyLevel), 1);
		if (itsPlayerLife < 1)
		{
			itsPlayerLife = 0;
			result = true;
		}
		else
		{
			result = false;
		}
		itsPlayerLifeString = ((10 - itsPlayerLife) + " / 10");
		return result;
	}

	/// <summary>
	/// The kill succeeds only if the gap minus the lucky level is below 4. Floor 5, type 2 and
	/// level 3 give a gap of 4, which fails without lucky and kills with it. Points grow only for a
	/// positive gap, and points above 100 are lost when the level rises.
	/// </summary>
	private bool HitEnemy()
	{
		int theGap = 0;
		theGap = itsMapLevel + itsBattleTarget.itsType - itsPlayerLevel;
		if (theGap - itsLuckyLevel < 4)
		{
			if (0 < theGap)
			{
				itsPlayerPoint += theGap;
				if (99 < itsPlayerPoint)
				{
					itsPlayerLevel++;
					itsPlayerPoint = 0;
					itsPlayerLevelString = (itsPlayerLevel + " 階");
					StartCoroutine(LevelUpChime());
				}
				itsPlayerPointString = ((100 - itsPlayerPoint) + " / 100");
			}
			if (itsPlayerPower < 150)
			{
				itsPlayerPower++;
				itsPlayerPowerString = (((float)itsPlayerPower * 0.2f).ToString("F1") + " 回");
			}
			return true;
		}
		return false;
	}

	private IEnumerator LevelUpChime()
	{
		yield return new WaitForSeconds(0.5f);
		itsAudio.PlayOneShot(itsLevelupSoundClip, itsLevelupSoundVolume);
	}

	/// <summary>
	/// The player explosion is stored in itsExplosionInstance, which battle phases 4 and 24 wait
	/// on. The death count in 01B04 goes up by one, and a short or missing table is replaced by
	/// [0,1].
	/// </summary>
	private void DestroyPlayer()
	{
		int[] array = null;
		itsPlayerCell.SetPlayerStatus(0, 0);
		itsExplosionInstance = Instantiate(itsExplosionP, (itsPlayerCell.transform.position + Vector3.up), Quaternion.identity);
		Instantiate(itsExplosionI, (itsPlayerCell.transform.position + Vector3.up), Quaternion.identity);
		array = UserPrefsManager.GetIntTable("01B04");
		if (array != null)
		{
			if (2 <= array.Length)
			{
				array[1] = array[1] + 1;
				itsPlayerRankString = RankStringProvider.GetRankString(array[0]);
				itsPlayerRankDetString = "" + RankStringProvider.GetRankString(array[0]) + " (" + array[0] + "," + array[1] + ")";
			}
			else
			{
				array = new int[2];
				array[0] = 0;
				array[1] = 1;
				itsPlayerRankString = string.Empty;
				itsPlayerRankDetString = " (0,1)";
			}
		}
		else
		{
			array = new int[2];
			array[0] = 0;
			array[1] = 1;
			itsPlayerRankString = string.Empty;
			itsPlayerRankDetString = " (0,1)";
		}
		UserPrefsManager.SetIntTable("01B04", array);
	}

	private void DestroyEnemy()
	{
		// The enemy's cell becomes plain floor before its explosion is spawned at the same spot.
		itsBattleTarget.SetCellType(1, 0, 0, false);
		itsExplosionInstance = Instantiate(itsExplosionE, (itsBattleTarget.transform.position + Vector3.up), Quaternion.identity);
		Instantiate(itsExplosionI, (itsBattleTarget.transform.position + Vector3.up), Quaternion.identity);
	}

	private void LuckyEvent()
	{
		// The lucky cell is used up, turned to plain floor.
		itsPlayerCell.SetCellType(1, 0, 0, false);
		Instantiate(itsLuckyEffect, (itsPlayerCell.transform.position + Vector3.up), Quaternion.identity);
		itsLuckyType = 1;
		itsLuckyStep = 100;
		itsLuckyLevel = 1;
		itsLuckyStepString = (itsLuckyStep + " 歩");
	}

	/// <summary>
	/// Any direction outside 0..3 returns null.
	/// </summary>
	private GameCellController PosToNext(int thePosX, int thePosZ, int theDirection)
	{
		GameCellController result = null;
		switch (theDirection)
		{
		case 0:
			result = PosToCell(thePosX, thePosZ + 1);
			break;
		case 1:
			result = PosToCell(thePosX + 1, thePosZ);
			break;
		case 2:
			result = PosToCell(thePosX, thePosZ - 1);
			break;
		case 3:
			result = PosToCell(thePosX - 1, thePosZ);
			break;
		default:
			result = null;
			break;
		}
		return result;
	}

	private GameCellController PosToCell(int thePosX, int thePosZ)
	{
		return itsGameTable[PosToIndex(thePosX, thePosZ)];
	}

	private int PosToIndex(int thePosX, int thePosZ)
	{
		// Matches BuildCellMap's fill order, with x outer and z inner, so (5,5) maps to 135.
		// Positions outside 0..25 give an index outside the table.
		return thePosX * 26 + thePosZ;
	}

	/// <summary>
	/// Fills all 676 (26*26) slots. The outer ring is class 0, with a type for each side and
	/// corner, and the 24-by-24 interior is fogged class 1, type 0 floor.
	/// </summary>
	public void BuildCellMap()
	{
		int thePosX = 0;
		int thePosZ = 0;
		int theIndexT = 0;
		itsGameTable = new GameCellController[676];
		theIndexT = 0;
		BuildGameCell(0, 0, theIndexT, 0, 5, 0, false);
		theIndexT++;
		for (thePosZ = 1; thePosZ < 25; thePosZ++)
		{
			BuildGameCell(0, thePosZ, theIndexT, 0, 3, 0, false);
			theIndexT++;
		}
		BuildGameCell(0, 25, theIndexT, 0, 0, 0, false);
		theIndexT++;
		for (thePosX = 1; thePosX < 25; thePosX++)
		{
			BuildGameCell(thePosX, 0, theIndexT, 0, 6, 0, false);
			theIndexT++;
			for (thePosZ = 1; thePosZ < 25; thePosZ++)
			{
				BuildGameCell(thePosX, thePosZ, theIndexT, 1, 0, 0, true);
				theIndexT++;
			}
			BuildGameCell(thePosX, 25, theIndexT, 0, 1, 0, false);
			theIndexT++;
		}
		BuildGameCell(25, 0, theIndexT, 0, 7, 0, false);
		theIndexT++;
		for (thePosZ = 1; thePosZ < 25; thePosZ++)
		{
			BuildGameCell(25, thePosZ, theIndexT, 0, 4, 0, false);
			theIndexT++;
		}
		BuildGameCell(25, 25, theIndexT, 0, 2, 0, false);
		theIndexT++;
	}

	/// <summary>
	/// Creates the cell at world offset -12.5, names it by its two-digit coordinates and parents it
	/// under this object. The table entry must be set before the position and type are applied.
	/// </summary>
	private void BuildGameCell(int theIndexX, int theIndexZ, int theIndexT, int theClass, int theType, int theDirection, bool theFogMode)
	{
		GameObject theCellObject = null;
		theCellObject = Instantiate(itsGameCell, new Vector3((float)theIndexX - 12.5f, 0f, (float)theIndexZ - 12.5f), Quaternion.identity);
		theCellObject.name = "GameCell" + theIndexX.ToString("D2") + theIndexZ.ToString("D2");
		theCellObject.transform.parent = transform;
		itsGameTable[theIndexT] = theCellObject.GetComponent<GameCellController>();
		itsGameTable[theIndexT].itsPosX = theIndexX;
		itsGameTable[theIndexT].itsPosZ = theIndexZ;
		itsGameTable[theIndexT].SetCellType(theClass, theType, theDirection, theFogMode);
	}

	/// <summary>
	/// Destroys every cell object at once and then drops the table, so PosToCell cannot be used
	/// until BuildCellMap runs again.
	/// </summary>
	public void DestroyCellMap()
	{
		GameCellController theCell = null;
		IEnumerator enumerator = itsGameTable.GetEnumerator();
		while (enumerator.MoveNext())
		{
			object theItem = enumerator.Current;
			if (!(theItem is GameCellController))
			{
				theItem = RuntimeServices.Coerce(theItem, typeof(GameCellController));
			}
			theCell = (GameCellController)theItem;
			DestroyImmediate(theCell.gameObject);
		}
		itsGameTable = null;
	}

	/// <summary>
	/// Takes effect on the next OnGUI call.
	/// </summary>
	public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}

	public void Main()
	{
	}
}
