/*
 * Hides this marker's renderer and puts the object tagged PlayerContainer at its x and z, at a
 * fixed height of 0.9 whatever the marker's own y. It then saves the active scene's build index as
 * the last played level, locally and in the cloud, flushes, and stores the current time as the
 * level's start time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartPointControl : MonoBehaviour {

    private float startPosY = 0.9f;

    // Use this for initialization
    void Start()
    {
        gameObject.GetComponent<Renderer>().enabled = false;
        GameObject player = GameObject.FindGameObjectWithTag("PlayerContainer");

        player.transform.position = new Vector3(transform.position.x, startPosY, transform.position.z);

        Game.Get().SetIntegerForKey(Game.LAST_PLAYED_LEVEL, SceneManager.GetActiveScene().buildIndex);
        Game.Get().PushToCloud(Game.LAST_PLAYED_LEVEL, SceneManager.GetActiveScene().buildIndex);
        Game.Get().flush();

        Game.Get().startPlaytimeCurrentLevel = Time.time;
        
    }

}
