/*
 * Picks up a clicked item lying within range: it marks the Database entry acquired, adds one to
 * its quantity and records the instance id. Items whose instance id is recorded deactivate
 * themselves in Item.Start on later loads. Each pickup then slides a pop-up from defaultPopUpX in
 * to goalPopUpX, holds it there, and slides it back. One coroutine handle makes sure only one
 * pop-up animation runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemInteractionManager : MonoBehaviour
{
    public static ItemInteractionManager core;
    [Tooltip("Can the player interact with items ?")] public bool playerCanInteract = true;
    /// <summary>
    /// This is a localPosition x. The goal is the smaller value, so the pop-up enters by moving
    /// toward lower x.
    /// </summary>
    [Tooltip("Default x position of the pop-up.")] public float defaultPopUpX = 1235f;
    [Tooltip("Goal (final) x position of the pop-up.")] public float goalPopUpX = 685f;
    [Tooltip("How long should the pop-up stay on the screen (excluding transitions) ?")] public float popUpStayTime = 2f;
    [Tooltip("How fast does the pop-up move ?")] public float popUpSpeed = 5f;
    [Tooltip("The furthest the item can be to still be interactable.")] public float maximumDistanceFromPlayer = 5f;

    /// <summary>
    /// Kept so a new pickup can stop an animation that is still running.
    /// </summary>
    private Coroutine popUpRoutine;
    

    public void pickUpItem(RaycastHit2D h)
    {
        
        GameObject itemClicked = h.collider.gameObject; //We get the item gameobject which the raycast collided with
        GameObject player = GameObject.FindWithTag("Player");
        float dist = Vector2.Distance(player.transform.position, itemClicked.transform.position);

        // Inclusive range check; a click on an item too far away is ignored silently.
        if(dist <= maximumDistanceFromPlayer)
        {
            int itemId = itemClicked.GetComponent<Item>().id; //We access its script and get its id.
            int instanceId = itemClicked.GetComponent<Item>().instanceId;
            
            // Items with canBePickedUp off are never removed or counted, even within range.
            if(itemClicked.GetComponent<Item>().canBePickedUp)
            {
                int databaseIndex = SupportFunctions.core.findItemIndexById(itemId); //Need the index in the Database array, not the id! 

                if(databaseIndex != -1)
                {
                    Database.core.items[databaseIndex].acquired = true; //We enable the boolean in the database
                    Database.core.items[databaseIndex].quantity++;
                    // The instance id lets this exact placed item stay hidden when its scene is
                    // loaded again.
                    Database.core.items[databaseIndex].pickedUpInstanceIds.Add(instanceId);
                    Destroy(itemClicked); //The item instance is no longer needed since it has been picked up.
                    // Clears the hover name now, because the destroyed item can no longer run its
                    // own Update to reset it.
                    SupportFunctions.core.displayName(null, true);
                    
                    //We show the player that they picked up the item
                    showPopUp(Database.core.items[databaseIndex].name);
                }else{
                    Debug.Log("Wrong item id.");
                }
            }
        }
    }

    private void showPopUp(string name)
    {
        ReferenceHolder.core.PopUp.transform.GetChild(0).gameObject.GetComponent<Text>().text = "Picked up \"" + name + "\"";

        Vector3 pos = ReferenceHolder.core.PopUp.transform.localPosition;

        // Jumping back to the start lets a second pickup replay the slide from the beginning
        // rather than from mid-path.
        ReferenceHolder.core.PopUp.transform.localPosition = new Vector3(defaultPopUpX, pos.y, pos.z);

        if(popUpRoutine != null)
        {
            StopCoroutine(popUpRoutine);
        }
        
        popUpRoutine = StartCoroutine(popUpShower());
    }

    private IEnumerator popUpShower()
    {
        // Moves popUpSpeed units per step. With the defaults, 1235 to 685 is 550 units, or 110
        // steps. Each wait lasts at least 0.01 s and at least one frame, so the real duration
        // depends on frame rate.
        while(ReferenceHolder.core.PopUp.transform.localPosition.x > goalPopUpX)
        {
            Vector3 pos = ReferenceHolder.core.PopUp.transform.localPosition;
            ReferenceHolder.core.PopUp.transform.localPosition = new Vector3(pos.x - popUpSpeed, pos.y, pos.z);

            yield return new WaitForSeconds(0.01f);
        }

        // Snaps to the exact goal, since the last step can overshoot when the distance is not a
        // multiple of popUpSpeed; for example, a speed of 7 gives 79 steps and ends at 682.
        Vector3 pos2 = ReferenceHolder.core.PopUp.transform.localPosition;
        ReferenceHolder.core.PopUp.transform.localPosition = new Vector3(goalPopUpX, pos2.y, pos2.z);
            
        // The hold time comes after the pop-up arrives and does not include either slide.
        yield return new WaitForSeconds(popUpStayTime);

        while(ReferenceHolder.core.PopUp.transform.localPosition.x < defaultPopUpX)
        {
            Vector3 pos = ReferenceHolder.core.PopUp.transform.localPosition;
            ReferenceHolder.core.PopUp.transform.localPosition = new Vector3(pos.x + popUpSpeed, pos.y, pos.z);

            yield return new WaitForSeconds(0.01f);
        }

        // Snaps to exactly defaultPopUpX, so the next pickup's reset to that x changes nothing
        // visible.
        Vector3 pos3 = ReferenceHolder.core.PopUp.transform.localPosition;
        ReferenceHolder.core.PopUp.transform.localPosition = new Vector3(defaultPopUpX, pos3.y, pos3.z);
    }

    private void Awake()
    {
        // Only the first instance becomes core; later ones never replace it.
        if (core == null)
        {
            core = this;
        }
    }
}
