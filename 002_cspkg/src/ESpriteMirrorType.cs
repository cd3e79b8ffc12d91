/// <summary>
/// SMT_Right is 0 and so is the default value; SMT_Left is 1.
/// </summary>
public enum ESpriteMirrorType
{
	SMT_Right,
	SMT_Left,
}
