/*
 * Keeps the current savepoint in static fields: the level's build index, the player's start
 * position and a progress value. They live only in memory, survive scene loads, and start as 0,
 * zero and 0.
 */
using UnityEngine;

public class SavegameManagerControl : MonoBehaviour
{

	static int s_savedLevelBuildIndex = 0;
	static Vector3 s_savedPlayerStartPos = Vector3.zero;
	static int s_savedLevelProgress = 0;

	public static void save(int pLevelBuildIndex, Vector3 pPlayerStartPos, int pLevelProgress)
	{
		s_savedLevelBuildIndex = pLevelBuildIndex;
		s_savedPlayerStartPos = pPlayerStartPos;
		s_savedLevelProgress = pLevelProgress;
	}

	public static int savedLevelBuildIndex()
	{
		return s_savedLevelBuildIndex;
	}

	public static Vector3 savedPlayerStartPos()
	{
		return s_savedPlayerStartPos;
	}

	public static int savedLevelProgress()
	{
		return s_savedLevelProgress;
	}
}
