using UnityEngine;

/// <summary>
/// Shows the shield object only while buff 5 is active on the player.
/// </summary>
public class ShieldEffect : MonoBehaviour
{ 
    public GameObject shield; 
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame 
    void Update()
    {
        // Enable and disable shield on on and off switch!
        if(Locator.GetPlayerCharacterData().HasBuffActive(5)){
            // Only switches when the state changes, so there is no SetActive or log every frame.
            if(!shield.activeSelf){
                Debug.Log("Activating shield");
                shield.SetActive(true);
            }
        }else {
            if(shield.activeSelf){
                Debug.Log("Disabling shield");
                shield.SetActive(false);
            }
        }
    }
}
