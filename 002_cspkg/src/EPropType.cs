/// <summary>
/// 道具大类，对应道具ID的前两位
/// </summary>
public enum EPropType
{
	/// <summary>
	/// The type equals the prop ID divided by 1000000; for example 21000023 / 1000000 = 21,
	/// EP_Book.
	/// </summary>
	EP_None = 0,
	EP_Soul = 20,		//武魂
	EP_Book = 21,		//武技书
	EP_Star = 22,		//星魂
	EP_DisposableProp = 24,	//其他道具
}
