/*
 * Start is empty, and the two private static properties are only declared here.
 */
using UnityEngine;

public class ProgressManagerControl : MonoBehaviour {
    
    private static int ProgressOverall { get; set; }
    private static int LastPlayedLevel { get; set; }

    void Start () {
		
	}

}
