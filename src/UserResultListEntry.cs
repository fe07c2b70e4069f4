/*
 * Each setter copies its string unchanged into one TextMesh, so callers must format the text
 * beforehand. A setter whose field is unassigned throws.
 */
using UnityEngine;

/// <summary>
/// One saved result's row.
/// </summary>
public class UserResultListEntry : MonoBehaviour
{
    public TextMesh NameText;
    public TextMesh LevelText;
    public TextMesh DateText;
    public TextMesh RankText;
    public TextMesh TimeText;
    public TextMesh FaultsText;

    public void SetName(string value)
    {
        NameText.text = value;
    }

    public void SetLevel(string value)
    {
        LevelText.text = value;
    }

    public void SetDate(string value)
    {
        DateText.text = value;
    }

    public void SetRank(string value)
    {
        RankText.text = value;
    }

    public void SetTime(string value)
    {
        TimeText.text = value;
    }

    public void SetFaults(string value)
    {
        FaultsText.text = value;
    }
}
