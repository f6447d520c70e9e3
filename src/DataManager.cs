/*
 * Keeps each level's goals, score, grades and unlock state in a Goal array that mirrors
 * PlayerPrefs. Awake sets the static Instance, sizes the arrays from GameDataInit's level list,
 * parses the grade thresholds, makes sure levels 0 and 1 are unlocked, and then calls FreshGoal.
 * FreshGoal reloads the saved results, counts S grades and unlocks any level whose requirement is
 * met. SaveScore grades a finished run, records a new best grade and refreshes everything. The
 * lose counters are kept in memory only.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class DataManager : MonoBehaviour {
	/// <summary>
	/// Holds one entry per level, at the same index as the matching gameData entry.
	/// </summary>
	Goal[] goal;
	public int LevelCount;
	List<GameData> gameData;
	public int S_Num;
	public  string FailIntroduce;
	
	public string CurrentGrade;
	public string Operator;
	
	/// <summary>
	/// Not saved, so every count starts at zero whenever this component awakes.
	/// </summary>
	int[] loseTimes;
	public int limitLoseTimes;
	
	public  int  TitleSceneShowTimes;

	public static DataManager Instance;

	void Awake()
	{
		Instance = this;

		gameData = GameDataInit.Instance.gameData;
		LevelCount = gameData.Count;
		goal = new Goal[LevelCount];
		loseTimes = new int[LevelCount];

		// Levels 0 and 1 are always unlocked, whatever their UnlockRequest is.
		if(!PlayerPrefsX.GetBool("Level"+0+"Unlock"))
		{
			PlayerPrefsX.SetBool("Level"+0+"Unlock", true);
		}
		if(!PlayerPrefsX.GetBool("Level"+1+"Unlock"))
		{
			PlayerPrefsX.SetBool("Level"+1+"Unlock", true);
		}

		for(int i = 0; i< goal.Length; i++)
		{
			// The thresholds are written with '.' decimals, so they are read in the invariant culture
			// whatever the device's locale.
			goal[i].Level_S = float.Parse(gameData[i].Level_S, CultureInfo.InvariantCulture);
			goal[i].Level_A = float.Parse(gameData[i].Level_A, CultureInfo.InvariantCulture);
			goal[i].Level_B = float.Parse(gameData[i].Level_B, CultureInfo.InvariantCulture);
			goal[i].Level_C = float.Parse(gameData[i].Level_C, CultureInfo.InvariantCulture);
			goal[i].Level_D = float.Parse(gameData[i].Level_D, CultureInfo.InvariantCulture);
			goal[i].Level_E = float.Parse(gameData[i].Level_E, CultureInfo.InvariantCulture);
			goal[i].Level_F = float.Parse(gameData[i].Level_F, CultureInfo.InvariantCulture);

			goal[i].UnlockRequest = gameData[i].UnlockRequest;

			// Gives each level that has never been played a score key with the value 0.
			if(!PlayerPrefs.HasKey("Level" + i +"Score"))
			{
				PlayerPrefs.SetFloat("Level" + i +"Score", 0);
			}
		}
		FreshGoal();
	}

	void Start () 
	{
	}


	public void FreshGoal()
	{
		// Counted again from scratch, so a level counts once when either its old or its new stored
		// grade is "S".
		S_Num = 0;

		for(int i = 0; i< goal.Length; i++)
		{	
			if(PlayerPrefs.GetString("Level"+i+"OldGrade") == "S" || PlayerPrefs.GetString("Level"+i+"NewGrade")=="S")
			{
				S_Num ++;
			}
			goal[i].Score = PlayerPrefs.GetFloat("Level"+i+"Score");
			goal[i].OldGrade = PlayerPrefs.GetString("Level"+i+"OldGrade");
			goal[i].NewGrade = PlayerPrefs.GetString("Level"+i+"NewGrade");
			goal[i].NewRecord = PlayerPrefsX.GetBool("Level"+i+"NewRecord");
			goal[i].NewUnlock = PlayerPrefsX.GetBool("Level"+i+"NewUnlock");
		}
		JugeUnLock();
	
	}
	
	/// <summary>
	/// Unlocks level i once the S count reaches its UnlockRequest; for example, a requirement of 3
	/// with S_Num 3 unlocks it. The Unlock check means the NewUnlock flag is set only once per
	/// level.
	/// </summary>
	void JugeUnLock()
	{
		for(int i=0; i<goal.Length; i++)
		{
			if(!PlayerPrefsX.GetBool("Level"+i+"Unlock") && DataManager.Instance.S_Num >= GameDataInit.Instance.gameData[i].UnlockRequest)
			{
				PlayerPrefsX.SetBool("Level"+i+"Unlock", true);
				PlayerPrefsX.SetBool("Level"+i+"NewUnlock", true);
			}
			goal[i].Unlock = PlayerPrefsX.GetBool("Level"+i+"Unlock");
		}
		
	}

	/// <summary>
	/// Takes the level from the stored CurrentLevel and overwrites that level's saved score, even
	/// when the new score is worse.
	/// </summary>
	public void SaveScore(float Score)
	{
		int currentLevel = GetCurrentLevel();
		Debug.Log("currentLevel:"+currentLevel);

		PlayerPrefs.SetFloat("Level"+currentLevel+"Score", Score);
		// The order of the thresholds sets the direction. When S is above A, higher scores are
		// better; otherwise lower scores are better. For example, with S=10 and A=20, a score of
		// 15 fails "<= 10" but passes "<= 20", so it gets "A".
		if(goal[currentLevel].Level_S > goal[currentLevel].Level_A)
		{
			Operator = ">=";
			if(Score >= goal[currentLevel].Level_S){
				CurrentGrade = "S";
			}else if(Score >= goal[currentLevel].Level_A)
			{
				CurrentGrade = "A";
			}else if(Score >= goal[currentLevel].Level_B)
			{
				CurrentGrade = "B";
			}else if(Score >= goal[currentLevel].Level_C)
			{
				CurrentGrade = "C";
			}else if(Score >= goal[currentLevel].Level_D)
			{
				CurrentGrade = "D";
			}else if(Score >= goal[currentLevel].Level_E)
			{
				CurrentGrade = "E";
			}else if(Score < goal[currentLevel].Level_E)
			{
				CurrentGrade = "F";
			}
		}
		
		else
		{
			Operator = "<=";
			if(Score <= goal[currentLevel].Level_S){
				CurrentGrade = "S";
			}else if(Score <= goal[currentLevel].Level_A)
			{
				CurrentGrade = "A";
			}else if(Score <= goal[currentLevel].Level_B)
			{
				CurrentGrade = "B";
			}else if(Score <= goal[currentLevel].Level_C)
			{
				CurrentGrade = "C";
			}else if(Score <= goal[currentLevel].Level_D)
			{
				CurrentGrade = "D";
			}else if(Score <= goal[currentLevel].Level_E)
			{
				CurrentGrade = "E";
			}else if(Score > goal[currentLevel].Level_E)
			{
				CurrentGrade = "F";
			}
		}

		if(CurrentGrade == "S")
		{
			PlayerPrefs.GetString("Level"+currentLevel+"NewGrade", "S");
		}

		
		// Grade F is reported as a failed level and every other grade as a finished level.
		if(CurrentGrade=="F")
		{
			UmengController.Instance.FailLevel(currentLevel);
		}
		else
		{
			UmengController.Instance.FinishLevel(currentLevel);
		}
		// The grade is judged before FreshGoal runs, so the refreshed goals already include any
		// new best grade.
		JugeGrade(CurrentGrade, currentLevel);
		Debug.Log("CurrentGrade:"+CurrentGrade);
		FreshGoal();
	}

	/// <summary>
	/// Stores the grade only when it ranks strictly above both stored grades. For example, an old
	/// grade "B" (5) and an empty new grade (0) against "A" (6) gives a new record; an equal grade
	/// does not.
	/// </summary>
	void JugeGrade(string grade, int level)
	{
		string OldGrade = PlayerPrefs.GetString("Level"+level+"OldGrade");
		string NewGrade = PlayerPrefs.GetString("Level"+level+"NewGrade");

		if(JugeGradeToInt(grade) > JugeGradeToInt(OldGrade) && JugeGradeToInt(grade) > JugeGradeToInt(NewGrade))
		{
			PlayerPrefsX.SetBool("Level"+level+"NewRecord", true);
			PlayerPrefs.SetString("Level"+level+"NewGrade", grade);
		}
		
	}

	/// <summary>
	/// Ranks the grades from F=1 up to S=7. An empty string, meaning no stored grade, and any other
	/// string both rank 0.
	/// </summary>
	private int  JugeGradeToInt(string grade)
	{
		int gradeInt = 0 ;
		switch (grade)
		{
		    case "":
			{
				gradeInt = 0;
			}
			break;	
			

			case "F":
			{
				gradeInt = 1;
			}
			break;
			case "E":
			{
				gradeInt = 2;
			}
			break;
			
			case "D":
			{
				gradeInt = 3;
			}
			break;
			case "C":
			{
				gradeInt = 4;
			}
			break;

			
			case "B":
			{
				gradeInt = 5;
			}
			break;
			case "A":
			{
				gradeInt = 6;
			}
			break;
			case "S":
			{
				gradeInt = 7;
			}
			break;

			
			
		}	
		return gradeInt;
	}


	/// <summary>
	/// Kept in PlayerPrefs so it lasts across scene loads; it reads 0 if it was never set.
	/// </summary>
	public int GetCurrentLevel()
	{
		return PlayerPrefs.GetInt("CurrentLevel");
	}

	public void SetCurrentLevel(int level)
	{
		PlayerPrefs.SetInt("CurrentLevel", level);
	}


	public Goal GetLevelGoal(int CurrentLevel)
	{
		// Refreshes first, so the goal returned reflects the state saved most recently.
		FreshGoal();
		return goal[CurrentLevel];
	}

	/// <summary>
	/// The level must be in the range 0 to LevelCount-1, or the array access throws.
	/// </summary>
	public int GetLoseTimes(int level)
	{
		return loseTimes[level];
	}

	public void AddLoseTimes(int level)
	{
		loseTimes[level]++;
	}

	public void ClearLoseTimes(int level)
	{
		loseTimes[level] = 0;
	}
}
