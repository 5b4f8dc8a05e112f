/*
 * Static helpers that scale immediate-mode GUI from the 1360 x 768 reference to the real screen,
 * and that quit the application.
 */
using UnityEngine;

/// <summary>
/// アプリケーション全体に関わる処理
/// </summary>
public static class AppWrapper
{
	// GUI を組んだ基準の画面サイズ
	const float gui_width_g = 1360.0f;
	const float gui_height_g = 768.0f;

	// GUI.matrix を基準サイズから画面サイズへ拡縮し、元の行列を返す
	public static Matrix4x4 SetupGUIMatrix()
	{
		Matrix4x4 old_matrix = GUI.matrix;
		// Example: a 2720 x 1536 screen gives a scale of 2 on both axes.
		GUI.matrix = Matrix4x4.Scale( new Vector3( Screen.width / gui_width_g, Screen.height / gui_height_g, 1.0f ) );
		return old_matrix;
	}

	public static void ResumeGUIMatrix( Matrix4x4 matrix )
	{
		GUI.matrix = matrix;
	}

	public static void Quit()
	{
		Application.Quit();
	}
}
