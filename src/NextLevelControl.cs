/*
 * On any collision, freezes the colliding body, starts its finish animation and tells the level
 * generator the level is done. After 2 s it advances the generator's static level index and
 * reloads the current scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextLevelControl : MonoBehaviour
{
    private GameObject levelGenerator;

    // Use this for initialization
    void Start()
    {
        levelGenerator = GameObject.FindGameObjectWithTag("LevelGenerator");
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnCollisionEnter(Collision collision)
    {
        Invoke("loadScene", 2f);
        collision.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        collision.gameObject.GetComponentInChildren<Animator>().SetBool("Finished", true);
        levelGenerator.GetComponent<LevelGeneratorControl>().levelFinished();
    }

    public void loadScene()
    {
        LevelGeneratorControl.increaseLevelIndex();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
