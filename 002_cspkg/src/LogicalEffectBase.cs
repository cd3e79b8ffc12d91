/// <summary>
/// Shared base for timed effect actors that take part in verification.
/// </summary>
public class LogicalEffectBase : LogicalLifetimeActor, ILogicalVerifiable {
	public LogicalEffectBase() : base() {
	}
}
