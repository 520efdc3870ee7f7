/*
 * Defines serializable data for dialogue: nodes, the options they list, item additions and
 * removals, and pre-checks that can redirect flow. Unity's inspector shows these fields, and
 * XmlSerializer maps the simple node fields to XML attributes. Scene references, assets and every
 * list are XmlIgnore, so they exist only in the inspector data. Nodes, options and conditions
 * point at one another through integer ids rather than object references.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One dialogue step made of sections (talking, custom, options, stage, items, quests, conditions,
/// misc), each switched on by its own bool flag.
/// </summary>
[Serializable]
public class nodes
{

    //Global
    [Tooltip("Name of element in the list.")][XmlAttribute("elementName")] public string             ElementName;

    /// <summary>
    /// Target of goToNodeId, of option goToNodeId and of every condition redirect id, so it must be
    /// unique.
    /// </summary>
    [Space(10)] [Tooltip("A unique node id.")]  [XmlAttribute("nodeID")] public int nodeId;

    //Talking section

    [Space(10)][Tooltip("Should text be displayed ?")][XmlAttribute("displayText")] public bool displayText;
    /// <summary>
    /// XmlIgnore because a scene GameObject reference cannot be written as an attribute.
    /// </summary>
    [Space(10)][Tooltip("The coordinates of this gameObject will be used to spawn the speechBubble text prefab. Not required if player is talking.")][XmlIgnore]                                    public GameObject textTarget;
    [Space(10)][Tooltip("The text to be displayed.")][XmlAttribute("text")]                 public string text;
    [Space(10)][Tooltip("How long should the text be displayed for ?")][XmlAttribute("textDuration")]                   public float textDuration;
    [Space(10)][Tooltip("The text will be displayed until the player decides to skip it.")][XmlAttribute("waitForClick")]                public bool waitForClick;
    [Space(10)][Tooltip("Is player the one doing the talking ?")][XmlAttribute("playerIsTalking")]          public bool playerIsTalking;
    /// <summary>
    /// Per the tooltip, this matters only when playerIsTalking is false.
    /// </summary>
    [Space(10)][Tooltip("If the player is not the one talking, what is the id of the entity which is ?")][XmlAttribute("talkingEntityId")] public int talkingEntityId;

    //Custom section
    [Space(10)][Tooltip("Invoke custom functions from EntityCustomEvents.cs ?")][XmlAttribute("invokeCustomEvents")]    public bool invokeCustomEvents;
    /// <summary>
    /// Each string must exactly match a public method name on EntityCustomEvents, as that class's
    /// header requires.
    /// </summary>
    [Space(10)][Tooltip("A list of function names from EntityCustomEvents.cs to be invoked.")][XmlIgnore]                       public List<string> eventsToBeInvoked = new List<string>();
    [Space(10)][Tooltip("Play audio along with text ?")][XmlAttribute("playAudioWithText")]                         public bool playAudioWithText;
    /// <summary>
    /// An asset reference, so it is left out of XML like the other object fields.
    /// </summary>
    [Space(10)][Tooltip("AudioClip to be played.")][XmlIgnore]                                                      public AudioClip audio;
    /// <summary>
    /// The XML attribute is named goToNode, not goToNodeOnClick; XML files must use the attribute
    /// name.
    /// </summary>
    [Space(10)][Tooltip("The next node to be accessed. If there was no dialogue displayed beforehand, the next node will be loaded immediately.")][XmlAttribute("goToNode")]          public bool goToNodeOnClick;
    [Space(10)][Tooltip("The id of the next node to be loaded.")][XmlAttribute("goToNodeId")]                       public int goToNodeId;
    
    //Option section
    [Space(10)][Tooltip("Should options be displayed ?")][XmlAttribute("displayOptions")]           public bool displayOptions;
    /// <summary>
    /// Each entry refers to an options.optionId.
    /// </summary>
    [Space(10)][Tooltip("A list of options (their ids) to be displayed. Please make sure that the amount of options to be displayed does not exceed the option spawn points amount.")][XmlIgnore]   public List<int> optionsIds = new List<int>();
    
    //Stage section
    [Space(10)][Tooltip("A new entity stage id ?")][XmlAttribute("setNewStageId")]                      public bool setNewStageId;
    /// <summary>
    /// Used only when setNewStageId is on.
    /// </summary>
    [Space(10)][Tooltip("Id to be set.")][XmlAttribute("newStageId")]                       public int newStageId;
    
    //Item section
    [Space(10)][Tooltip("A list of item ids to add to the inventory.")][XmlIgnore]      public List<addItems> itemsToAdd = new List<addItems>();
    /// <summary>
    /// Each entry picks between removeAll and removeQuantity; see removeItems.
    /// </summary>
    [Space(10)][Tooltip("Item ids to be removed.")][XmlIgnore]                           public List<removeItems> itemsToRemove = new List<removeItems>();

    //Quest section
    [Space(10)][Tooltip("Ids of quests to get.")][XmlIgnore]                           public List<int> questsToGet = new List<int>();
    /// <summary>
    /// Like questsToGet, this holds quest ids rather than list indices.
    /// </summary>
    [Space(10)][Tooltip("Ids of quests to be completed.")][XmlIgnore]                           public List<int> questsToComplete = new List<int>();

    //Condition section
    [Space(10)][Tooltip("A list of conditions to be checked before allowing any other events.")][XmlIgnore]                           public List<condition> conditionsToCheck = new List<condition>();
    
    //Misc section
    [Space(10)][Tooltip("End dialogue on click. If there was no dialogue previously shown, the dialogue will end immediately.")][XmlAttribute("endDialogue")]                         public bool endDialogueOnClick;
    /// <summary>
    /// The level id and the two spawn coordinates below go with this flag. The spawn point is
    /// stored as two floats, each its own XML attribute.
    /// </summary>
    [Space(10)][Tooltip("Load Level ?")][XmlAttribute("loadLevel")]                                     public bool loadLevel;
    [Space(10)][Tooltip("ID of the level to load in the database.")][XmlAttribute("loadLevelId")]                         public int loadLevelId;
    [Space(10)][Tooltip("The X coordinate on which the player will spawn after loading.")][XmlAttribute("loadSpawnX")]               public float loadSpawnX;
    [Space(10)][Tooltip("The Y coordinate on which the player will spawn after loading.")][XmlAttribute("loadSpawnY")]               public float loadSpawnY;
}

/// <summary>
/// A clickable reply shown when a node sets displayOptions, and found through optionsIds.
/// </summary>
[Serializable]
public class options
{
    /// <summary>
    /// Must be unique, because nodes refer to options by this id alone.
    /// </summary>
    [Space(10)][Tooltip("A unique option id.")]public int optionId;
    [Space(10)][Tooltip("Option text.")]public string optionText;
    [Space(10)][Tooltip("Go to node on option click.")]public bool goToNodeOnClick;
    /// <summary>
    /// Used only when goToNodeOnClick is on.
    /// </summary>
    [Space(10)][Tooltip("Node id.")]public int goToNodeId;

    /// <summary>
    /// Hidden from the inspector, since this is runtime state rather than authored data.
    /// </summary>
    [HideInInspector] public bool selected;
}

[Serializable]
public class removeItems
{
    /// <summary>
    /// An item id as stored in the Database, not an index into its list.
    /// </summary>
    [Tooltip("Id of item to remove.")] public int itemId;
    /// <summary>
    /// Set this or removeQuantity to pick between removing the whole stack and removing part of it.
    /// </summary>
    [Space(10)][Tooltip("Remove the item completely.")]  public bool removeAll;
    [Space(10)][Tooltip("Remove a certain quantity of the item ?")] public bool removeQuantity;
    /// <summary>
    /// Read together with removeQuantity.
    /// </summary>
    [Space(10)][Tooltip("Quantity to remove.")]  public int quantityToRemove;
}

[Serializable]
public class addItems
{
    [Tooltip("Item id.")] public int itemId;
    /// <summary>
    /// The initializer makes 1 the default when an entry is constructed in code.
    /// </summary>
    [Space(10)][Tooltip("Add x? of this item to inventory.")] public int quantityToAdd = 1;
}

/// <summary>
/// Four independent checks. Each has its own flag, its own id and its own node to redirect to if
/// the check fails.
/// </summary>
[Serializable]
public class condition
{
    //Quest related
    [Tooltip("Check if player has obtained a certain quest ?")]       public bool checkQuestExists;
    /// <summary>
    /// Checked only when checkQuestExists is on.
    /// </summary>
    [Space(10)][Tooltip("The id of the quest to be checked.")] public int questExistsId;
    /// <summary>
    /// A nodeId to jump to instead of continuing the current node.
    /// </summary>
    [Space(10)][Tooltip("The id of the node to be accessed if check fails.")] public int redirectNodeIfExistsFails;

    
    [Space(10)][Tooltip("Has the quest been completed ?")]    public bool checkQuestCompleted;
    /// <summary>
    /// Checked only when checkQuestCompleted is on.
    /// </summary>
    [Space(10)][Tooltip("The id of the quest to be checked.")] public int questCompletedId;
    /// <summary>
    /// A nodeId used when the quest is not completed.
    /// </summary>
    [Space(10)][Tooltip("The id of the node to be accessed if check fails.")] public int redirectNodeIfCompletedFails;


    //Item related
    [Space(10)][Tooltip("Check if player has a specific item.")]       public bool checkItemAcquired;
    /// <summary>
    /// An item id, used only when checkItemAcquired is on.
    /// </summary>
    [Space(10)][Tooltip("Id of the item to be checked.")] public int acquiredItemId;
    /// <summary>
    /// A nodeId used when the item has not been acquired.
    /// </summary>
    [Space(10)][Tooltip("The id of the node to be accessed if check fails.")] public int redirectNodeIfAcquiredFails;


    
    [Space(10)][Tooltip("Check for a specific item quantity.")]    public bool checkItemQuantity;
    /// <summary>
    /// Kept separate from acquiredItemId, so the two item checks can target different items.
    /// </summary>
    [Space(10)][Tooltip("Id of item.")] public int quantityItemId;
    /// <summary>
    /// Per the tooltip, this is a minimum: a count at or above it passes.
    /// </summary>
    [Space(10)][Tooltip("Minimum amount of item required.")] public int requiredQuantity;
    /// <summary>
    /// A nodeId used when the quantity falls short.
    /// </summary>
    [Space(10)][Tooltip("The id of the node to be accessed if check fails.")] public int redirectNodeIfQuantityFails;
}
