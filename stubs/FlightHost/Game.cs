// Stand-in for the flight game's part API that the plug-in calls (parts, part modules, their
// events and fields, the vessel, flight input, the draw queue): a plain version written from the
// callers, not the real game. The host program builds parts with AddChild and AddModule, calls
// the modules' OnAwake, OnStart and OnFixedUpdate, and draws a frame with RenderingManager.DrawFrame.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public delegate void Callback ();

[AttributeUsage (AttributeTargets.Field)]
public class KSPField : Attribute
{
}

[AttributeUsage (AttributeTargets.Method)]
public class KSPEvent : Attribute
{
	public bool guiActive;
	public string guiName;
}

public class BaseEvent
{
	public string name;
	public string guiName;
	// Whether the event shows in the part's menu.
	public bool active = true;
}

// A module's [KSPEvent] methods, looked up by method name.
public class BaseEventList : List<BaseEvent>
{
	public BaseEventList (PartModule module)
	{
		foreach (MethodInfo m in module.GetType ().GetMethods ()) {
			KSPEvent e = (KSPEvent)Attribute.GetCustomAttribute (m, typeof(KSPEvent));
			if (e != null) {
				Add (new BaseEvent { name = m.Name, guiName = e.guiName ?? m.Name });
			}
		}
	}

	public BaseEvent this [string name] {
		get { return Find (e => e.name == name); }
	}
}

public class BaseEventData
{
	public enum Sender { USER }

	Dictionary<string, object> values = new Dictionary<string, object> ();

	public BaseEventData (Sender sender)
	{
	}

	public void Set<T> (string key, T value)
	{
		values [key] = value;
	}

	public T Get<T> (string key)
	{
		return (T)values [key];
	}
}

public class AvailablePart
{
	public float cost;
}

public class Part : MonoBehaviour
{
	public Part parent;
	public List<Part> children = new List<Part> ();
	public List<PartModule> Modules = new List<PartModule> ();
	public AvailablePart partInfo = new AvailablePart ();
	public Vessel vessel;
	public float mass;
	public bool isClone;
	public int inverseStage, originalStage, defaultInverseStage, inStageIndex;
	public int childStageOffset, manualStageOffset, stageOffset;
	public bool stageAfter, stageBefore;

	public string ClassName {
		get { return GetType ().Name; }
	}

	public virtual void onBackup ()
	{
	}

	// Staging is not modelled: the call is accepted.
	public void activate (int stage)
	{
	}

	// Invokes the [KSPEvent] method named eventName on each of this part's modules that has one.
	public void SendEvent (string eventName, BaseEventData data = null)
	{
		foreach (PartModule m in Modules) {
			MethodInfo method = m.GetType ().GetMethod (eventName);
			if (method != null && method.IsDefined (typeof(KSPEvent), true)) {
				method.Invoke (m, method.GetParameters ().Length == 1 ? new object[] { data } : null);
			}
		}
	}

	public T AddChild<T> (T child) where T : Part
	{
		child.parent = this;
		children.Add (child);
		return child;
	}

	public T AddModule<T> () where T : PartModule, new()
	{
		T module = new T ();
		module.part = this;
		Modules.Add (module);
		return module;
	}
}

public class PartModule : MonoBehaviour
{
	public enum StartState { None, Editor, Landed }

	public Part part;
	public BaseEventList Events;

	public PartModule ()
	{
		Events = new BaseEventList (this);
	}

	public Vessel vessel {
		get { return part.vessel; }
	}

	public string ClassName {
		get { return GetType ().Name; }
	}

	public virtual void OnAwake ()
	{
	}

	public virtual void OnStart (StartState state)
	{
	}

	public virtual void OnFixedUpdate ()
	{
	}
}

public class FuelTank : Part
{
	public float fuel, dryMass;
}

public class RCSFuelTank : Part
{
	public float fuel;
}

public class LiquidEngine : Part
{
	public float maxThrust, fuelConsumption;
}

public class SolidRocket : Part
{
	public float thrust, fuelConsumption, internalFuel, dryMass;
}

public class AtmosphericEngine : Part
{
	public float maximumEnginePower, fuelConsumption;
}

public class LandingGear : Part
{
	public WheelCollider wheelCollider = new WheelCollider ();
	public float BrakeTorque;
	public KeyCode brakeKey = KeyCode.B;
	// The part's position on the craft; x > 0 is the right side.
	public Vector3 orgPos;
}

public class Vessel
{
	public bool isActiveVessel = true;
	public bool groundContact = true;
	public Vector3 angularMomentum, srf_velocity;

	public bool checkGroundContact ()
	{
		return groundContact;
	}
}

public class FlightCtrlState
{
	public float mainThrottle, yaw;
}

public static class FlightInputHandler
{
	public static FlightCtrlState state = new FlightCtrlState ();
}

public static class HighLogic
{
	public static GUISkin Skin = new GUISkin ();
}

// Keeps the draw callbacks by queue slot; the host calls DrawFrame once a frame.
public static class RenderingManager
{
	public static readonly SortedDictionary<int, Callback> PostDrawQueue = new SortedDictionary<int, Callback> ();

	public static void AddToPostDrawQueue (int slot, Callback draw)
	{
		Callback queued;
		PostDrawQueue.TryGetValue (slot, out queued);
		PostDrawQueue [slot] = queued + draw;
	}

	public static void RemoveFromPostDrawQueue (int slot, Callback draw)
	{
		Callback queued;
		if (PostDrawQueue.TryGetValue (slot, out queued)) {
			queued -= draw;
			if (queued == null) {
				PostDrawQueue.Remove (slot);
			} else {
				PostDrawQueue [slot] = queued;
			}
		}
	}

	public static void DrawFrame ()
	{
		foreach (Callback draw in new List<Callback> (PostDrawQueue.Values)) {
			draw ();
		}
	}
}
