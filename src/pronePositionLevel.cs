/// <summary>
/// The prone range's controller, on the main camera. Once the round is done and the reload has
/// run out, the shooter fades its music and loads the next leg.
/// </summary>
public class pronePositionLevel : RangeController
{
    private bool _leaving;

    protected override bool RoundDone
    {
        get { return raycastShootLvl1.instance.nextLevel; }
    }

    protected override void Shoot(int shootingType)
    {
        raycastShootLvl1.instance.shootRay(shootingType);
    }

    protected override void Update()
    {
        base.Update();

        if (RoundDone && reloadTime <= 0 && !_leaving)
        {
            _leaving = true;
            raycastShootLvl1.instance.StartCoroutine("fadeAudio");
        }
    }
}
