using UnityEngine;

public class ClickManager : MonoBehaviour {

	//Instance
	public static ClickManager core;

	void Awake(){
		//Create instance
		if(core==null){
			core=this;
		}
	}

	//Update Coordinates and let the Movement script handle the rest
	void Update(){
		//Move when mouse button down
		if(Input.GetMouseButtonDown(0)){
			//Cast a ray from the position of the button (screen coordinates to real world coordinates) and get what it hits
			Vector2 rayPos=Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// The mask skips the MovementCatcher layer so it never takes the click. A zero
			// direction returns the collider under the point.
			RaycastHit2D hit = Physics2D.Raycast(rayPos,Vector2.zero,Mathf.Infinity,~(1<<LayerMask.NameToLayer("MovementCatcher")));

			//If a ray collided with something
			if(hit){
				//Check the clicked object's tag
				switch(hit.collider.gameObject.tag){
					// Each action runs only while its manager's flag allows it. Entity.interact
					// clears all three flags for the length of a dialogue.
					case "Ground":
						//If character can move
						if(Movement.core.playerCanMove){
							Movement.core.coordinates=rayPos;
							Movement.core.Move();
						}
						break;
					case "Item":
						if(ItemInteractionManager.core.playerCanInteract){
							ItemInteractionManager.core.pickUpItem(hit);
						}
						break;
					case "Entity":
						if(EntityInteractionManager.core.playerCanInteract){
							EntityInteractionManager.core.interact(hit);
						}
						break;
					// Clicks on the player, and on tags not listed here, do nothing.
					case "Player":
						break;
				}
			}
		}
	}
}
