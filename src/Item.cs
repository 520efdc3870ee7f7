using UnityEngine;
using UnityEngine.UI;

//This script is attached to all in-game Item prefabs and are either stationary or moving.
public class Item : MonoBehaviour
{
    [Tooltip("The id of the item in the Database (Database.cs).")] public int id;
    [Tooltip("A unique identifier used to dispawn items that have been already picked up when loading scenes.")] public int instanceId;
    [Tooltip("Can the item be picked up ?.")] public bool canBePickedUp;

    /// <summary>
    /// Lets the leaving branch run once, so the name and cursor reset only after hovering this
    /// item.
    /// </summary>
    private bool sw; //Simple switch to enable cursor change function.
    
    //When an Item instance is under the cursor, the raycast will collide with that Item.
    //Thus, we will check if the Gameobject of the collider is equal to an Item instance. If true, we change the cursor.
    private void Update()
    {
        Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // Zero-direction raycast picks the collider under the cursor, skipping the MovementCatcher
        // layer so it does not cover items.
        RaycastHit2D h = Physics2D.Raycast(pos, Vector2.zero, Mathf.Infinity, ~(1 << LayerMask.NameToLayer("MovementCatcher")));

        if(h && h.collider.gameObject == gameObject)
        {
            sw = true;

            int index = SupportFunctions.core.findItemIndexById(id);

            if(index != -1)
            {
                SupportFunctions.core.displayName(Database.core.items[index].name, false);
                CursorChanger.core.switchCursor(false);
            }else{
                Debug.Log("Wrong item id " + id);
            }
            
        }else if(sw){
            sw = false;
            SupportFunctions.core.displayName(null, true);
            CursorChanger.core.switchCursor(true);
        }
    }

    /// <summary>
    /// Hides instances already picked up when the scene reloads, keyed by instanceId, which must be
    /// unique per item.
    /// </summary>
    void Start()
    {
        int index = SupportFunctions.core.findItemIndexById(id);

        if(index != -1 && Database.core.items[index].pickedUpInstanceIds.Contains(instanceId))
        {
            gameObject.SetActive(false);
        }
    }
}
