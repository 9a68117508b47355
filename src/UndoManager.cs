using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The current level's undo history: where the player container stood before each move. It lives
/// in the level's scene, so a new level starts with none.
/// </summary>
public class UndoManager : MonoBehaviour
{
    private static UndoManager instance;

    private Stack<Vector3> positions = new Stack<Vector3>();

    public static UndoManager Get()
    {
        if (instance == null)
        {
            instance = new GameObject("UndoManager").AddComponent<UndoManager>();
        }
        return instance;
    }

    public void RecordMove(Vector3 fromPosition)
    {
        positions.Push(fromPosition);
    }

    public void PerformUndo()
    {
        if (positions.Count == 0)
        {
            return;
        }
        GameObject.FindGameObjectWithTag("Player").GetComponent<TouchControl>().UndoMove(positions.Pop());
    }
}
