using UnityEngine;
using UnityEngine.UI;

public class SkiProgressBar : MonoBehaviour {

    //gameobjects for turning onand off the correct progress bar UI
    public GameObject ProgressBar2;
    public GameObject ProgressBar4;
    public GameObject ProgressBar6; //no visible object, just variable
    GameObject _activeProgressbar;

    //grab the correct performance bar UI from progression scripts shooting count.

    public Image[] Icons;

    public Image[] ProgressBars;

    public Color InCompletedColor;
    public Color CompletedColor;

    // Use this for initialization
    void Start () {
        if (Progression.GetShootingPoints(Progression.PlayerCurrentStage) == 2)
        {
            _activeProgressbar = ProgressBar2;
        } else if (Progression.GetShootingPoints(Progression.PlayerCurrentStage) == 4)
        {
            _activeProgressbar = ProgressBar4;
        } else
        {
            _activeProgressbar = ProgressBar6;
        }
        _activeProgressbar.SetActive(true);
        SetIncompletedAll();
    }

    public void SetCompleted(int barId, int iconId)
    {

        //if the corresponding bar Id image (circle in the game) turns crimson, the player has currently completed the corresponding gateset.
        if (_activeProgressbar == null)
        {
            return;
        }

        // A negative iconId leaves the circle unchanged and updates only the bar.
        if (iconId >= 0)
        {
            _activeProgressbar.GetComponent<SkiProgressbarComponent>().CircleImages[barId].color = CompletedColor;
        }
        _activeProgressbar.GetComponent<SkiProgressbarComponent>().ProgressbarImages[barId].color = CompletedColor;
        _activeProgressbar.GetComponent<SkiProgressbarComponent>().ProgressbarImages[barId].fillAmount = 1;
    }

    //resets all colors back to incompleted (this primarily happens when player fails the level and gets sent to the start point)
    public void SetIncompletedAll()
    {
        //logic for resetting all icons back to the incomplete state (gray)
        if (_activeProgressbar == null)
        {
            return;
        }

        foreach (Image m in _activeProgressbar.GetComponent<SkiProgressbarComponent>().CircleImages)
        {
            m.color = InCompletedColor;
        }

        //logic for resetting all progressbars back to the incomplete state (gray)
        foreach (Image m in _activeProgressbar.GetComponent<SkiProgressbarComponent>().ProgressbarImages)
        {
            m.color = InCompletedColor;
            m.fillAmount = 0;
        }
    }

    //set a progression bar that corresponds to the current task the player is completing
    public void IncrementProgress(int barId, float amount)
    {
        if(_activeProgressbar == null)
        {
            return;
        }
        _activeProgressbar.GetComponent<SkiProgressbarComponent>().ProgressbarImages[barId].color = CompletedColor;
        _activeProgressbar.GetComponent<SkiProgressbarComponent>().ProgressbarImages[barId].fillAmount = amount;
    }

    //set the icon corresponding to the shoot obstacle zone the player is currently in corresponding color
    public void IncrementIcon(int iconId, bool completed)
    {
        if (_activeProgressbar == null)
        {
            return;
        }

        // This colours the progress bar image at iconId, not the circle.
        if (completed)
        {
            _activeProgressbar.GetComponent<SkiProgressbarComponent>().ProgressbarImages[iconId].color = CompletedColor;
        }
        else
        {
            _activeProgressbar.GetComponent<SkiProgressbarComponent>().ProgressbarImages[iconId].color = InCompletedColor;
        }
    }

    /// <summary>
    /// PlayerCurrentShooting is 1-based. Bars before the current one are filled, and the current
    /// bar gets the partial amount. At 0, the index becomes -1 and throws.
    /// </summary>
    public void UpdateProgressBar(float amount)
    {
        //logic goes like this:
        //we have player current task ([0][1][2] in some given amount of bars)
        //we can infer from it what the remaining progress bar at that point should show
        //if there are [0][1][2], only the two first bars should be green by the time the last task is completed
        //we then increment only the final value, 0 until it is completed and then we get the icon to the current state

        //set corresponding to player current progress
        for(int i = 0; i < Progression.PlayerCurrentShooting-1; i++)
        {
            SetCompleted(i, i); //feels pretty bad
        }

        //update new progress that is completed
        IncrementProgress(Progression.PlayerCurrentShooting-1, amount);
    }
}
