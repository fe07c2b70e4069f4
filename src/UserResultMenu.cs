using UnityEngine;

/// <summary>
/// Switches the saved results screen between the results list and the shot statistics.
/// </summary>
public class UserResultMenu : MonoBehaviour
{
    public GameObject ResultList;
    public GameObject Statistics;
    public TextMesh StatisticsText;

    public void ResultView()
    {
        ResultList.SetActive(true);
        Statistics.SetActive(false);
    }

    public void StatisticsView()
    {
        ResultList.SetActive(false);
        Statistics.SetActive(true);
        StatisticsText.text = "Shots hit: " + PlayerPrefs.GetInt("shotsHit") + "\nToday: " + PlayerPrefs.GetInt(ShotCounterToday.TodayKey);
    }
}
