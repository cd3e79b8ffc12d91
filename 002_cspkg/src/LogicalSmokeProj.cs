/// <summary>
/// On explosion, spawns a LogicalSmoke at the landing point, living for lastFrame, and passes it to
/// effect listeners.
/// </summary>
public class LogicalSmokeProj : LogicalProjectile
{
    public LogicalSmokeProj()
    {
    }

    public override void CreateExplodeEffect()
    {
        LogicalSmoke effect = LogicalWorld.Instance.CreateLifetimeActor(typeof (LogicalSmoke), TargetPosition, lastFrame) as LogicalSmoke;
        if (effect != null)
        {
            OnCreateProjectileEffect(effect);
        }
    }
}
