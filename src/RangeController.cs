using UnityEngine;

/// <summary>
/// The part the two ranges share: a round starts with no hits and no shots, and a mouse press,
/// once reloadTime has run out, counts a shot and fires the range's shooter.
/// </summary>
public abstract class RangeController : MonoBehaviour
{
    public float reloadTime;
    /// <summary>
    /// The short reload after a shot; the shooter sets a longer one when the round is done.
    /// </summary>
    public float shotReloadTime = 0.25f;

    protected abstract bool RoundDone { get; }

    protected abstract void Shoot(int shootingType);

    protected virtual void Start()
    {
        Counter.roundHits = 0;
        Counter.shots = 0;
    }

    protected virtual void Update()
    {
        reloadTime -= Time.deltaTime;

        if (Input.GetMouseButtonDown(0) && reloadTime <= 0 && !RoundDone)
        {
            Counter.shots++;
            reloadTime = shotReloadTime;
            // Gun 2 fires a spread of pellets, every other gun one shot.
            Shoot(PlayerPrefs.GetInt("selectedGun") == 2 ? 2 : 1);
        }
    }
}
