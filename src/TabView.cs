/*
 * Highlights the clicked tab in a tab strip: every listed tab image is first dimmed to mid grey,
 * then the clicked image is set to full white.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TabView : MonoBehaviour {
    
    [System.Serializable]
    public class TabViewItem
    {
        public Image TabWindow;
        public Image TabTab;
    }

    public List<TabViewItem> TabViewItems;

    /// <summary>
    /// Darkens each tab when other clicked.
    /// </summary>
    /// <param name="clickedImage">The clicked image.</param>
    public void HandleTabView(Image clickedImage)
    {
        for(int i = 0; i < TabViewItems.Count; i++)
        {
            TabViewItems[i].TabTab.color = new Color(0.58f, 0.58f, 0.58f, 1);
        }

        // Runs after the loop so the clicked image stays white even when it is also one of the
        // listed tabs.
        clickedImage.color = new Color(1, 1, 1, 1);
    }
}
