/// <summary>
/// 用于 ListBetter 中的单元数据：an adapter hands it to an IListBetterView, which casts it to its
/// own data class.
/// </summary>
public interface IListBetterData
{
}
