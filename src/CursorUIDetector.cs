using UnityEngine;
using UnityEngine.UI;

public class CursorUIDetector : MonoBehaviour {

	//Cast a ray from the position of the cursor (screen coordinates to real world coordinates) and get what it hits
	bool hasEntered=false;
	void Update(){
		Vector2 rayPos=Camera.main.ScreenToWorldPoint(Input.mousePosition);
		RaycastHit2D hit = Physics2D.Raycast(rayPos,Vector2.zero,Mathf.Infinity,~(1<<LayerMask.NameToLayer("MovementCatcher")));

		//If a button is hit, show the highlight cursor
		if(hit && hit.collider.gameObject.GetComponent<Button>()!=null){
			CursorChanger.core.switchCursor(false);
			hasEntered=true;
		}
		else{
			if(hasEntered){
				CursorChanger.core.switchCursor(true);
				hasEntered=false;
			}
		}
	}
}
