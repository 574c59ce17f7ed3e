using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Steps through an NPC's lines; the call after the last line closes the dialog.
/// </summary>
public class Conversation : MonoBehaviour
{
    public string[] messages;
    public Text messageText;
    public GameObject dialog;

    private int nextMessage;

    public void ShowNextMessage()
    {
        if (messages != null && nextMessage < messages.Length)
        {
            messageText.text = messages[nextMessage];
            nextMessage++;
        }
        else
        {
            // Starts over if the dialog is opened again.
            nextMessage = 0;
            dialog.SetActive(false);
        }
    }
}
