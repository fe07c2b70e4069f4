/*
 * Shows one content panel by hiding every listed panel and then activating the given one; a panel
 * named Coins also reports a shop opening to analytics.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabViewControl : MonoBehaviour {

    public GameObject[] ContentPanels;

    //handle correct panels being active
    public void EnableContentPanel(GameObject contentPanel)
    {
        foreach (GameObject go in ContentPanels)
        {
            go.SetActive(false);
        }

        contentPanel.SetActive(true);
        if (contentPanel.name == "Coins")
        {
            AnalyticManager.OpensRMShop($"menuShop");
        }
    }
}
