using UnityEngine;

/// <summary>
/// Added to a coin by the magnet booster: the coin flies to the player.
/// </summary>
public class CoinMagnetBooster : MonoBehaviour
{
    private bool _moving;

    public void StartMovingTowardsPlayer()
    {
        _moving = true;
    }

    void Update()
    {
        if (!_moving)
            return;

        transform.position = Vector3.MoveTowards(transform.position, BoosterHandler.Instance.transform.position,
            BoosterHandler.Instance.magnetSpeed * Time.deltaTime);
    }
}
