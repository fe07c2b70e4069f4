/*
 * Fills one leaderboard row's position, name, faults and time texts, and tints the row when its
 * name matches the stored username.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class NewListEntry : MonoBehaviour { 
    
        public Text PositionText;
        public Text NameText;
        public Text FaultsText;
        public Text TimeText;
        public Image Background;
        public Color PlayerColor;

        public void SetValues(int position, string name, int faults, string time)
        {
            PositionText.text = position.ToString();
            NameText.text = name;
            FaultsText.text = faults.ToString();
            TimeText.text = time;

            // Only matching rows are tinted; other rows keep whatever background colour they
            // already have.
            if (name == PlayerPrefs.GetString("Username"))
            {
                Background.color = PlayerColor;
            }
        }
    }
}
