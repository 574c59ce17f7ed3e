using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single cell in the buff grid that shows one buff's icon and seconds remaining.
/// </summary>
public class BuffGridItem : MonoBehaviour
{
    public Text durationText;
    public Image buffIcon;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The caller formats the text; BuffUI passes rounded whole seconds.
    /// </summary>
    public void SetText(string textToShow)
    {
        durationText.text = textToShow;
    }

    public void SetBuffIcon(Sprite sprite)
    {
        buffIcon.sprite = sprite;
    }
}
