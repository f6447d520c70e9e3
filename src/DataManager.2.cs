/*
 * Defines the per-level configuration record and loads the full list of records once from a
 * ScriptableObject asset in Resources. The first read of GameDataInit.Instance creates the single
 * instance and fills gameData from the "GameDataInfo" asset. Later reads reuse that same list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameData
{
	public int LevelNum;
	public string LevelName;
	public string NameText1;
	public string NameText2;
	public string NameText3;
	public string LevelIntroduce;

	/// <summary>
	/// Grade thresholds are kept as text; DataManager parses them as floats.
	/// </summary>
	public string Level_S;
	public string Level_A;
	public string Level_B;
	public string Level_C;
	public string Level_D;
	public string Level_E;
	public string Level_F;
	public int UnlockRequest;
	public string Unit;

}


[System.Serializable]
public class GameDataInfo : ScriptableObject
{
	public List<GameData> gameData;
}

public class GameDataInit 
{	
	static GameDataInit instance;
	public List<GameData> gameData;
	public GameDataInfo gameDataInfo;

	public static GameDataInit Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new GameDataInit();
				instance.GetAllData();
			}
			return instance;
		}
	}
		
	public void GetAllData()
	{
		// If the asset is missing or has another type, the `as` cast gives null and the next line
		// throws a NullReferenceException.
		gameDataInfo = Resources.Load("GameDataInfo") as GameDataInfo;
		gameData = gameDataInfo.gameData;
	}


}
