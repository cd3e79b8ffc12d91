/// <summary>
/// 作战中的场景转换流程
/// </summary>
public enum EMatchStatus
{
	/// <summary>
	/// None is 0; NotBattle is 5.
	/// </summary>
	None,			//还没准备
	BeforeBattle,	//开始作战前读条
	InBattle,		//正在作战中
	Retreating,		//撤退中
	BattleEnded,	//作战结束
	NotBattle,		//非作战状态，一直为此状态
}
