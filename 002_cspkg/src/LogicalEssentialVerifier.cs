/// <summary>
/// 数据校验器
/// </summary>
public class LogicalEssentialVerifier : LogicalVerifier {
    protected readonly EEssentialVerifierType verifierType;

    /// <summary>
    /// A private copy is taken in the constructor, so later changes to the caller's array are not
    /// seen; a null array throws there.
    /// </summary>
    protected readonly int[] intParams;

    public LogicalEssentialVerifier(int frameIndex, EEssentialVerifierType verifierType, int[] intParams) : base(frameIndex) {
        this.verifierType = verifierType;
		this.intParams = (int[])intParams.Clone();
	}

	public EEssentialVerifierType VerifierType {
		get {
			return verifierType;
		}
	}

	/// <summary>
	/// Returns the stored array itself, so callers can change its contents.
	/// </summary>
	public int[] IntParams {
		get {
			return intParams;
		}
	}
	
	public override string ToString() {
        return string.Format("[LogicalEssentialVerifier: FrameIndex={0}, VerifierType={1}]", FrameIndex, VerifierType);
    }
}
