/*
 * Each frame writes every item's name and position from the item database into a TextMeshPro text.
 * Items at position -1 come first, then those at 0 or above.
 */
using DuloGames.UI;
using TMPro;
using UnityEngine;

public class DebugScript : MonoBehaviour
{

    public GameObject debugText;
    // Start is called before the first frame update
    void Start()
    {
        debug("This is a debug message");
    }

    // Update is called once per frame
    void Update()
    {
        
        var temp = "";
        UIItemDatabase db = UIItemDatabase.Instance;
        foreach (var item in db.items)
        {
            if (item.Position == -1)
            {
                temp = temp + item.Name + " [" + item.Position + "]\n";
            }
        }
        foreach (var item in db.items)
        {
            // Items with a negative position other than -1 appear in neither list.
            if (item.Position >= 0)
            {
                temp = temp + item.Name + " [" + item.Position + "]\n";
            }
        }
        debug(temp);
    }

    void debug(string value)
    {
        debugText.GetComponentInChildren<TextMeshProUGUI>().text = value;
    }
}
