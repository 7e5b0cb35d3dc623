/*
 * Draws a table of per-stage figures with one column per quantity and one row per stage index,
 * from 0 to Count() - 1. It registers under the name the controller's window opens on by default.
 */
using System;
using UnityEngine;

public class SOLTERELBasicLogic : SOLTERELConsultant
{
	public override void OnAwake ()
	{
		base.OnAwake ();
		// This is the key it is registered under; it matches the controller's default selection,
		// so the window opens on this panel.
		displayName = "SOLTEREL Basic Stats";
	}

	/// <summary>
	/// Left empty so the base class does not log a line for every scanned part.
	/// </summary>
	public override void AnalizePart (Part p, ShipData s)
	{
	}

	public override void DisplayUI (ShipData s)
	{
		GUIStyle style = new GUIStyle (GUI.skin.label);
		style.alignment = TextAnchor.LowerRight;
		GUILayout.BeginHorizontal (GUILayout.ExpandHeight (true), GUILayout.ExpandWidth (true));
		GUILayout.BeginVertical (GUILayout.ExpandHeight (true));
		GUILayout.Label ("Stage");
		for (int i = 0; i < s.Count (); i++) {
			GUILayout.Label ("S " + i);
		}
		GUILayout.EndVertical ();
		GUILayout.BeginVertical (GUILayout.ExpandHeight (true));
		GUILayout.Label ("Cost");
		for (int i = 0; i < s.Count (); i++) {
			// Shows the stage's own cost over the running total that calculateTotals fills in:
			// stage costs 10 and 5 read 10/10 and 5/15.
			GUILayout.Label (s.getStage (i).cost + "/" + s.getStage (i).totalCost, style);
		}
		GUILayout.EndVertical ();
		GUILayout.BeginVertical (GUILayout.ExpandHeight (true));
		GUILayout.Label ("Mass");
		for (int i = 0; i < s.Count (); i++) {
			GUILayout.Label (s.getStage (i).mass.ToString ("0.###") + " / " + s.getStage (i).totalWeight.ToString ("0.###"), style);
		}
		GUILayout.EndVertical ();
		GUILayout.BeginVertical (GUILayout.ExpandHeight (true));
		GUILayout.Label ("RCS");
		for (int i = 0; i < s.Count (); i++) {
			GUILayout.Label (s.getStage (i).rcs.ToString ("0.###"), style);
		}
		GUILayout.EndVertical ();
		GUILayout.BeginVertical (GUILayout.ExpandHeight (true));
		GUILayout.Label ("Fuel");
		for (int i = 0; i < s.Count (); i++) {
			GUILayout.Label (s.getStage (i).fuel.ToString ("0.###"), style);
		}
		GUILayout.EndVertical ();
		GUILayout.BeginVertical (GUILayout.ExpandHeight (true));
		GUILayout.Label ("Thrust");
		for (int i = 0; i < s.Count (); i++) {
			// Yellow marks a stage with both kinds of thrust, green only air-breathing thrust,
			// white the rest.
			if (s.getStage (i).thrust != 0f && s.getStage (i).airthrust != 0f) {
				style.normal.textColor = Color.yellow;
			} else if (s.getStage (i).airthrust != 0f) {
				style.normal.textColor = Color.green;
			} else {
				style.normal.textColor = Color.white;
			}
			GUILayout.Label ((s.getStage (i).thrust + s.getStage (i).airthrust).ToString ("0.###"), style);
		}
		GUILayout.EndVertical ();
		style.normal.textColor = Color.white;
		GUILayout.EndHorizontal ();	
	}
}
