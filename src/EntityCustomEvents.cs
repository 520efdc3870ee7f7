using UnityEngine;

//Custom function for Dialogue.cs
//The name of the function in this script and the name of the function to be invoked must match exactly
public class EntityCustomEvents : MonoBehaviour
{
    //Singleton
    public static EntityCustomEvents core;

    //Remember to create a singleton object of this script in general_objects_bin!
    //If you have any questions, check out ItemActions.cs as that structure has been used for the creation of this one.
    public void sampleEvent()
    {
        Debug.Log("Hello!");
    }

    /// <summary>
    /// First instance wins; later instances do not replace core, so only one should exist.
    /// </summary>
    private void Awake()
    {
        if (core == null)
        {
            core = this;
        }
    }
}
