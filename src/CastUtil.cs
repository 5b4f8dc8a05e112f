/// <summary>
/// 文字列から数値への変換。数値でなければ 0
/// </summary>
public static class CastUtil
{
	/// <summary>
	/// TryParse sets value to 0 on failure, so null or "abc" gives 0.
	/// </summary>
	public static int GetInt( string str )
	{
		int value;
		int.TryParse( str, out value );
		return value;
	}

	public static int ToInt( this string str )
	{
		return GetInt( str );
	}
}
