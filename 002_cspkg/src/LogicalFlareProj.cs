/// <summary>
/// On explosion, spawns a LogicalFlare at the landing point, living for lastFrame, and passes it to
/// EventCreateProjectileEffect listeners.
/// </summary>
public class LogicalFlareProj : LogicalProjectile
{
    public LogicalFlareProj()
    {
    }

    public override void CreateExplodeEffect()
    {
        LogicalFlare effect = LogicalWorld.Instance.CreateLifetimeActor(typeof (LogicalFlare), TargetPosition, lastFrame) as LogicalFlare;
        if (effect != null)
        {
            OnCreateProjectileEffect(effect);
        }
    }
}
