/// <summary>
/// 游戏相关临时数据
/// </summary>
public class TempDataClass 
{
   
}
