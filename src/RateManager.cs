/*
 * Waits until every wall in walls is inactive, then slides RateCube down to local y 0 over 2 s
 * once and plays a woosh sound. From then on, Update returns at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RateManager : MonoBehaviour
{
	public GameObject[] walls;
	public Transform RateCube;
	bool readyToBeActivated = false;

	void Update ()
	{
		if (readyToBeActivated)
		{
			return;
		}
		// An empty walls array counts as ready on the first frame.
		bool isReady = true;
		foreach (GameObject wall in walls)
		{
			if (wall.activeSelf)
			{
				isReady = false;
				break;
			}
		}
		readyToBeActivated = isReady;
		if (readyToBeActivated)
		{
			Vector3 oldPos = RateCube.localPosition;
			Vector3 newPos = new Vector3(oldPos.x, 0, oldPos.z);
			StartCoroutine(AnimateMove(RateCube, oldPos, newPos, 2.0f, 0f));
			MusicManagerControl.Get().PlayWooshMenu();
		}
	}
	
	// Animate the movement of the rate cube
	IEnumerator AnimateMove(Transform trans, Vector3 fromPos, Vector3 toPos, float duration, float delay)
	{
		yield return new WaitForSeconds(delay);

		float t = 0f;
		while (t < 1f)
		{
			// Sine ease-out gives a fast start and a slow landing; t 0.5 gives about 0.71.
			float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);
			trans.localPosition = Vector3.Lerp(fromPos, toPos, easeT);
			yield return 0;
			t += Time.deltaTime / duration;
		}
		trans.localPosition = toPos;
	}
}
