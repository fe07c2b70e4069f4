/*
 * Sets a radial image's fill and, once the fill equals exactly 1, shows the ski UI and menu button
 * and hides its own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class RadialLevelLoading : MonoBehaviour
{
    public Image loadingBar;
    public GameObject SkiUI;
    public GameObject MenuButton;
    
    public void UpdateCurrentAmount(float newAmount)
    {
        loadingBar.fillAmount = newAmount;

        if(loadingBar.fillAmount == 1f)
        {
            MenuButton.SetActive(true);
            SkiUI.SetActive(true);
            this.gameObject.SetActive(false);
        }
    }
}
