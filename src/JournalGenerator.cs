using UnityEngine;
using UnityEngine.UI;

//This script generates the text shown in the Journal screen.
public class JournalGenerator : MonoBehaviour
{
    public void gen()
    {
        // Reset first because the loop appends to the current text.
        ReferenceHolder.core.JournalText.GetComponent<Text>().text = string.Empty; //First we reset the text to an empty string.

        foreach(journal j in Database.core.journal)
        {
            Text t = ReferenceHolder.core.JournalText.GetComponent<Text>();
            // Each entry becomes one "name : entry" line in database order.
            t.text += j.name + " : " + j.entry + "\n";
        }
    }
}
