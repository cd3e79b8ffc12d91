/// <summary>
/// Two gesture kinds: Drag is 0 and Press is 1.
/// </summary>
public enum EGestureType
{
	Drag,
	Press
}
