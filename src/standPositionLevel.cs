/// <summary>
/// The standing range's controller, on the main camera; the shooter's own OnGUI ends its rounds.
/// </summary>
public class standPositionLevel : RangeController
{
    protected override bool RoundDone
    {
        get { return raycastShoot.instance.nextLevel; }
    }

    protected override void Shoot(int shootingType)
    {
        raycastShoot.instance.shootRay(shootingType);
    }
}
