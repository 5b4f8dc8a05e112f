/*
 * Runs the built scene headless as a command-line player: Main reads options, builds the scene and
 * then reads commands from standard input. Do maps each command to a tap or a press-and-release on
 * one of the scene's buttons, and RunUntilIdle then advances fixed 1/60 s frames through Host
 * until coroutines and tweens settle. After each command Screen prints the active canvas tree as
 * indented lines of text and sprite names. A button is acted on only when Reachable says a real
 * tap could hit it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// ホスト: 1/60 秒のフレームを回し、標準入力のコマンドをタップに変え、画面(文字とスプライト名)を表示する
/// </summary>
public class Player
{
	const float frame_g = 1.0f / 60.0f;
	const float min_run_g = 1.0f;		// コマンドの後に最低限進める時間(FsmGameOver は Update で 0.5 秒待つ)
	/// <summary>
	/// Caps one settle at 60 / (1/60) = 3600 frames.
	/// </summary>
	const float max_run_g = 60.0f;

	GameScene scene_;

	public Player( GameScene scene )
	{
		scene_ = scene;
	}

	public GameScene Scene { get { return scene_; } }

	/// <summary>
	/// コマンドを 1 つ実行して落ち着くまで進める。タップが届かない・知らないコマンドなら false
	/// </summary>
	public bool Do( string command )
	{
		string[] w = command.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
		GameMain.GMViewUI ui = scene_.View.UI;
		float value = 0.0f;
		// With more than one word, the last must be a number in invariant format, so "card x"
		// fails here before the switch.
		if ( w.Length == 0 || ( w.Length > 1 && !float.TryParse( w[w.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out value ) ) ) {
			return false;
		}
		bool done = false;
		// The key is the first word, "/" and the word count: "card 2" gives "card/2" with value 2,
		// and "hold up 1.5" gives "hold/3" with value 1.5.
		switch ( w[0] + "/" + w.Length ) {
		case "start/1": done = Tap( scene_.StartButton ); break;
		case "up/1": done = Press( scene_.BetUp, ui.OnBetUpPointerDown, ui.OnBetUpPointerUp, 0.0f ); break;
		case "down/1": done = Press( scene_.BetDown, ui.OnBetDownPointerDown, ui.OnBetDownPointerUp, 0.0f ); break;
		// A second word other than up or down leaves done false.
		case "hold/3":
			if ( w[1] == "up" ) {
				done = Press( scene_.BetUp, ui.OnBetUpPointerDown, ui.OnBetUpPointerUp, value );
			} else if ( w[1] == "down" ) {
				done = Press( scene_.BetDown, ui.OnBetDownPointerDown, ui.OnBetDownPointerUp, value );
			}
			break;
		case "deal/1": done = Tap( scene_.Deal ); break;
		// The range is checked on the float and the cast truncates, so 4.5 taps card 4 and 5 is
		// refused.
		case "card/2": done = 0 <= value && value < scene_.Cards.Length && Tap( scene_.Cards[(int)value] ); break;
		case "yes/1": done = Tap( scene_.Yes ); break;
		case "no/1": done = Tap( scene_.No ); break;
		case "high/1": done = Tap( scene_.High ); break;
		case "low/1": done = Tap( scene_.Low ); break;
		case "chara/1":
			// Tries display 0 top, display 0 bottom, display 1 top, display 1 bottom, and taps the
			// first reachable one.
			foreach ( CharaButton button in scene_.CharaButtons ) {
				if ( Tap( button ) ) {
					done = true;
					break;
				}
			}
			break;
		case "wait/2":
			Run( value );
			done = true;
			break;
		}
		// Runs even for unknown commands, so the scene still advances.
		RunUntilIdle();
		return done;
	}

	/// <summary>
	/// 数フレーム(最低 min_run_g 秒)進めた後、コルーチンもトゥイーンも無いフレームが 2 つ続くまで進める
	/// </summary>
	public void RunUntilIdle()
	{
		int idle = 0;
		// At least 60 frames (1.0 / frame_g), then on until two idle frames in a row, at most
		// 3600; idle is counted during the first 60 as well, so a quiet scene stops at exactly 60.
		for ( int i = 0; i < max_run_g / frame_g && ( i < min_run_g / frame_g || idle < 2 ); i++ ) {
			Host.RunFrame( frame_g );
			// Any busy frame resets the count to zero.
			idle = ( Host.CoroutineCount == 0 && iTween.Count == 0 ) ? idle + 1 : 0;
		}
	}

	/// <summary>
	/// 画面: Canvas の木を兄弟順にたどり、アクティブな Text の文字と Image のスプライト名を並べる
	/// </summary>
	public string Screen()
	{
		return string.Join( "\n", Lines( scene_.Canvas.transform, "" ) ) + "\n";
	}

	List<string> Lines( Transform t, string indent )
	{
		List<string> lines = new List<string>();
		// An inactive object hides its whole subtree.
		if ( !t.gameObject.activeInHierarchy ) {
			return lines;
		}
		foreach ( Transform child in t ) {
			// Children first, so the node's own line goes above them only when it or a descendant
			// has something to show, and empty containers vanish.
			lines.AddRange( Lines( child, indent + "  " ) );
		}
		string content = Content( t.gameObject );
		if ( content != null || lines.Count > 0 ) {
			lines.Insert( 0, indent + t.name + ( content != null ? ": " + content : "" ) );
		}
		return lines;
	}

	static string Content( GameObject gm )
	{
		Text text = gm.GetComponent<Text>();
		// Text wins over Image on the same object; empty or disabled text falls through to the
		// Image check.
		if ( text != null && text.enabled && text.text != "" ) {
			return text.text.Replace( "\n", " / " );
		}
		Image image = gm.GetComponent<Image>();
		if ( image != null && image.enabled && image.sprite != null ) {
			return image.sprite.name;
		}
		return null;
	}

	void Run( float seconds )
	{
		// Rounded to whole frames: 0.5 s gives 30 frames, and 0 or negative seconds run none.
		for ( int i = (int)Math.Round( seconds / frame_g ); i > 0; i-- ) {
			Host.RunFrame( frame_g );
		}
	}

	// 押して seconds 秒後に離す
	bool Press( Button button, UnityAction down, UnityAction up, float seconds )
	{
		if ( !Reachable( button ) ) {
			return false;
		}
		// With seconds 0 the up handler follows at once, with no frame in between.
		down();
		Run( seconds );
		up();
		return true;
	}

	bool Tap( Button button )
	{
		if ( !Reachable( button ) ) {
			return false;
		}
		// Calls the onClick listeners directly, with no event system or pointer events involved.
		button.onClick.Invoke();
		return true;
	}

	// アクティブで押せるボタンで、レイキャストフィルタがあればボタンの中心で当たること
	bool Reachable( Button button )
	{
		if ( !button.gameObject.activeInHierarchy || !button.enabled || !button.interactable ) {
			return false;
		}
		ICanvasRaycastFilter filter = button.GetComponent<ICanvasRaycastFilter>();
		// The filter is asked at the button's centre with a null camera.
		return filter == null || filter.IsRaycastLocationValid( ScreenPoint( button.transform ), null );
	}

	// ImageButton.IsRaycastLocationValid の逆: ワールド位置 → Canvas 上の位置 → スクリーン座標
	Vector2 ScreenPoint( Transform t )
	{
		Transform canvas = scene_.Canvas.transform;
		Vector2 size = ( (RectTransform)canvas ).sizeDelta;
		// Example: position.x 680, scale 1, width 1360 and Screen.width 2720 give x = 1360.
		return new Vector2( t.position.x / canvas.localScale.x / size.x * UnityEngine.Screen.width,
		                    t.position.y / canvas.localScale.y / size.y * UnityEngine.Screen.height );
	}

	public static int Main( string[] args )
	{
		for ( int i = 0; i < args.Length; i += 2 ) {
			// Options come in pairs and the value is split on 'x', so "--seed 7" gives one part
			// and "--screen 1280x720" gives two.
			string[] value = i + 1 < args.Length ? args[i + 1].Split( 'x' ) : new string[0];
			if ( args[i] == "--seed" && value.Length == 1 ) {
				UnityEngine.Random.InitState( int.Parse( value[0] ) );
			} else if ( args[i] == "--screen" && value.Length == 2 ) {
				UnityEngine.Screen.SetResolution( int.Parse( value[0] ), int.Parse( value[1] ), false );
			} else {
				Console.Error.WriteLine( "usage: Player [--seed N] [--screen WxH] < commands" );
				return 2;
			}
		}
		Player player = new Player( GameScene.Build() );
		player.RunUntilIdle();
		Console.Write( player.Screen() );
		string line;
		// Stops on a quit request, at end of input, or on a line reading "quit".
		while ( !Application.QuitRequested && ( line = Console.ReadLine() ) != null && line.Trim() != "quit" ) {
			if ( line.Trim() == "" ) {
				continue;
			}
			// Do gets the untrimmed line; RemoveEmptyEntries absorbs the extra spaces.
			Console.WriteLine( "> " + line.Trim() + ( player.Do( line ) ? "" : "   (nothing happened: no such command or button not tappable)" ) );
			Console.Write( player.Screen() );
		}
		return 0;
	}
}
