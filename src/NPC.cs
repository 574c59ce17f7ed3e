using UnityEngine;

class NPC : MonoBehaviour
{
    public string DIALOG_SHOWN = "DIALOG_SHOWN_";
    public float timeBeforeDialogShows;
    public bool onlyShowFirstTime = true;
    public Conversation conversation;
    public GameObject dialog;
    public int DIALOG_ID = 1;

    // Start is called before the first frame update
    public void Start()
    {
        // The flag is written when the dialog shows, so leaving before the delay ends shows it on
        // the next visit; without onlyShowFirstTime it shows on every visit.
        if (!onlyShowFirstTime || PlayerPrefs.GetInt(DIALOG_SHOWN + DIALOG_ID, 0) == 0)
        {
            Invoke("ShowDialog", timeBeforeDialogShows);
        }
    }

    public void ShowDialog()
    {
        dialog.SetActive(true);
        PlayerPrefs.SetInt(DIALOG_SHOWN + DIALOG_ID, 1);
        conversation.ShowNextMessage();
    }
}
