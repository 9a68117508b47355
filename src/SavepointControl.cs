/*
 * Hides its own mesh and acts as a trigger that records itself as the player's savepoint when the
 * player enters.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SavepointControl : MonoBehaviour {

	public int m_myProgressValue;
	public int m_myConditionProgressValue;

	void Awake () {
		gameObject.GetComponent<MeshRenderer>().enabled = false;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			bool isSameLevel = SavegameManagerControl.savedLevelBuildIndex() == SceneManager.GetActiveScene().buildIndex;
			if (isSameLevel)
			{
				// Within the same level a point saves only when its condition is at least the
				// saved progress. With saved progress 2, a point with condition 2 or 3 saves and
				// one with condition 1 does not.
				if (m_myConditionProgressValue >= SavegameManagerControl.savedLevelProgress())
				{
					SavegameManagerControl.save(SceneManager.GetActiveScene().buildIndex, transform.position, m_myProgressValue);
				}
			}
			else
			{
				// In a newly entered level only points with condition 1 or less save. Otherwise
				// the save is reset to this level with a zero position and progress 0.
				if (m_myConditionProgressValue <= 1)
				{
					SavegameManagerControl.save(SceneManager.GetActiveScene().buildIndex, transform.position, m_myProgressValue);
				}
				else
				{
					SavegameManagerControl.save(SceneManager.GetActiveScene().buildIndex, Vector3.zero, 0);
				}
			}
		}
	}
}
