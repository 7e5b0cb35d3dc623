// Stand-in for the game engine's core types (namespace UnityEngine) that the flight-game plug-in
// calls: a plain version written from the callers, not the real engine. The host program sets
// Input.Held and Screen, and reads Debug.Lines.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name = "";

		// The truth test the callers use: an object is true while it exists.
		public static implicit operator bool (Object o)
		{
			return (object)o != null;
		}
	}

	public class MonoBehaviour : Object
	{
		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public static class Debug
	{
		// Every logged message, in order, for the host to read or print.
		public static readonly List<string> Lines = new List<string> ();

		public static void Log (object message)
		{
			Lines.Add ("" + message);
		}

		public static void LogError (object message)
		{
			Lines.Add ("Error: " + message);
		}
	}

	public static class Mathf
	{
		public static float Lerp (float a, float b, float t)
		{
			return a + (b - a) * Math.Max (0f, Math.Min (1f, t));
		}

		public static float Log (float f)
		{
			return (float)Math.Log (f);
		}
	}

	public struct Vector2
	{
		public float x, y;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude {
			get { return (float)Math.Sqrt (x * x + y * y + z * z); }
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public static Color yellow { get { return new Color (1, 1, 0, 1); } }
		public static Color green { get { return new Color (0, 1, 0, 1); } }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public enum KeyCode { B, LeftAlt, RightAlt }

	public static class Input
	{
		// The keys the host holds down.
		public static readonly HashSet<KeyCode> Held = new HashSet<KeyCode> ();

		public static bool GetKey (KeyCode key)
		{
			return Held.Contains (key);
		}
	}

	public class WheelCollider
	{
		public float brakeTorque;
	}
}
