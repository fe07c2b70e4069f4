/*
 * UpdateStages compares Counter.roundCounter with the enum values 1 to 4. For example, a count of
 * 2 marks stage1 and stage2 as done and leaves stage3 and stage4 as they were.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelProgress : MonoBehaviour {

    public SpriteRenderer stage1;
    public SpriteRenderer stage2;
    public SpriteRenderer stage3;
    public SpriteRenderer stage4;

    public Sprite halfDone;
    public Sprite done;

    private enum Stages
    {
        /// <summary>
        /// The enum starts at 1, so each value equals the number of rounds needed to complete that
        /// stage.
        /// </summary>
        One = 1,
        Two,
        Three,
        Four,
    }

    /// <summary>
    /// Marks the stage of every round shot so far (Counter.roundCounter) as done.
    /// </summary>
    public void UpdateStages()
    {
        if (Counter.roundCounter >= (int)Stages.One) stage1.sprite = done;
        if (Counter.roundCounter >= (int)Stages.Two) stage2.sprite = done;
        if (Counter.roundCounter >= (int)Stages.Three) stage3.sprite = done;
        if (Counter.roundCounter >= (int)Stages.Four) stage4.sprite = done;
    }
}
