using UnityEngine;

public class ItemActions : MonoBehaviour
{
    //Singleton
    public static ItemActions core;

    //Remember to create a singleton object of this script in general_objects_bin!
    public void sampleAction()
    {
        Debug.Log("Hello!");
    }

    /// <summary>
    /// Keeps the first instance as core; Invoke by name on it runs the item use functions.
    /// </summary>
    private void Awake()
    {
        if (core == null)
        {
            core = this;
        }
    }
}
