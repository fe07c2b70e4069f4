using UnityEngine;
using UnityEngine.UI;

public class NewLevelProgress1 : MonoBehaviour {

    public SpriteRenderer stage1;
    public SpriteRenderer stage2;
    public SpriteRenderer stage3;
    public SpriteRenderer stage4;

    public Sprite halfDone;
    public Sprite done;

    private enum Stages
    {
        /// <summary>
        /// Numbering starts at one to match the stage renderers stage1 to stage4.
        /// </summary>
        One = 1,
        Two,
        Three,
        Four,
    }
}
