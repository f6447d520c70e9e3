/*
 * Spawns a dialog prefab chosen by move type: ShowDialog maps each MoveType to a fixed index in
 * DialogStr and loads the named prefab from Resources/Dialog at the given position. Callers reach
 * it through the static instance.
 */
using UnityEngine;

public class DialogManager : MonoBehaviour {

    
    public string[] DialogStr;
    private string ObjStr;

    public static DialogManager instance;

    void Awake()
    {
        // The most recently awakened DialogManager becomes the shared instance.
        instance = this;
    }

    public void ShowDialog(MoveType moveType,Vector3 position)
    {
        // DialogStr needs at least 11 entries, for indices 0 to 10.
        switch (moveType)
        {
            case MoveType.useKey:
                ObjStr = DialogStr[0];
                break;
            case MoveType.buyKey:
                ObjStr = DialogStr[1];
                break;
            case MoveType.buyKey_E:
                ObjStr = DialogStr[2];
                break;
            case MoveType.buyManualvalue:
                ObjStr = DialogStr[3];
                break;
            case MoveType.buyManualvalue_E:
                ObjStr = DialogStr[4];
                break;
            case MoveType.buyNextLevel:
                ObjStr = DialogStr[5];
                break;
            case MoveType.buyMaxhealth:
                ObjStr = DialogStr[6];
                break;
            case MoveType.Gift_shouChong:
                ObjStr = DialogStr[7];
                break;
            case MoveType.Gift_chaozhi:
                ObjStr = DialogStr[8];
                break;
            case MoveType.Gift_changwan:
                ObjStr = DialogStr[9];
                break;
            case MoveType.GiveKey:
                ObjStr = DialogStr[10];
                break;
            default:
                // ObjStr is a field, so an unlisted move type reuses the name from the previous
                // call.
                break;
        }
        Instantiate(Resources.Load("Dialog/" + ObjStr) as GameObject, position, Quaternion.identity);
    }
}
