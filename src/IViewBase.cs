/// <summary>
/// 所有视图接口的基接口，本身不声明成员
/// </summary>
public interface IViewBase
{
}
