/*
 * GameObject helpers that fetch a component with error logging, create or adopt children by
 * setting the transform parent, and set a TextMesh's text.
 */
using UnityEngine;

public static class ExtensionGameObject
{
	/// <summary>
	///  コンポーネントを安全に取得する
	/// </summary>
	public static T GetSafeComponent<T>(this GameObject obj) where T : Component
	{
		if(obj == null)
		{
			// Logged through this program's Debug class, so these errors appear only in debug
			// builds.
			Debug.LogError("Expected to call gameobject but found null");
			return null;
		}
		T component = obj.GetComponent<T>();
		if(component == null)
		{
			Debug.LogError(string.Concat(new object[]
			{
				"Expected to find component of type ",
				typeof(T),
				" but found none"
			}), obj);
		}
		return component;
	}
	
	public static GameObject CreateChild(this GameObject obj, string name)
	{
		// The nested initializer sets transform.parent on the new object.
		return new GameObject(name)
		{
			transform = 
			{ 
				parent = obj.transform 
			} 
		};
	}

	public static void AddChild(this GameObject obj,GameObject childGameObject)
	{
		childGameObject.transform.parent = obj.transform; 
	}

	public static void SetText(this GameObject obj, string text)
	{
		TextMesh textMesh = obj.GetSafeComponent<TextMesh> ();
		
		if (textMesh != null) { 
			textMesh.text = text;
		}
	}
}
