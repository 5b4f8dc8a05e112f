/*
 * Wraps UnityEngine.Debug so that logging and line drawing run only in a debug build, checked
 * through IsEnable against a flag read once when the class is first used. Each Log, LogError and
 * LogWarning overload passes its message, an optional context and the matching Unity log method to
 * SliceLog. SliceLog cuts long text into chunks and calls that method once per chunk. Assert
 * overloads report through LogError, so their messages share that gating, and then pause through
 * Break, which is not gated. WriteLine formats its text first and then goes through Log.
 */
using UnityEngine;
using System;


    /// <summary>
    /// デバッグ用クラス
    /// </summary>
    public static class Debug
    {
        // 各指定文字数で
        private const int maxlength_g = 14 * 1024;
        // スライスした際のメッセージ
        private const string sliceMessage_g = "Sliced({0})";

        /// <summary>
        /// Read once at class initialization; IsEnable returns this value, so every gated call
        /// follows it.
        /// </summary>
        public static readonly bool isDebugBuild = UnityEngine.Debug.isDebugBuild;

        /// <summary>
        /// 使用可能かどうか
        /// </summary>
        private static bool IsEnable()
        {

            return isDebugBuild;
        }

        /// <summary>
        /// ログを出力する
        /// </summary>
        /// <param name="message">Message.</param>
        public static void Log(object message)
        {
            if (IsEnable())
            {
                    SliceLog(UnityEngine.Debug.Log, message);
            }
        }

        /// <summary>
        /// ログを出力する
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="context">コンテキスト</param>
        public static void Log(object message, UnityEngine.Object context)
        {
            if (IsEnable())
            {
                    SliceLog(UnityEngine.Debug.Log, message, context);
            }
        }

        /// <summary>
        ///  エラーログを出力する
        /// </summary>
        /// <param name="message">Message.</param>
        public static void LogError(object message)
        {
            if (IsEnable())
            {
                    SliceLog(UnityEngine.Debug.LogError, message);
            }
        }

        /// <summary>
        /// エラーログを出力する
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="context">コンテキスト</param>
        public static void LogError(object message, UnityEngine.Object context)
        {
            if (IsEnable())
            {
                    SliceLog(UnityEngine.Debug.LogError, message, context);
            }
        }

        /// <summary>
        /// 警告ログを出力する
        /// </summary>
        /// <param name="message">Message.</param>
        public static void LogWarning(object message)
        {
            if (IsEnable())
            {
                    SliceLog(UnityEngine.Debug.LogWarning, message);
            }
        }

        /// <summary>
        /// 警告ログを出力する
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="context">コンテキスト</param>
        public static void LogWarning(object message, UnityEngine.Object context)
        {
            if (IsEnable())
            {
                    SliceLog(UnityEngine.Debug.LogWarning, message, context);
            }
        }

        /// <summary>
        /// 条件がfalseであるかどうかをチェックする
        /// </summary>
        /// <param name="condition">Condition.</param>
        public static void Assert(bool condition)
        {
            // Only a false condition reports, and with no message given the logged text is the
            // condition's own string, "False".
            if (condition.Equals(false))
            {
                LogError(condition.ToString());
                // Break runs even when IsEnable is false; only the log line above is suppressed.
                Break();
            }
        }

        /// <summary>
        /// 条件がfalseであるかどうかをチェックする
        /// </summary>
        /// <param name="condition">Condition.</param>
        /// <param name="context">Context.</param>
        public static void Assert(bool condition, UnityEngine.Object context)
        {
            if (condition.Equals(false))
            {
                LogError(condition.ToString(), context);
                Break();
            }
        }

        /// <summary>
        /// 条件がfalseであるかどうかをチェックする
        /// </summary>
        /// <param name="condition">Condition.</param>
        /// <param name="message">メッセージ.</param>
        public static void Assert(bool condition, object message)
        {
            if (condition.Equals(false))
            {
                LogError(message);
                Break();
            }
        }

        /// <summary>
        /// 条件がfalseであるかどうかをチェックする
        /// </summary>
        /// <param name="condition">Condition.</param>
        /// <param name="message">メッセージ.</param>
        /// <param name="context">コンテキスト.</param>
        public static void Assert(bool condition, object message, UnityEngine.Object context)
        {
            if (condition.Equals(false))
            {
                LogError(message, context);
                Break();
            }
        }

        /// <summary>
        /// 委譲フォーマットを用いて書き込む
        /// </summary>
        /// <param name="format">フォーマット</param>
        /// <param name="prm">パラメータ.</param>
        public static void WriteLine(string format, params object[] prm)
        {
            // string.Format runs before Log checks IsEnable, so the formatting cost and any format
            // exception occur in every build.
            Log(string.Format(format, prm));
        }

        /// <summary>
        /// 一時停止する
        /// </summary>
        public static void Break()
        {
            // Unity pauses the editor on this call.
            UnityEngine.Debug.Break();
        }

        /// <summary>
        /// ２点間に線を書き出す
        /// </summary>
        /// <param name="start">スタート地点.</param>
        /// <param name="end">終了地点.</param>
        /// <param name="color">カラー.</param>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
            if (IsEnable())
            {
                // With no duration given, Unity draws the segment in the Scene view for one frame.
                UnityEngine.Debug.DrawLine(start, end, color);
            }
        }
        /// <summary>
        ///  一定の長さを超える場合は指定の文字数で分割してログを出力する.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="log">実行する関数</param>
        /// <param name="context">コンテキスト.</param>
        private static void SliceLog(System.Action<object, UnityEngine.Object> log, object message, UnityEngine.Object context = null)
        {
            int i = 0;

            // message must not be null, since ToString is called on it directly.
            string m = message.ToString ();

            // Slicing starts at exactly maxlength_g, 14 * 1024 = 14336 characters: a
            // 14336-character message is logged as one prefixed chunk, while 14335 characters are
            // logged unchanged.
            bool slice = ! (m.Length < maxlength_g);

            int sliceCount = 0;

            // The loop steps by maxlength_g and never runs for an empty string, so nothing is
            // logged. For example, 30000 characters give i = 0, 14336 and 28672, which log two
            // chunks of 14336 characters and a last chunk of 1328.
            for (; i < m.Length; i += maxlength_g) {
                string n;

                int length;

                if (slice) {
                    // Each chunk is prefixed with a green Sliced(n) tag, where n is its zero-based
                    // index.
                    n = "<color=green>" + string.Format (sliceMessage_g, sliceCount) + "</color>";

                    // 分割数カウント
                    sliceCount ++;

                    // 文字数
                    length = maxlength_g;

                    // The last chunk takes only the characters that remain, so Substring never
                    // reads past the end.
                    n += m.Substring (i, (m.Length - i) < length ? (m.Length - i) : length);
                } else {
                    // An unsliced message runs the loop once, because i + 14336 already passes its
                    // length.
                    n = m;

                    length = maxlength_g;
                }

                // context is null for the overloads without one; either way the delegate calls
                // Unity's two-argument log method.
                log (n, context);
            }
        }
    }
