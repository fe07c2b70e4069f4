/*
 * Builds the saved-results list. For each of the five stages, in a fixed order, it reads one
 * PlayerPrefs string per level slot and skips empty slots. For each remaining one it spawns a
 * ListEntry under this object and fills its six fields from the underscore-separated parts.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewUserResultMenu : MonoBehaviour
{
    public GameObject ListEntry;


    // Use this for initialization
    void Start ()
    {
        PopulateList();
    }

    private void PopulateList()
    {
        var results = new List<string>();

        results.AddRange(GetStatistics(Progression.Stages.Rookie));
        results.AddRange(GetStatistics(Progression.Stages.Challenger));
        results.AddRange(GetStatistics(Progression.Stages.Pro));
        results.AddRange(GetStatistics(Progression.Stages.ProPlus));
        results.AddRange(GetStatistics(Progression.Stages.Master));


        // This is the vertical position of the next entry; the first sits at y = 6 and each
        // following one 3 units lower, giving 6, 3, 0, -3 and so on.
        int index = 6;

        foreach (string result in results)
        {
            if (!result.Equals(string.Empty))
            {
                Debug.Log(result);
            }
        }


        foreach (string result in results)
        {
            if (result.Equals(string.Empty))
            {
                continue;
            }
            GameObject newEntry = (GameObject)Instantiate(ListEntry, new Vector3(1.7f, 0f, 0f) , Quaternion.identity);
            newEntry.transform.parent = transform;
            // Setting the parent keeps the world position, so the position is set afterwards, in
            // world space.
            newEntry.transform.position = new Vector3(1.7f, index, 0f);
            UserResultListEntry entryResult = newEntry.GetComponent<UserResultListEntry>();

            // Parts are read by position as name, level, date, rank, time and faults; a string
            // with fewer than six parts makes the indexing below throw.
            string[] res = result.Split('_');


            entryResult.SetName(res[0]);
            entryResult.SetLevel(res[1]);
            entryResult.SetDate(res[2]);
            entryResult.SetRank(res[3]);
            entryResult.SetTime(res[4]);
            entryResult.SetFaults(res[5]);
            index = index - 3;
        }
    }


    private string[] GetStatistics(Progression.Stages stage)
    {
        string[] stats = new string[Progression.GetLevels(stage)];
        for (int i = 0; i < stats.Length ; i++)
        {
            // The key is "stats_" followed by the stage's string form and the 1-based slot number;
            // a missing key becomes an empty string, which PopulateList skips.
            stats[i] = PlayerPrefs.HasKey("stats_" + stage + (i + 1)) ? PlayerPrefs.GetString("stats_" + stage + (i + 1)) : string.Empty;
            Debug.Log("stats_" + stage + (i + 1));
        }
        return stats;
    }
};
