// Stand-in for the game engine's immediate-mode GUI (namespace UnityEngine): a plain version
// written from the plug-in's calls, not the real engine. Nothing is drawn: each label and button
// is written as a text line to GUILayout.Lines, and a button returns true when the host queued a
// click on its text in GUILayout.Clicks.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { LowerRight, MiddleCenter }

	public enum FontStyle { Normal, Bold }

	public class GUIStyleState
	{
		public Color textColor = Color.white;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState ();

		public GUIStyle ()
		{
		}

		public GUIStyle (GUIStyle other)
		{
			alignment = other.alignment;
			fontStyle = other.fontStyle;
			normal.textColor = other.normal.textColor;
		}
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle ();
		public GUIStyle textArea = new GUIStyle ();
	}

	public class GUILayoutOption
	{
	}

	public static class GUI
	{
		public delegate void WindowFunction (int id);

		public static GUISkin skin = new GUISkin ();
		public static bool enabled = true;

		public static void DragWindow ()
		{
		}
	}

	public static class GUILayout
	{
		// What was drawn, one line a label or button, for the host to read and clear.
		public static readonly List<string> Lines = new List<string> ();
		// Button texts the host clicks; each click is used by the first button drawn with that text.
		public static readonly List<string> Clicks = new List<string> ();

		public static Rect Window (int id, Rect position, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			Lines.Add ("== " + text + " ==");
			func (id);
			return position;
		}

		public static void Label (string text, params GUILayoutOption[] options)
		{
			Lines.Add (text);
		}

		public static void Label (string text, GUIStyle style, params GUILayoutOption[] options)
		{
			Lines.Add (text);
		}

		public static bool Button (string text, params GUILayoutOption[] options)
		{
			Lines.Add ("[" + text + "]");
			return Clicks.Remove (text);
		}

		public static void BeginHorizontal (params GUILayoutOption[] options) { }
		public static void EndHorizontal () { }
		public static void BeginVertical (params GUILayoutOption[] options) { }
		public static void EndVertical () { }
		public static void FlexibleSpace () { }
		public static void EndScrollView () { }

		public static Vector2 BeginScrollView (Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			return scrollPosition;
		}

		public static GUILayoutOption MinWidth (float w) { return new GUILayoutOption (); }
		public static GUILayoutOption MaxWidth (float w) { return new GUILayoutOption (); }
		public static GUILayoutOption MaxHeight (float h) { return new GUILayoutOption (); }
		public static GUILayoutOption ExpandWidth (bool expand) { return new GUILayoutOption (); }
		public static GUILayoutOption ExpandHeight (bool expand) { return new GUILayoutOption (); }
	}
}
