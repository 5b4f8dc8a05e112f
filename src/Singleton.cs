/// <summary>
/// 最初に使われた時に生成される唯一のインスタンス
/// </summary>
public class Singleton<T> where T : class, new()
{
	static T instance_g = null;

	/// <summary>
	/// Created lazily on first access with the parameterless constructor that the new() constraint
	/// requires.
	/// </summary>
	public static T Instance {
		get {
			if ( instance_g == null ) {
				instance_g = new T();
			}
			return instance_g;
		}
	}
}
