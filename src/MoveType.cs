/// <summary>
/// The dialog kinds, in the order of DialogManager.DialogStr.
/// </summary>
public enum MoveType
{
	useKey,
	buyKey,
	buyKey_E,
	buyManualvalue,
	buyManualvalue_E,
	buyNextLevel,
	buyMaxhealth,
	Gift_shouChong,
	Gift_chaozhi,
	Gift_changwan,
	GiveKey
}
