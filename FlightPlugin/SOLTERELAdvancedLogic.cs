using System;
using UnityEngine;

public class SOLTERELAdvancedLogic : SOLTERELConsultant {
	public override void OnAwake ()
	{
		base.OnAwake ();
		displayName = "SOLTEREL Advanced Stats";
	}

	public override void AnalizePart (Part p, ShipData s)
	{
		base.AnalizePart (p, s);
	}

	public override void DisplayUI (ShipData s)
	{
		GUIStyle style = new GUIStyle (GUI.skin.label);
		style.alignment = TextAnchor.LowerRight;
		GUILayout.BeginVertical ();
		GUILayout.BeginHorizontal ();
		GUILayout.Label ("                Thrust to Weight Ratios");
		GUILayout.FlexibleSpace ();
		GUILayout.EndHorizontal ();
		GUILayout.BeginHorizontal ();
		GUILayout.BeginVertical ();
		GUILayout.Label ("Stage");
		for (int i = 0; i < s.Count (); i++) {
			// Only stages with thrust get a row here. Every column must use the same test, or the
			// rows will not line up.
			if (s.getStage (i).thrust > 0 || s.getStage (i).airthrust > 0) {
				GUILayout.Label ("S " + i);
			}
		}
		GUILayout.EndVertical ();
		GUILayout.BeginVertical ();
		GUILayout.Label ("Kerbin");
		for (int i = 0; i < s.Count (); i++) {
			if (s.getStage (i).thrust > 0 || s.getStage (i).airthrust > 0) {
				if (s.getStage (i).thrust != 0f && s.getStage (i).airthrust != 0f) {
					style.normal.textColor = Color.yellow;
				} else if (s.getStage (i).airthrust != 0f) {
					style.normal.textColor = Color.green;
				} else {
					style.normal.textColor = Color.white;
				}
				// This is weight in the game's mass units, not a force. For example, thrust 200
				// over mass 10 gives 20, and 20 / 9.8068 is about 2.04.
				float thrustPerMass =  (s.getStage (i).thrust + s.getStage(i).airthrust) / s.getStage (i).totalWeight;
				GUILayout.Label ((thrustPerMass / ShipData.KerbinGravity).ToString ("0.##"), style);
			}
		}
		GUILayout.EndVertical ();
		style.normal.textColor = Color.white;
		GUILayout.BeginVertical ();
		GUILayout.Label ("Mun");
		for (int i = 0; i < s.Count (); i++) {
			if (s.getStage (i).thrust > 0 || s.getStage(i).airthrust > 0) {
				// Mun and Minmus use rocket thrust only, leaving out airthrust, while Kerbin
				// includes both.
				float thrustPerMass =  s.getStage (i).thrust / s.getStage (i).totalWeight;
				GUILayout.Label ((thrustPerMass / ShipData.MunGravity).ToString ("0.##"), style);
			}
		}
		GUILayout.EndVertical ();
		GUILayout.BeginVertical ();
		GUILayout.Label ("Minmus");
		for (int i = 0; i < s.Count (); i++) {
			if (s.getStage (i).thrust > 0 || s.getStage(i).airthrust > 0) {
				float thrustPerMass =  s.getStage (i).thrust / s.getStage (i).totalWeight;
				GUILayout.Label ((thrustPerMass / ShipData.MinMusGravity).ToString ("0.##"), style);
			}
		}
		GUILayout.EndVertical ();
		GUILayout.BeginVertical ();
		GUILayout.Label ("Isp");
		for (int i = 0; i < s.Count (); i++) {
			if (s.getStage (i).thrust > 0 || s.getStage(i).airthrust > 0) {
				GUILayout.Label (s.getStage (i).Isp.ToString ("0.#"));
			}
		}
		GUILayout.EndVertical ();
		GUILayout.BeginVertical ();
		GUILayout.Label ("Delta-V");
		for (int i = 0; i < s.Count (); i++) {
			if (s.getStage (i).thrust > 0 || s.getStage (i).airthrust > 0) {
				GUILayout.Label (s.getStage (i).deltaV.ToString ("0.#"));
			}
		}
		GUILayout.EndVertical ();
		GUILayout.EndHorizontal ();
		GUILayout.EndVertical ();
	}

	/****
	 * BIG NOTE: The totalconsumption number is wrong because some engines do not use all of the fuels in a given tank
	 * this is entirely caused by engine positions. some 0 gimbals use fuel near them but the tanks chosen for consumption
	 * have no chance to hit the nozzle.
	 * 
	 * Possible solutions could then be to recalculate totalconsumption by fuel
	 * But then the other problem to get it right is going to be applying the correct fuel consumption ratios which will
	 * get VERY messy
	 * 
	 */
	public override void AnalizeShip (ShipData s)
	{
		float fuelMassSum = 0;
		float fuelsum = 0;
		for (int i = 0; i < s.Count (); i++) {
			// Fuel mass and units add up across stages that have no engine, until a stage with
			// thrust uses them and the sums reset.
			fuelMassSum += s.getStage (i).fuelMass;
			fuelsum += s.getStage (i).fuel;
			if (s.getStage (i).thrust > 0 || s.getStage (i).airthrust > 0) {
				Debug.Log ("fuelMass: " + fuelMassSum);
				Debug.Log ("fuel: " + fuelsum);
				// Density is fuel mass per fuel unit. For example, 4 mass over 800 units gives
				// 0.005, and with no fuel it falls back to 0.
				float fuelDensity = fuelsum > 0 ? fuelMassSum / fuelsum : 0;
				Debug.Log ("fueldensity: " + fuelDensity);
				float totalconsumption = 0;
				if (s.getStage (i).partlist.ContainsKey ("LiquidEngine")) {
					Debug.Log ("total lfe consumption");
					foreach (Part p in s.getStage(i).partlist["LiquidEngine"]) {
						totalconsumption += (p as LiquidEngine).fuelConsumption;
					}
				}
				if (s.getStage (i).partlist.ContainsKey ("AtmosphericEngine")) {
					Debug.Log ("total atm consumption");
					foreach (Part p in s.getStage(i).partlist["AtmosphericEngine"]) {
						totalconsumption += (p as AtmosphericEngine).fuelConsumption;
					}
				}
				float masspersecond = totalconsumption * fuelDensity;

				if (s.getStage (i).partlist.ContainsKey ("SolidRocket")) {
					foreach (Part p in s.getStage(i).partlist["SolidRocket"]) {
						// Solid boosters carry their own fuel, so their propellant mass is added
						// both to fuelMassSum and to the mass flow.
						float fuelMass = (p as SolidRocket).mass - (p as SolidRocket).dryMass;
						fuelMassSum += fuelMass;
						masspersecond += (p as SolidRocket).fuelConsumption * (fuelMass / (p as SolidRocket).internalFuel);
					}
				}
				Debug.Log ("totalconsumption: " + totalconsumption);
				Debug.Log ("masspersecond: " + masspersecond);


				// This is effective exhaust velocity. With a mass flow of zero the result is
				// Infinity or NaN.
				float exhaustVelocity = (s.getStage (i).thrust + s.getStage (i).airthrust) / masspersecond;
				Debug.Log ("Isp: " + exhaustVelocity);
				// This is the rocket equation. For example, exhaust velocity 3000 with total 10 and fuel 4
				// gives 3000 × ln(10/6), about 1532.
				float deltaV = exhaustVelocity * Mathf.Log (s.getStage (i).totalWeight / (s.getStage (i).totalWeight - fuelMassSum));
				Debug.Log ("deltaV: " + deltaV);
				// The stored Isp is in seconds, the velocity divided by Kerbin gravity.
				s.getStage (i).Isp = exhaustVelocity / ShipData.KerbinGravity;
				s.getStage (i).deltaV = deltaV;
				fuelMassSum = 0;
				fuelsum = 0;
			}
		}
	}
}
