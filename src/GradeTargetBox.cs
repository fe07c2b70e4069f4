using UnityEngine;

/// <summary>
/// On the results board: the grade box for a newly reached stage, or the results.
/// </summary>
public class GradeTargetBox : MonoBehaviour
{
    public GameObject GradeBox;
    public GameObject ResultUi;

    /// <summary>
    /// Also records that the next stage's box was shown, so it shows once.
    /// </summary>
    public void ShowGradeBox()
    {
        GradeBox.SetActive(true);
        ResultUi.SetActive(false);

        switch (Progression.PlayerCurrentStage + 1)
        {
            case Progression.Stages.Challenger:
                PlayerPrefs.SetInt("mediumLevel", 1);
                break;
            case Progression.Stages.Pro:
                PlayerPrefs.SetInt("proLevel", 1);
                break;
            case Progression.Stages.ProPlus:
                PlayerPrefs.SetInt("proplusLevel", 1);
                break;
            case Progression.Stages.Master:
                PlayerPrefs.SetInt("masterLevel", 1);
                break;
        }
    }

    public void ShowResultUi()
    {
        GradeBox.SetActive(false);
        ResultUi.SetActive(true);
    }
}
