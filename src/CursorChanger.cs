using UnityEngine;
using System.Collections.Generic;

public class CursorChanger : MonoBehaviour {

	//Instance
	public static CursorChanger core;

	//A list of all cursors
	public List<cursorState> cursors=new List<cursorState>();
	/// <summary>
	/// -1 means no cursor is chosen. Update then sets the system default cursor.
	/// </summary>
	private int activeCursor=-1; //Currently active cursor 

	//Cursor ids
	public int normalCursorId;
	public int highlightCursorId;

	//Show normal cursor or an item highlight cursor (for use with the interaction manager scripts)
	[HideInInspector]
	public bool showNormalCursor;
	[HideInInspector]
	public bool showHighlightCursor;

	//Change this to change how the image is shifted around from the mouse pointer
	public Vector2 offset=Vector2.zero;

	//Configurable mode
	public CursorMode cursorMode = CursorMode.Auto;

	void Update(){
		//Determine the active cursor index
		if(showNormalCursor){
			activeCursor=normalCursorId;
		}
		else if(showHighlightCursor){
			activeCursor=highlightCursorId;
		}
		else{
			activeCursor=-1;
		}

		//Initial cursor value
		if(initialActiveCursor!=activeCursor && activeCursor!=-1){
			initialActiveCursor=activeCursor;

			if(findCursorIndexById(activeCursor)!=-1){
				Cursor.SetCursor(cursors[findCursorIndexById(activeCursor)].cursorTexture,offset,cursorMode);
			}
		}
		else if(activeCursor==-1){
			Cursor.SetCursor(null,Vector2.zero,cursorMode);
		}
	}

	/// <summary>
	/// Normal and highlight are exclusive: true picks normal, false picks highlight.
	/// </summary>
	public void switchCursor(bool showNormal){
		if(showNormal){
			showNormalCursor=true;
			showHighlightCursor=false;
		}
		else{
			showNormalCursor=false;
			showHighlightCursor=true;
		}
	}

	private int initialActiveCursor;
	void Start(){
		switchCursor(true);
		// Update has not run yet, so activeCursor is still -1 here. The first Update then applies
		// the normal cursor.
		initialActiveCursor=activeCursor;
	}

	void Awake(){
		//Create instance
		if(core==null){
			core=this;
		}
	}

	//Returns -1 if no cursor is found or the list index of the cursor with specified id
	int findCursorIndexById(int id){
		int itr=0;
		foreach(cursorState cs in cursors){
			if(cs.cursorId==id){
				return itr;
			}
			itr++;
		}

		return -1;
	}
}

[System.Serializable]
public class cursorState{
	public int cursorId;
	public Texture2D cursorTexture;
}
