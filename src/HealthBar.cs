using UnityEngine;

/// <summary>
/// Fills the health bar from hp / maxHp each frame.
/// </summary>
public class HealthBar : MonoBehaviour
{
    public GameObject healthBar;
    public GameObject background;
    private CharacterData data;
    // Start is called before the first frame update
    void Start()
    {
        data = gameObject.GetComponent<CharacterData>();
    }

    // Update is called once per frame
    void Update()
    {
        if (healthBar != null)
        {
            // If maxHp is 0, dividing gives NaN or infinity.
            healthBar.GetComponent<DuloGames.UI.UIProgressBar>().fillAmount = (data.hp / data.maxHp);
        }
    }

    /// <summary>
    /// After destruction the null check in Update stops further updates.
    /// </summary>
    public void HideHealthBar()
    {
        Destroy(healthBar);
        Destroy(background);
    }
}
