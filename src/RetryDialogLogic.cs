/*
 * Keeps the retry dialog up to date while it is open. The text shows the remaining lives and the
 * time to the next life, and the retry button works only when lives are above zero.
 */
using UnityEngine;
using UnityEngine.UI;
using DuloGames.UI;

public class RetryDialogLogic : MonoBehaviour
{
    public Text retryText;
    public UIWindow retryUIWindow;
    public Button retryButton;

    void Start()
    { }

    void Update()
    {
        // Nothing is rebuilt while the window is closed, so the text catches up on the first frame
        // after it opens.
        if (retryUIWindow.IsOpen)
        {
            int lives = Locator.GetPlayerCharacterData().lives;
            string timeLeft = Locator.GetLifeLogic().timeLeftStringRepresentation;
            retryText.text = "You have " + lives + " lives left"
                + "\nNew life in " + timeLeft
                + "\nDo you want to try again ? ";

            if (lives > 0)
            {
                retryButton.interactable = true;
            }
            else
            {
                retryButton.interactable = false;
            }
        }
    }
}
