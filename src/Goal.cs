/// <summary>
/// One level's grade thresholds from the level table and its saved progress; DataManager fills it.
/// </summary>
public struct Goal
{
	public float Level_S;
	public float Level_A;
	public float Level_B;
	public float Level_C;
	public float Level_D;
	public float Level_E;
	public float Level_F;
	public int UnlockRequest;

	public float Score;
	public string OldGrade;
	public string NewGrade;
	public bool NewRecord;
	public bool NewUnlock;
	public bool Unlock;
}
