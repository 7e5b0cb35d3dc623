// Does the host's part for the flight-game plug-in in the stand-in host (stubs/FlightHost):
// builds a craft in the editor with the engineer part, shows its statistics window, then drives a
// landing gear carrying AdvancedBrakes, printing what the plug-in computed.
using System;
using System.Linq;
using UnityEngine;

static class Program
{
	static void Main ()
	{
		// Stage 0: pod, RCS tank, engineer; stage 1: tank and liquid engine; stage 2: tank, solid
		// booster and an air-breathing engine.
		Part pod = new Part { name = "pod", mass = 1f, partInfo = { cost = 600 } };
		// AddChild hands back the child as its own type, so engineer keeps the Engineer type for
		// AddModule.
		Engineer engineer = pod.AddChild (new Engineer { name = "engineer", mass = 0.1f, partInfo = { cost = 300 } });
		engineer.AddModule<SOLTERELController> ();
		engineer.AddModule<SOLTERELBasicLogic> ();
		engineer.AddModule<SOLTERELAdvancedLogic> ();
		pod.AddChild (new RCSFuelTank { mass = 0.5f, fuel = 30, partInfo = { cost = 200 } });
		Part tank1 = pod.AddChild (new FuelTank { inverseStage = 1, mass = 4.5f, dryMass = 0.5f, fuel = 800, partInfo = { cost = 500 } });
		Part engine = tank1.AddChild (new LiquidEngine { inverseStage = 1, mass = 1.5f, maxThrust = 200, fuelConsumption = 8, partInfo = { cost = 850 } });
		Part tank2 = engine.AddChild (new FuelTank { inverseStage = 2, mass = 2.25f, dryMass = 0.25f, fuel = 400, partInfo = { cost = 300 } });
		tank2.AddChild (new SolidRocket { inverseStage = 2, mass = 8f, dryMass = 1.5f, internalFuel = 650, fuelConsumption = 18, thrust = 250, partInfo = { cost = 450 } });
		tank2.AddChild (new AtmosphericEngine { inverseStage = 2, mass = 1.2f, maximumEnginePower = 150, fuelConsumption = 0.5f, partInfo = { cost = 950 } });

		// Every module gets OnAwake before any gets OnStart, the same two passes the tests use.
		foreach (PartModule m in engineer.Modules) {
			m.OnAwake ();
		}
		foreach (PartModule m in engineer.Modules) {
			m.OnStart (PartModule.StartState.Editor);
		}
		engineer.onBackup ();
		Frame ("first frame (the default consultant)");
		// A consultant is reached by opening the list and then clicking its name, and each click
		// prints its own frame.
		foreach (string consultant in new[] { "SOLTEREL Basic Stats", "SOLTEREL Advanced Stats" }) {
			Click ("List");
			Click (consultant);
		}

		Console.WriteLine ();
		Console.WriteLine ("Landing gear with AdvancedBrakes (stock brake torque 10, on the right side)");
		// The offset along x is what places this gear on the right side.
		LandingGear gear = new LandingGear { BrakeTorque = 10, orgPos = new Vector3 (1.2f, 0, 0), vessel = new Vessel () };
		AdvancedBrakes brakes = gear.AddModule<AdvancedBrakes> ();
		brakes.OnAwake ();
		brakes.OnStart (PartModule.StartState.Landed);
		Tick (brakes, "started, throttle 0: parking brake held");
		FlightInputHandler.state.mainThrottle = 0.5f;
		Tick (brakes, "throttle 50%: parking brake released");
		FlightInputHandler.state.mainThrottle = 0;
		Input.Held.Add (KeyCode.LeftAlt);
		Input.Held.Add (KeyCode.B);
		Tick (brakes, "Alt + brake key: parking brake on again");
		Input.Held.Clear ();
		FlightInputHandler.state.mainThrottle = 0.5f;
		Tick (brakes, "throttle 50%: released");
		FlightInputHandler.state.mainThrottle = 0;
		// These slips lie below, between and above the tolerances 1.25 and 4 used in the tests.
		// With those tolerances the tests expect torque 10, 5 and 0.
		foreach (float slip in new[] { 1f, 2.625f, 4.5f }) {
			gear.vessel.angularMomentum = new Vector3 (slip, 0, 0);
			Tick (brakes, "ABS, angular momentum " + slip);
		}
		gear.vessel.angularMomentum = new Vector3 ();
		gear.vessel.srf_velocity = new Vector3 (5, 0, 0);
		FlightInputHandler.state.yaw = 0.5f;
		Tick (brakes, "taxi assist, turning right at 5 m/s");
		FlightInputHandler.state.yaw = 0;
		// The event is sent through the part, as a click on its menu would be.
		gear.SendEvent ("absDisable");
		gear.vessel.angularMomentum = new Vector3 (3, 0, 0);
		Tick (brakes, "ABS disabled, angular momentum 3");
		gear.SendEvent ("absEnable");
		gear.SendEvent ("taxiOff");
		gear.vessel.angularMomentum = new Vector3 ();
		Tick (brakes, "ABS enabled, taxi assist off");
	}

	/// <summary>
	/// The queued click is used up by one drawn frame. Frame then draws again, so what prints is
	/// the window after the click.
	/// </summary>
	static void Click (string text)
	{
		GUILayout.Clicks.Add (text);
		RenderingManager.DrawFrame ();
		Frame ("after clicking " + text);
	}

	/// <summary>
	/// Lines is cleared first so only this frame's output is printed.
	/// </summary>
	static void Frame (string title)
	{
		GUILayout.Lines.Clear ();
		RenderingManager.DrawFrame ();
		Console.WriteLine ("-- " + title);
		foreach (string line in GUILayout.Lines) {
			Console.WriteLine ("   " + line);
		}
	}

	/// <summary>
	/// Runs one physics step and prints both the wheel collider torque and the gear's own torque,
	/// which ABS changes. It then prints the menu entries now active and any log lines from this
	/// step.
	/// </summary>
	static void Tick (AdvancedBrakes brakes, string what)
	{
		// Cleared first so that only this step's log lines are shown.
		Debug.Lines.Clear ();
		brakes.OnFixedUpdate ();
		LandingGear g = (LandingGear)brakes.part;
		Console.WriteLine ("-- {0}: wheel brake torque {1}, gear brake torque {2}", what, g.wheelCollider.brakeTorque, g.BrakeTorque);
		Console.WriteLine ("   menu: " + string.Join (", ", brakes.Events.Where (e => e.active).Select (e => e.guiName)));
		if (Debug.Lines.Count > 0) {
			Console.WriteLine ("   log: " + string.Join ("; ", Debug.Lines));
		}
	}
}
