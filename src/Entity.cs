using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// An interactable character driven by nodes. Its stage picks a starting node. Each node checks
/// conditions, shows text, changes game state and links to further nodes or options. The nodes list
/// can be saved to XML and loaded from it.
/// </summary>
public class Entity : MonoBehaviour {

	[Tooltip("The id of the entity, used to get the current stage from the database.")]
	public int entityId;
	[Space(10)]
	[Tooltip("Can the player interact with the entity ?")]
	public bool canBeInteractedWith;

	[Space(10)]
	[Tooltip("List of stages (progression levels) of the entity.")]
	public List<stages> stages=new List<stages>();
	[Space(10)]
	[Tooltip("A list of all displayable options.")]
	public List<options> options=new List<options>();
	[Space(10)]
	[Tooltip("A list of all nodes (event points).")]
	public List<nodes> nodes=new List<nodes>();

	//XML import and export
	public string XMLImportPath;
	public string XMLExportPath;

	public string XMLImportFileName;
	public string XMLExportFileName;

	[HideInInspector]
	public int tab;
	/// <summary>
	/// True while the cursor is over this entity. Leaving then clears the name and cursor once
	/// instead of every frame.
	/// </summary>
	private bool sw;

	//Entry point
	private void dialogueInitiator(){
		//Get entity stage id from database
		int entityStageId=Database.core.entities[SupportFunctions.core.findEntityIndexById(entityId)].entityStageId;

		//Get stage index
		int stageIndex=findStageIndexByStageId(entityStageId);

		bool initiate=true;
		// Nothing starts if the stored stage id has no stage here, or if interaction is turned
		// off.
		if(stageIndex==-1 || canBeInteractedWith==false){
			initiate=false;
		}

		if(initiate){
			//Run through node 0 to the first check node, which decides the final node
			//Display type 0 : Check the entry (starting) node and call function with display type 1
			dialogueEngine(0,stageIndex,-1,-1);
		}
	}

	//Call events using nodes logic

	//Display types :
	//0 Entry point
	//1 Node display
	//2 Option display

	//Displays text nodes : Click on text anywhere triggers the next node
	public void dialogueEngine(int displayType,int stageIndex,int optionId,int nodeId){
		//If this is the first node, simply redirect to the next one
		if(displayType==0){
			dialogueEngine(1,stageIndex,-1,stages[stageIndex].startingNodeId);
		}
		//Else, run the engine and spawn a dialogue
		else if(displayType==1){
			//Set click catcher ON
			ReferenceHolder.core.ClickCatcher.SetActive(true);
			int nodeIndex=findNodeIndexById(nodeId);

			//Check for the condition that if true, display text, else redirect and exit even if displayText is true
			bool displayText=true;
			//displayText redirect
			if(nodes[nodeIndex].conditionsToCheck.Count>0){	
				// Conditions run in list order. The first failure redirects and stops the loop, so
				// later conditions and all of this node's effects are skipped. Every enabled check
				// within one condition must pass.
				foreach(condition condition in nodes[nodeIndex].conditionsToCheck){
					//Item acquired check
					if(condition.checkItemAcquired){
						int itrIndex=SupportFunctions.core.findItemIndexById(condition.acquiredItemId);

						if(Database.core.items[itrIndex].acquired==false){
							displayText=false;
							dialogueEngine(1,stageIndex,-1,condition.redirectNodeIfAcquiredFails);
							break;
						}
					}

					//Item quantity check
					if(condition.checkItemQuantity){
						int itrIndex=SupportFunctions.core.findItemIndexById(condition.quantityItemId);

						//Make sure that the player has already acquired the item
						if(Database.core.items[itrIndex].acquired==false){
							dialogueEngine(1,stageIndex,-1,condition.redirectNodeIfQuantityFails);
							displayText=false;
							break;
						}

						//Make sure that the player has more than required items (or the same amount)
						if(Database.core.items[itrIndex].quantity<condition.requiredQuantity){
							displayText=false;
							dialogueEngine(1,stageIndex,-1,condition.redirectNodeIfQuantityFails);
							break;
						}
					}

					//Quest exists check
					if(condition.checkQuestExists){
						int itrIndex=SupportFunctions.core.findQuestIndexById(condition.questExistsId);

						if(Database.core.quests[itrIndex].questAcquired==false){
							displayText=false;
							dialogueEngine(1,stageIndex,-1,condition.redirectNodeIfExistsFails);
							break;
						}
					}

					//Quest completed check
					if(condition.checkQuestCompleted){
						int itrIndex=SupportFunctions.core.findQuestIndexById(condition.questCompletedId);

						// A completed check also needs the quest to be acquired. Both failures use
						// the same redirect.
						if(Database.core.quests[itrIndex].questAcquired==false){
							displayText=false;
							dialogueEngine(1,stageIndex,-1,condition.redirectNodeIfCompletedFails);
							break;
						}

						if(Database.core.quests[itrIndex].questCompleted==false){
							displayText=false;
							dialogueEngine(1,stageIndex,-1,condition.redirectNodeIfCompletedFails);
							break;
						}
					}
				}
			}


			//Define displayText and goToNode if node is to be skipped. Else, generate text and if furhter nodes are to be accessed, define just gotoNode
			if(displayText){
				//Display text on node's arrival
				if(nodes[nodeIndex].displayText){
					//Generate text
					Speech.core.genText(nodes[nodeIndex],stageIndex,this.gameObject);
					addToJournal(nodes[nodeIndex].text,nodes[nodeIndex]);

					//If should progress to node further if clicked
					if(nodes[nodeIndex].goToNodeOnClick){
						//Progress to node further when mouse button down
						UnityEngine.UI.Button clickCatcher=ReferenceHolder.core.ClickCatcher.GetComponent<UnityEngine.UI.Button>();
						// The listener clears all listeners before moving on, so one click
						// advances exactly once and handlers do not build up.
						clickCatcher.onClick.AddListener(()=>{
							clickCatcher.onClick.RemoveAllListeners();
							dialogueEngine(1,stageIndex,-1,nodes[nodeIndex].goToNodeId);
						});
					}
				}
				//Progres immediatly to proposed node
				else{
					// A node without text moves on at once. That recursive call runs before this
					// node's options, stage, item, quest and event effects below are applied.
					if(nodes[nodeIndex].goToNodeOnClick){
						dialogueEngine(1,stageIndex,-1,nodes[nodeIndex].goToNodeId);
					}
				}

				//Whether this should display choosable options
				if(nodes[nodeIndex].displayOptions){
					//Set clickCatcher off so the button catching work
					ReferenceHolder.core.ClickCatcher.SetActive(false);
					//Spawn prefabs containing option ids
					optionSpawner(nodes[nodeIndex].optionsIds);
				}
					

				//Entity stage change
				if(nodes[nodeIndex].setNewStageId){
					// The new stage applies from the next interaction, because this dialogue's
					// stageIndex is already fixed.
					Database.core.entities[SupportFunctions.core.findEntityIndexById(entityId)].entityStageId=nodes[nodeIndex].newStageId;
				}

				//Items to add
				if(nodes[nodeIndex].itemsToAdd.Count>0){
					//Add items to the player's inventory
					foreach(addItems itr in nodes[nodeIndex].itemsToAdd){
						//Get item index
						int itemIndex=SupportFunctions.core.findItemIndexById(itr.itemId);

						//If the item exists in the database
						if(itemIndex!=-1){
							//Set acquired status to true (so it appears in inventory)
							Database.core.items[itemIndex].acquired=true;

							//Add units to inventory
							Database.core.items[itemIndex].quantity+=itr.quantityToAdd;
						}
					}
				}

				//Items to remove
				if(nodes[nodeIndex].itemsToRemove.Count>0){
					//Remove items from the player's inventory
					foreach(removeItems itr in nodes[nodeIndex].itemsToRemove){
						//Get item index
						int itemIndex=SupportFunctions.core.findItemIndexById(itr.itemId);

						//If the item exists in the database & the player has actually pickedUp the item (player has acquired the item)
						if(itemIndex!=-1 && Database.core.items[itemIndex].acquired){
							//Remove all items and set acquired status to false
							if(itr.removeAll){
								Database.core.items[itemIndex].quantity=0;
								Database.core.items[itemIndex].acquired=false;
							}
							else if(itr.removeQuantity){
								//Remove desired quantity
								if(Database.core.items[itemIndex].quantity-itr.quantityToRemove<=0){
									Database.core.items[itemIndex].quantity=0;
									Database.core.items[itemIndex].acquired=false;
								}
								else{
									Database.core.items[itemIndex].quantity-=itr.quantityToRemove;
								}
							}
						}
					}
				}

				//Quests to receive
				if(nodes[nodeIndex].questsToGet.Count>0){
					//Give player a set of quests
					foreach(int itr in nodes[nodeIndex].questsToGet){
						//Get quest index
						int questIndex=SupportFunctions.core.findQuestIndexById(itr);

						//Player may get the quest if only it exists and hasn't been completed already
						if(questIndex!=-1 && Database.core.quests[questIndex].questCompleted==false){
							//Give the quest
							Database.core.quests[questIndex].questAcquired=true;
						}
					}
				}

				//Quests to complete
				if(nodes[nodeIndex].questsToComplete.Count>0){
					//Complete a certain set of quests
					foreach(int itr in nodes[nodeIndex].questsToComplete){
						//Get quest index
						int questIndex=SupportFunctions.core.findQuestIndexById(itr);

						//Quest may be completed only if it exists
						if(questIndex!=-1){
							//Complete the quest
							Database.core.quests[questIndex].questCompleted=true;
						}
					}
				}

				//Custom invoke
				if(nodes[nodeIndex].invokeCustomEvents){
					//This is done in a seperate script "entityCustomEvents.cs"

					//Get function name
					foreach(string itr in nodes[nodeIndex].eventsToBeInvoked){
						//Invoke the function
						EntityCustomEvents.core.Invoke(itr,0.0f);
					}
				}

				//End dialogue on node click
				if(nodes[nodeIndex].displayText){
					//If node is supposed to display text
					if(nodes[nodeIndex].endDialogueOnClick){

						//Progress to node further when mouse button down
						UnityEngine.UI.Button clickCatcher=ReferenceHolder.core.ClickCatcher.GetComponent<UnityEngine.UI.Button>();
						clickCatcher.onClick.AddListener(()=>{
							clickCatcher.onClick.RemoveAllListeners();
							endInteraction();
						});
					}
				}
				else{
					//If node shouldn't display text
					if(nodes[nodeIndex].endDialogueOnClick){

						endInteraction();
					}
				}

				//Level loader
				if(nodes[nodeIndex].loadLevel){
					LevelLoader.core.spawnCoordinates=new Vector2(nodes[nodeIndex].loadSpawnX, nodes[nodeIndex].loadSpawnY);
					LevelLoader.core.load(nodes[nodeIndex].loadLevelId,false,null);
				}
			}
		}
		//Option selected
		else{
			// Only options with goToNodeOnClick lead somewhere. By this point optionListener has
			// already hidden the option panel.
			int optionIndex=findOptionIndexById(optionId);

			//Redirect to the appropriate node
			if(options[optionIndex].goToNodeOnClick){
				dialogueEngine(1,stageIndex,-1,options[optionIndex].goToNodeId);
			}
		}
	}

	//Option prefab spawner for dialogue options displayal
	private void optionSpawner(List<int> optionIds){
		//Get spawn perfab parent
		GameObject spawnPrefabParent=ReferenceHolder.core.OptionSpawnPointParent;

		//Check for already spawned objects and destroy them if there are any (child of the parent)
		foreach(Transform child in spawnPrefabParent.transform){
			//Some spawned objects exist - destroy
			if(child.childCount>0){
				Destroy(child.GetChild(0).gameObject);
			}
		}


		//Get spawn pannel spawn points
		List<GameObject>spawnPoints=new List<GameObject>();

		foreach(Transform child in spawnPrefabParent.transform){
			//Add child go (spawn point) to the list
			spawnPoints.Add(child.gameObject);
		}

		//Iterate through option ids
		int itr=0;
		// Options fill spawn points in order, and ids beyond the number of points are skipped. An
		// unknown id stops spawning at that point.
		foreach(int optionId in optionIds){
			//Check if the spawner list has a parent (spawn point) at the itr location
			if(spawnPoints.Count>itr){

				//Spawn the option prefab
				GameObject optionPrefabSpawned=Instantiate(ReferenceHolder.core.OptionPrefab,spawnPoints[itr].transform);

				//Get option and text to display (and attach the delegate)
				int optionIndex=findOptionIndexById(optionId);
				if(optionIndex!=-1){
					//Set the text object's text paramenter to the the text of the option that we got
					optionPrefabSpawned.transform.GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().text=options[optionIndex].optionText;

					//Attach listener to the button (OnClick) action and let the listener call the appropriate function using the appropriate attributes
					optionPrefabSpawned.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=>optionListener(optionId));

					itr++;
				}
				//Invalid match, diplay nothing
				else{
					Debug.Log("Invalid ID");
					break;
				}
			}
		}

		//Set option object ON
		if(itr>0){
			ReferenceHolder.core.OptionObject.SetActive(true);
		}

	}
	//When an option that axists as a prefab is clicked
	private void optionListener(int optionId){
		//Set option panel OFF
		ReferenceHolder.core.OptionObject.SetActive(false);

		//Set the option's "selected" attribute to true, adding to the conditional dialogue system
		int optionIndex=findOptionIndexById(optionId);
		if(optionIndex!=-1){
			// Marks the option as picked. Nothing here resets the mark.
			options[optionIndex].selected=true;
		}

		//Intiate the next node using the display method
		dialogueEngine(2,-1,optionId,-1);
	}

	//Entry point
	public void interact(){
		//Player can no longer click
		EntityInteractionManager.core.playerCanInteract=false;
		ItemInteractionManager.core.playerCanInteract=false;
		Movement.core.playerCanMove=false;

		//Set click catcher ON
		ReferenceHolder.core.ClickCatcher.SetActive(true);

		//Find entity stage (mood, situation...)
		dialogueInitiator();
	}

	public void endInteraction(){
		//Player can click again
		EntityInteractionManager.core.playerCanInteract=true;
		ItemInteractionManager.core.playerCanInteract=true;
		Movement.core.playerCanMove=true;

		//Deactivate UI Elements
		ReferenceHolder.core.ClickCatcher.SetActive(false);
		ReferenceHolder.core.OptionObject.SetActive(false);
	}

	//Item name display
	void Update(){
		//Cast a ray from the position of the cursor (screen coordinates to real world coordinates) and get what it hits
		Vector2 rayPos=Camera.main.ScreenToWorldPoint(Input.mousePosition);
		RaycastHit2D hit = Physics2D.Raycast(rayPos,Vector2.zero,Mathf.Infinity,~(1<<LayerMask.NameToLayer("MovementCatcher")));

		//Check whether the cast ray hit a collider in the first place and whether or not it is the object this script is attached to
		if(hit && hit.collider.gameObject==this.gameObject){
			//Display name switch
			sw=true;

			int index=SupportFunctions.core.findEntityIndexById(entityId);
			if(index!=-1){
				//The actual reading from the database
				string name=Database.core.entities[index].entityName;

				//Display name
				SupportFunctions.core.displayName(name,false);

				//Change to a highlight cursor
				CursorChanger.core.switchCursor(false);
			}
			//Invalid id point
			else{
				Debug.Log("Wrong item id "+entityId);
			}
		}
		else{
			//Name display off
			if(sw){
				sw=false;

				SupportFunctions.core.displayName(null,true);
				CursorChanger.core.switchCursor(true);
			}
		}
	}

	//Node stay in journal
	void addToJournal(string text,nodes node){
		//Is text modified by player or the entity ?
		//Player name from the playerManager script
		string entryName=PlayerManager.core.playerName;

		//Is player talking ?
		if(!node.playerIsTalking){
			//Get the nam of the talking entity
			entryName=Database.core.entities[SupportFunctions.core.findEntityIndexById(node.talkingEntityId)].entityName;
		}

		//Add the text to the journal
		journal entry=new journal();
		entry.name=entryName;
		entry.entry=text;
		Database.core.journal.Add(entry);
	}

	//Find stage index by ID
	public int findStageIndexByStageId(int id){
		int itr=0;
		foreach(stages stage in stages){
			if(stage.stageId==id){
				return itr;
			}
			itr++;
		}

		return -1;
	}
	//Find option index by ID
	private int findOptionIndexById(int id){
		int itr=0;
		foreach(options option in options){
			if(option.optionId==id){
				return itr;
			}
			itr++;
		}

		return -1;
	}

	//Find node index by ID
	private int findNodeIndexById(int id){
		int itr=0;
		foreach(nodes node in nodes){
			if(node.nodeId==id){
				return itr;
			}
			itr++;
		}

		return -1;
	}

	//Import and export from file
	//Button
	public void XMLImport(){
		import(XMLImportPath,XMLImportFileName);
	}

	public void XMLExport(){
		export(XMLExportPath,XMLExportFileName);
	}

	//With params
	//Import
	public void import(string path,string name){

		List<nodes> objectToImport;

		//Try to read the file from defined destination
		//The fail will occur if the .xml file doesn't exist in the folder
		try{
			// The path is built with a backslash and .xml: path Data and name Guard give
			// Data\Guard.xml. Only nodes is replaced. On any failure the error is logged and nodes
			// keeps its old value.
			objectToImport=ReadFromXmlFile<List<nodes>>(path+"\\"+name+".xml");
			nodes=objectToImport;

			Debug.Log("File loaded from : "+path);
		}
		catch(System.Exception ex){
			Debug.Log("Oops, it seems that something went wrong. Error : "+ex);
		}		
	}

	//Export
	public void export(string path,string name){
		//Wrapper for list of objects
		List<nodes> objectToExport=nodes;

		//Try to write the .xml file to the desired destination. Fail can occur if the .xml file name is already used
		try{
			// append is false, so an existing file with this name is overwritten.
			WriteToXmlFile<List<nodes>>(path+"\\"+name+".xml",objectToExport,false);

			Debug.Log("File created in : "+path);
		}
		catch(System.Exception ex){
			Debug.Log("Oops, it seems that something went wrong. Error : "+ex);
		}
	}

	//Functions
	public static void WriteToXmlFile<T>(string filePath,T objectToWrite,bool append = false) where T: new(){
		TextWriter writer=null;

		try{
			var serializer=new XmlSerializer(typeof(T));

			writer=new StreamWriter(filePath,append);

			serializer.Serialize(writer,objectToWrite);
		}
		finally{
			if(writer!=null){
				writer.Close();
			}
		}
	}

	public static T ReadFromXmlFile<T>(string filePath) where T: new(){
		TextReader reader=null;

		try{
			var serializer=new XmlSerializer(typeof(T));

			reader=new StreamReader(filePath);

			//Do not resolve DTDs or external entities
			XmlReaderSettings settings=new XmlReaderSettings();
			settings.DtdProcessing=DtdProcessing.Prohibit;
			settings.XmlResolver=null;

			// The settings apply only because deserializing reads through this XmlReader. A
			// document containing a DTD throws.
			using(XmlReader xmlReader=XmlReader.Create(reader,settings)){
				return (T)serializer.Deserialize(xmlReader);
			}
		}
		finally{
			// This runs after the return value is produced, so the file is released on success and
			// on failure.
			if(reader!=null){
				reader.Close();
			}
		}
	}
}

[System.Serializable]
public class stages{
	[Tooltip("Stage id.")]
	public int stageId;
	[Space(10)]
	[Tooltip("The id of the node to be accessed upon entering the stage.")]
	public int startingNodeId;
}
