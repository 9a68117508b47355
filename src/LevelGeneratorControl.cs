using UnityEngine;

/// <summary>
/// Lays out a generated level from pooled tiles: a path from (0, 0), one cell longer for each
/// level index and the same each time that level loads, the player at its start and the goal at
/// its end.
/// </summary>
public class LevelGeneratorControl : MonoBehaviour
{
    // Static, so it is kept across the scene reload that starts the next level.
    private static int levelIndex = 1;

    // The goal, the object holding NextLevelControl.
    public Transform goal;

    private bool levelBuilt;

    public static void increaseLevelIndex()
    {
        levelIndex++;
    }

    // The pool fills in its own Start, so the level is laid out in the first Update.
    void Update()
    {
        if (levelBuilt)
        {
            return;
        }
        levelBuilt = true;

        Random.InitState(levelIndex);
        Tile tile = new Tile(0, 0);
        PlaceTile(tile);
        GameObject.FindGameObjectWithTag("PlayerContainer").transform.position = new Vector3(tile.x, 1, tile.y);

        for (int i = 0; i < levelIndex; i++)
        {
            Tile next = Random.Range(0, 2) == 0 ? new Tile(tile.x + 1, tile.y) : new Tile(tile.x, tile.y + 1);
            next.prev = tile;
            PlaceTile(next);
            tile = next;
        }

        goal.position = new Vector3(tile.x, 1, tile.y);
    }

    void PlaceTile(Tile tile)
    {
        GameObject obj = ObjectPool.SharedInstance.GetPooledObject("Tile");
        obj.transform.position = new Vector3(tile.x, 0, tile.y);
        obj.SetActive(true);
    }

    // Stops the player's swipes until the next level loads.
    public void levelFinished()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<TouchControl>().enabled = false;
    }
}
