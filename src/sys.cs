/// <summary>
/// 全局入口。sys.app 是唯一的 main_game，由它启动时设置。
/// </summary>
public class sys {
	public static main_game app;
}
