/*
 * Keeps one shared instance that passes a clicked entity's interaction on to that entity's Entity
 * component. It does so only when the entity lies within a set distance of the object tagged
 * Player.
 */
using UnityEngine;

public class EntityInteractionManager : MonoBehaviour
{
    public static EntityInteractionManager core;
    [Tooltip("Can the player interact with entities ?")] public bool playerCanInteract = true;
    [Tooltip("The furthest the entity can be to still be interactable.")] public float maximumDistanceFromPlayer = 5f;


    public void interact(RaycastHit2D h)
    {
        GameObject p = GameObject.FindWithTag("Player");
        GameObject objectToInteractWith = h.collider.gameObject;
        float dist = Vector2.Distance(p.transform.position, objectToInteractWith.transform.position);

        // The check is inclusive, so with the default 5 an entity exactly 5 units away still gets
        // interact() called.
        if(dist <= maximumDistanceFromPlayer)
        {
            objectToInteractWith.GetComponent<Entity>().interact();
        }
    }

    private void Awake()
    {
        if (core == null)
        {
            core = this;
        }
    }
}
