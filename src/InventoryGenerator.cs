/*
 * Builds the inventory list from the Database items that are acquired with a quantity above zero,
 * and gives each entry a click handler. A plain click selects the item, marks it and opens the
 * use, examine and combine tool buttons. Pressing combine arms a mode in which the next clicked
 * item is matched against the selected item's combinations; a match creates the product and may
 * consume both inputs. Examine text and combine results share one panel that blocks item
 * interaction, entity interaction and movement until it closes. Update clears the combine mode
 * once the inventory is hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventoryGenerator : MonoBehaviour
{
    public GameObject itemPrefab;
    /// <summary>
    /// Set by a plain click and read as the primary item when combining.
    /// </summary>
    private items selectedItem;
    /// <summary>
    /// Turned on by the combine button and turned off after the next item click, after a rebuild's
    /// follow-up or when the inventory closes.
    /// </summary>
    private bool combining;

    public void gen()
    {
        GameObject content = ReferenceHolder.core.InventoryScrollViewContent;
        SupportFunctions.core.clear(content);
        // The old buttons are destroyed, so any earlier selection and its open tool menu no longer
        // match the list and are reset.
        selectedItem = null;
        ReferenceHolder.core.InventoryToolsObject.SetActive(false);

        foreach (items i in Database.core.items)
        {
            if (i.acquired && i.quantity > 0)
            {
                GameObject g = Instantiate(itemPrefab, content.transform);

                // The icon is used only if the meta index exists and lies inside itemsMeta; for
                // example, index 2 needs Count >= 3. Otherwise the prefab's own sprite stays.
                if (SupportFunctions.core.findItemMetaIndexById(i.id) != -1 && Database.core.itemsMeta.Count >= SupportFunctions.core.findItemMetaIndexById(i.id) + 1)
                {
                    g.GetComponent<Image>().sprite = Database.core.itemsMeta[SupportFunctions.core.findItemMetaIndexById(i.id)].icon;
                }

                // Child 1 of the prefab is expected to hold a Text, which shows the count as,
                // e.g., "x3".
                g.transform.GetChild(1).GetComponent<Text>().text = "x" + i.quantity;
                attachListener(i, g);
            }
        }

    }

    private void attachListener(items item, GameObject instance)
    {
        Button instanceButton = instance.GetComponent<Button>();
        // The lambda captures this item and its button, so each entry reports itself when clicked.
        instanceButton.onClick.AddListener(() => { listenerContent(item, instance); });
    }

    private void listenerContent(items item, GameObject instance)
    {
        if(!combining)
        {
            selectedItem = item;

            updateSelectedIcon(instance);
            setToolMenuListeners(item);

            ReferenceHolder.core.InventoryToolsObject.SetActive(true);

        }else{
            // The combinations belong to the selected (primary) item, and the clicked item is the
            // secondary. Only the first combination whose itemId matches is applied, because the
            // success path returns.
            foreach(combinations c in selectedItem.combinations)
            {
                if(c.itemId == item.id)
                {
                    items p = Database.core.items[SupportFunctions.core.findItemIndexById(c.productId)];
                    p.acquired = true;
                    // Each successful combine adds exactly one of the product.
                    p.quantity++;
                    combineText(p, true);
                    combining = false;

                    if(c.destroyPrimaryOnSuccess)
                    {
                        // A quantity of 1 falls to 0 and clears acquired, so gen() leaves the item
                        // out of the rebuilt list.
                        if(selectedItem.quantity > 1)
                        {
                            selectedItem.quantity--;
                        }else{
                            selectedItem.quantity = 0;
                            selectedItem.acquired = false;
                        }
                    }

                    if(c.destroySecondaryOnSuccess)
                    {
                        if(item.quantity > 1)
                        {
                            item.quantity--;
                        }else{
                            item.quantity = 0;
                            item.acquired = false;
                        }
                    }

                    // Rebuilding shows the new counts and removes used-up items; it also clears
                    // selectedItem and hides the tools.
                    gen();

                    return;

                }
            }

            // Reached only when no combination matched, so a failed combine still ends the mode
            // and shows "No result".
            if(combining)
            {
                combineText(null, false);
                combining = false;
            }
        }
    }

    private void combineText(items i, bool success)
    {
        // Child 0 of ExamineArea carries both the Text and the Button that closes or advances the
        // panel.
        GameObject examineArea = ReferenceHolder.core.ExamineArea.transform.GetChild(0).gameObject;

        if(success)
        {
            examineArea.GetComponent<Text>().text = "You made \"" + i.name + "\"";
        }else{
            examineArea.GetComponent<Text>().text = "No result";
        }

        // Clearing first stops leftover chainText or close handlers from an earlier examine from
        // firing as well.
        examineArea.GetComponent<Button>().onClick.RemoveAllListeners();
        examineArea.GetComponent<Button>().onClick.AddListener(delegate { examineClose();});
        
        ReferenceHolder.core.ExamineArea.SetActive(true);
        ItemInteractionManager.core.playerCanInteract = false;
        EntityInteractionManager.core.playerCanInteract = false;
        Movement.core.playerCanMove = false;
        
    }

    private void setToolMenuListeners(items item)
    {
        // Every tool button is cleared before new listeners are added; otherwise handlers for
        // earlier selections would pile up and act on old items.
        foreach (Transform t in ReferenceHolder.core.InventoryToolsObject.transform) { t.GetComponent<Button>().onClick.RemoveAllListeners(); }

        // The fixed child order is 0 use, 1 examine, 2 combine.
        Button useButton = ReferenceHolder.core.InventoryToolsObject.transform.GetChild(0).gameObject.GetComponent<Button>();
        Button examineButton = ReferenceHolder.core.InventoryToolsObject.transform.GetChild(1).gameObject.GetComponent<Button>();
        Button combineButton = ReferenceHolder.core.InventoryToolsObject.transform.GetChild(2).gameObject.GetComponent<Button>();

        // Calls the method named by useFunction on ItemActions with zero delay; an empty name does
        // nothing.
        useButton.onClick.AddListener(() => { if(item.useFunction.Length > 0) { ItemActions.core.Invoke(item.useFunction, 0f);}});

        examineButton.onClick.AddListener(() => { examineAction(item);});

        combineButton.onClick.AddListener(() => { combineAction(item);});
    }

    /// <summary>
    /// Shows the first examine line; each click on the panel then moves forward through chainText.
    /// With no lines, a single click closes the panel.
    /// </summary>
    private void examineAction(items item)
    {
        GameObject examineArea = ReferenceHolder.core.ExamineArea.transform.GetChild(0).gameObject;

        examineArea.GetComponent<Button>().onClick.RemoveAllListeners();

        if(item.examineText.Count > 0)
        {
            examineArea.GetComponent<Text>().text = item.examineText[0];
            examineArea.GetComponent<Button>().onClick.AddListener(
                () => { chainText(item.examineText, 1, examineArea);}
            );
        }else{
            examineArea.GetComponent<Text>().text = "I don't know anything about this item.";
            examineArea.GetComponent<Button>().onClick.AddListener(() => { examineClose(); });
        }


        ReferenceHolder.core.ExamineArea.SetActive(true);
        ItemInteractionManager.core.playerCanInteract = false;
        EntityInteractionManager.core.playerCanInteract = false;
        Movement.core.playerCanMove = false;
    }

    private void combineAction(items item)
    {
        // Only arms the mode; the actual combining happens in listenerContent on the next item
        // click.
        combining = true;
    }

    private void chainText(List<string> s, int nextIndex, GameObject examineArea)
    {
        examineArea.GetComponent<Button>().onClick.RemoveAllListeners();
        
        if(nextIndex >= s.Count)
        {
            examineClose();
        }else{

            examineArea.GetComponent<Text>().text = s[nextIndex];
            examineArea.GetComponent<Button>().onClick.AddListener(
                () => { chainText(s, nextIndex + 1, examineArea);}
            );

        }
    }

    /// <summary>
    /// Undoes the three locks set when the panel opened.
    /// </summary>
    private void examineClose()
    {
        ReferenceHolder.core.ExamineArea.SetActive(false);
        ItemInteractionManager.core.playerCanInteract = true;
        EntityInteractionManager.core.playerCanInteract = true;
        Movement.core.playerCanMove = true;
    }

    /// <summary>
    /// Child 2 of each entry is its selection marker. All markers are hidden first so that only the
    /// clicked entry shows one.
    /// </summary>
    private void updateSelectedIcon(GameObject selectedItemObject)
    {
        GameObject content = ReferenceHolder.core.InventoryScrollViewContent;

        foreach (Transform g in content.transform)
        {
            g.GetChild(2).gameObject.SetActive(false);
        }

        selectedItemObject.transform.GetChild(2).gameObject.SetActive(true);
    }

    private void Update()
    {
        // Without this, closing the inventory mid-combine would make the first click after
        // reopening count as a combine attempt.
        if(!ReferenceHolder.core.Inventory.activeSelf && combining)
        {
            combining = false;
        }
    }
}
