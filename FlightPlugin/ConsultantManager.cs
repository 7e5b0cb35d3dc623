/*
 * Holds the registered consultants, keyed by display name. It passes the controller's calls on to
 * each one: per-part and per-ship analysis, and drawing the panel of the consultant chosen by
 * name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConsultantManager{
	
	Dictionary<String,SOLTERELConsultant> registeredConsultants;

	public ConsultantManager(){
		registeredConsultants = new Dictionary<string, SOLTERELConsultant> ();
	}

	public void ClearConsultants(){
		registeredConsultants.Clear ();
	}

	public bool Register(SOLTERELConsultant c){
		// A blank name, or one already taken, is refused with false, so the first consultant to
		// claim a name keeps it.
		if (c.DisplayName != "" && !registeredConsultants.ContainsKey (c.DisplayName)) {
			registeredConsultants.Add (c.DisplayName, c);
			return true;
		}
		return false;
	}

	public List<string> GetConsultantList(){
		return new List<string> (registeredConsultants.Keys);
	}

	public SOLTERELConsultant GetConsultant(string key){
		// Unlike drawConsultant, an unknown key throws KeyNotFoundException here.
		return registeredConsultants [key];
	}

	public void drawConsultant(string key, ShipData s){
		if (registeredConsultants.ContainsKey (key)) {
			registeredConsultants [key].DisplayUI (s);
		} else {
			GUILayout.Label ("Missing: " + key);
		}
	}

	//called for every part while the ship is scanned
	public void AnalizePart(Part p, ShipData s){
		foreach (SOLTERELConsultant c in registeredConsultants.Values) {
			c.AnalizePart (p, s);
		}
	}

	//called whenever the ship is scanned
	public void AnalizeShip(ShipData s){
		foreach (SOLTERELConsultant c in registeredConsultants.Values) {
			c.AnalizeShip (s);
		}
	}
}
