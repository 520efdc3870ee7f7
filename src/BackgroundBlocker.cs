/*
 * Each frame, turns the shared click blocker on when at least one listed UI object is itself
 * active, and off otherwise, including for an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundBlocker : MonoBehaviour {

	[Tooltip("A list of UI elements that will invoke the background block.")]
	public List<GameObject> ui = new List<GameObject>();

	void Update(){
		bool sw=false; //SWitch

		foreach(GameObject g in ui){
			if(g.activeSelf){
				sw=true;
				break;
			}
			else{
				sw=false;
			}
		}

		if(sw){
			ReferenceHolder.core.ClickBlocker.SetActive(true);
		}
		else{
			ReferenceHolder.core.ClickBlocker.SetActive(false);
		}
	}
}
