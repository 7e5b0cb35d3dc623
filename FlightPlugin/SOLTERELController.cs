/*
 * Runs the engineer window in the editor. On a backup, one engineer part becomes active and does
 * the work. It re-registers consultants by sending RegisterConsultant to its part's modules and
 * walks the whole part tree into ShipData stage buckets. Then each consultant analyzes the ship,
 * and the chosen consultant's panel is drawn every frame. The active engineer is shared through a
 * static field. The window takes itself off the draw queue once its part is no longer that
 * engineer or has lost its parent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SOLTERELController : PartModule {

	protected Rect windowPos;
	PartModule.StartState state;

	public static Engineer activeEngineer;
	public ShipData ship = new ShipData ();
	ConsultantManager manager = new ConsultantManager ();
	Vector2 scroll = new Vector2 ();

	string consultant = "SOLTEREL Basic Stats";

	void computeShip(){
		Debug.Log ("clear consultants");
		// Clearing first lets each recompute pick up the consultant modules now on the part, since
		// Register refuses names it already holds.
		manager.ClearConsultants ();
		Debug.Log ("get consultants");
		getConsultants ();
		Debug.Log ("calculate ship");
		// Part analysis runs during the walk inside calculateShipInfo, so consultants must be
		// registered before it and AnalizeShip must come after it.
		calculateShipInfo ();
		Debug.Log ("analize ship");
		manager.AnalizeShip (ship);
	}

	void calculateShipInfo(){
		Debug.Log ("clear ship data");
		ship.ClearData ();
		//part's have weird staging issues making the final staged part have a negative number
		//putting the topmost engine fixes that and calling this on the topmost part fixes that
		Debug.Log ("walkparts");
		Part topPart = part;
		// Starting at the root covers every attached part, whichever part holds this module.
		while (topPart.parent) {
			topPart = topPart.parent;
		}
		walkParts (topPart);
		Debug.Log ("calculate totals by stage");
		ship.calculateTotals ();
	}



	void getConsultants(){
		var e = new BaseEventData (BaseEventData.Sender.USER);
		e.Set<ConsultantManager>("Manager", manager);
		part.SendEvent ("RegisterConsultant", e);
	}

	public override void OnStart (StartState state)
	{
		Debug.Log ("controller onstart state is: " + state);
		this.state = state;
		base.OnStart (state);
		//only place the window once
		if (windowPos.x == 0 && windowPos.y == 0) {
			windowPos = new Rect (Screen.width / 4, Screen.height / 8, 400, 400);
		}
		//odd case when reloading a crafted file with an engineer already in it
		//no backup is called for the last engineer
		//and it is the one rendering the window
		if (part.parent) {
			OnBackup ();
		}
	}


	void walkParts(Part p){
		// getStage grows the list and maxStage as needed: an inverseStage of 3 creates stages 0
		// through 3, even if some stay empty.
		StageData stage = ship.getStage (p.inverseStage);
		// Engineer parts are left out of the count, mass and cost, but still reach the type
		// checks, consultants and partlist below.
		if (!(p is Engineer)) {
			stage.parts++;
			stage.mass += p.mass;
			stage.cost += p.partInfo.cost;
		}
		if (p is FuelTank) {
			stage.fuel += (p as FuelTank).fuel;
			stage.tankweight += p.mass;
			stage.fuelMass += p.mass - (p as FuelTank).dryMass;
		} else if (p is LiquidEngine) {
			stage.thrust += (p as LiquidEngine).maxThrust;
		} else if (p is SolidRocket) {
			stage.thrust += (p as SolidRocket).thrust;
		} else if (p is RCSFuelTank) {
			stage.rcs += (p as RCSFuelTank).fuel;
		} else if (p is AtmosphericEngine) {
			stage.airthrust += (p as AtmosphericEngine).maximumEnginePower;
		}
		manager.AnalizePart (p, ship);
		// Parts are grouped by ClassName, and SOLTERELAdvancedLogic later looks up these exact
		// keys, such as "LiquidEngine".
		if (!stage.partlist.ContainsKey (p.ClassName)) {
			stage.partlist.Add (p.ClassName, new List<Part> ());
		}
		stage.partlist [p.ClassName].Add (p);
		Debug.Log (p.ClassName);
		foreach (Part child in p.children) {
			walkParts (child);
		}
	}

	void debugPartOutput(Part p){
		print ("");
		print (p.name);
		print ("original stage: " + p.originalStage);
		print ("default inverseStage: " + p.defaultInverseStage);
		print ("inverse stage: " + p.inverseStage);
		print ("in stage index: " + p.inStageIndex);
		print ("child stage offset: " + p.childStageOffset);
		print ("manual stage offset: " + p.manualStageOffset);
		print ("stage offset: " + p.stageOffset);
		print ("stage after: " + p.stageAfter);
		print ("stage before: " + p.stageBefore);
	}

	void drawGUI(){
		GUI.skin = HighLogic.Skin;
		windowPos = GUILayout.Window (4, windowPos, WindowGUI, "Engineer", GUILayout.MinWidth(400));
	}

	public void OnBackup(){
		Debug.Log ("controller on backup");
		// The active engineer just recomputes. Another part takes over only in the editor, when no
		// window is shown and it is not a clone; then it registers drawGUI.
		if (part == activeEngineer && state == StartState.Editor) {
			Debug.Log ("just compute");
			computeShip ();
		} else if (!isRendering () && !part.isClone && state == StartState.Editor) {
			Debug.Log ("set self as active and compute");
			activeEngineer = part as Engineer;
			computeShip ();
			RenderingManager.AddToPostDrawQueue (4, drawGUI);
		} else {
			Debug.Log ("not active engineer");
		}
	}

	void WindowGUI(int windowID){
		// The window closes itself here: once this part stops being the active engineer or is
		// detached, drawGUI leaves queue 4. The static slot is cleared if it still points here.
		if (isRendering() && state == StartState.Editor) {
			GUIStyle s = new GUIStyle (GUI.skin.textArea);
			s.alignment = TextAnchor.MiddleCenter;
			s.fontStyle = FontStyle.Bold;
			GUILayout.BeginHorizontal (GUILayout.MaxHeight (25));
			// The List button is disabled while the list is already shown. GUI.enabled is reset
			// right after so later controls stay clickable.
			if (consultant == "") {
				GUI.enabled = false;
			}
			if (GUILayout.Button ("List", GUILayout.MaxWidth (100))) {
				consultant = "";
			}
			GUI.enabled = true;
			if (consultant == "") {
				GUILayout.Label ("Consultants", s);
			} else {
				GUILayout.Label (consultant, s);
			}
			GUILayout.EndHorizontal ();
			scroll = GUILayout.BeginScrollView (scroll);
			if (consultant == "") {
				foreach (String consult in manager.GetConsultantList ()) {
					if (GUILayout.Button (consult)) {
						consultant = consult;
					}
				}
			} else {
				manager.drawConsultant (consultant, ship);
			}

			GUILayout.EndScrollView ();
			GUI.DragWindow ();
		} else {
			Debug.Log ("controller remove window");
			RenderingManager.RemoveFromPostDrawQueue (4, drawGUI);
			if (activeEngineer == part) {
				activeEngineer = null;
			}
		}
	}

	bool isRendering(){
		// The first test uses Unity's object check, which also treats a destroyed part as absent.
		if (!activeEngineer || activeEngineer == null) {
			return false;
		}
		if (!activeEngineer.parent) {
			return false;
		}
		if (activeEngineer == part) {
			return true;
		} 
		return false;
	}
}
