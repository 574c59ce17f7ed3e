using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded ads that grant one life when watched to the end.
/// </summary>
public class AdLogic : MonoBehaviour, IUnityAdsListener
{
    //GameObject to disable if no ads
    public GameObject adButton;

    public bool testMode = true;

    //Ads
    private string gameId = null;
    public string myPlacementId = "rewardedVideo";

    void Start()
    {
        // With no game id, ads never initialise and the ad button is hidden.
        if (gameId != null)
        {
            Advertisement.AddListener(this);
            Advertisement.Initialize(gameId, testMode);
        }
        else
        {
            adButton.SetActive(false);
        }
        
        
    }

    public void RemoveListener()
    {
        if (gameId != null)
        {
            Advertisement.RemoveListener(this);
        }
    }

    // Implement a method to execute when the user clicks the button.
    public void ShowRewardedVideo()
    {
        if (gameId != null)
        {
            Advertisement.Show(myPlacementId);
        }
    }

    // Implement IUnityAdsListener interface methods:
    public void OnUnityAdsReady(string placementId)
    {

    }

    public void OnUnityAdsDidFinish(string placementId, ShowResult showResult)
    {
        // Define logic to run after the player finishes viewing the rewarded ad.
        if (showResult == ShowResult.Finished)
        {
            // Reward the player. Do not trust this code in a production environment because it can be easily hacked.
            Debug.Log("User finished wathing the ad.");
            // Only a finished ad gives a life; skipped or failed ones give nothing.
            Locator.GetLifeLogic().GiveLife(1);
        }
        else if (showResult == ShowResult.Skipped)
        {
            Debug.Log("User skipped watching ad, don't give any life");
        }
        else if (showResult == ShowResult.Failed)
        {
            Debug.LogWarning("The ad did not finish due to an error.");
        }
        

        // Make sure the dialog is closed
        if (Locator.GetUIHandler().IsStartCanvasShowing())
        {
            Locator.GetUIHandler().HideRetryDialog();
        }
        
    }

    public void OnUnityAdsDidError(string message)
    {
    }

    public void OnUnityAdsDidStart(string placementId)
    {
        // Optional actions to take when the end-users triggers an ad.
    }
}
