using UnityEngine;


public static class ExtensionVector3
{
	/// <summary>
	/// 文字列変換
	/// </summary>
	/// <returns>文字列.</returns>
	/// <param name="vector">Vector.</param>
	public static string ToString(this Vector3 vector)
	{
		return "{x:" + vector.x + ", y:" + vector.y + ", z:" + vector.z + "}";
	}
}
