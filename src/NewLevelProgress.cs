/*
 * Holds the shooting difficulty levels and stage kinds, plus a nested ShootingLevel that counts
 * the stages of one level; the component itself is reached through a lazily created singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewLevelProgress : MonoBehaviour
{
    private static NewLevelProgress _newLevelProgress;

    public enum Levels
    {
        Rookie = 1,
        Challenger = 2,
        Pro = 3,
        ProPlus = 4,
        Master = 5,
    }

    public enum Stages
    {
        StandPosition,
        PronePosition
    }

    /// <summary>
    /// Creates the instance on its own object on first use instead of taking it from a scene object.
    /// </summary>
    public static NewLevelProgress Instance
    {
        get
        {

            // Unity's overloaded equality treats a destroyed component as null, so a fresh object
            // is made if the old one was destroyed, for example along with its scene.
            if (_newLevelProgress == null)
            {
                _newLevelProgress = new GameObject("NewLevelProgress").AddComponent<NewLevelProgress>();
            }

            return _newLevelProgress;
        }
    }

    public class ShootingLevel
    {
        public Levels Difficulty;
        public int StageCount;
        private int _currentStage;

        public ShootingLevel(int stageCount, Levels difficulty)
        {
            StageCount = stageCount;
            Difficulty = difficulty;
            _currentStage = 0;
        }

        /// <summary>
        /// This starts at 0 and each NewStage call adds one; this class never compares it with
        /// StageCount.
        /// </summary>
        public int CurrentStage { get { return _currentStage; } }

        public void NewStage()
        {
            _currentStage++;
        }

    }
}
