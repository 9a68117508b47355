/*
 * Holds a level's step limits for three and two stars, which StepCounter reads.
 */
using UnityEngine;

public class StarConditionControl : MonoBehaviour {

    public int star3;
    public int star2;
    
    
    public int getStar3()
    {
        return star3;
    }
    public int getStar2()
    {
        return star2;
    }
}
