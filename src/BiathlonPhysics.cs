using UnityEngine;

public static class BiathlonPhysics
{
    /// <summary>
    /// Forward speed on a slope, from two track points where x is the height and y is z: a rise
    /// slows the skier and a drop speeds them up, within half and one and a half times speed.
    /// </summary>
    public static float CalculateHillForwardVelocity(Vector2 here, Vector2 ahead, float speed)
    {
        float slope = (ahead.x - here.x) / (ahead.y - here.y);
        return speed * Mathf.Clamp(1f - slope, 0.5f, 1.5f);
    }

    /// <summary>
    /// Moves z by speed per second. Unless jumping, the skier rides one unit above the track, half
    /// a unit while ducking, and falls no further.
    /// </summary>
    public static void MoveObjectForwardOnTrack(Transform skier, float speed, bool isJumping, bool isDucking)
    {
        Vector3 position = skier.position;
        position.z += speed * Time.deltaTime;

        if (!isJumping)
        {
            position.y = BiathlonNoise.GetTrackHeightValue(position.z) + (isDucking ? 0.5f : 1f);

            Rigidbody body = skier.GetComponent<Rigidbody>();
            body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
        }

        skier.position = position;
    }
}
