using System;
using System.Collections.Generic;
using UnityEngine;

public class StageData
{
	public int parts = 0;
	public float cost = 0;
	public float mass = 0;
	public float fuel = 0;
	public float thrust = 0;
	public float airthrust = 0;
	public float rcs = 0;

	public float totalWeight = 0;
	public float totalCost = 0;

	public float fuelMass = 0;
	public float tankweight = 0;

	public float Isp = 0;
	public float deltaV = 0;

	public Dictionary<string,List<Part> > partlist = new Dictionary<string,List<Part>>();

	public void zero(){

		// The int parts field sits in this float assignment chain; the int 0 is converted to float
		// for the float fields.
		deltaV = Isp = tankweight = fuelMass = totalCost = totalWeight = rcs = airthrust = thrust = fuel = mass = cost = parts = 0;
		partlist.Clear ();
	}
}

public class ShipData {

	public const float KerbinGravity = 9.8068f;
	public const float MunGravity = 1.628f;
	public const float MinMusGravity = 0.785f;

	float totalWeight;
	float totalCost;
	int totalParts;
	int maxStage;

	List<StageData> stages;

	public ShipData(){
		totalParts = 0;
		totalWeight = 0;
		totalCost = 0;
		maxStage = -1;
		stages = new List<StageData> ();
	}

	//stupid properties mean I dont have to calculate them each time I add or remove a part
	//**I** need to call them at the first of any ui drawing/figuring
	public float TotalWeight{
		get{ 
			calculateTotals ();
			return totalWeight;
		}
	}
	public float TotalCost{
		get{ 
			calculateTotals ();
			return totalCost;
		}
	}
	public int TotalParts{
		get{ 
			calculateTotals ();
			return totalParts;
		}
	}

	public void ClearData(){
		totalParts = 0;
		totalWeight = 0;
		totalCost = 0;
		maxStage = -1;

		foreach (StageData s in stages) {
			s.zero ();
		}
	}

	public int Count(){
		// maxStage starts at -1, so an empty ship gives a Count of 0.
		return maxStage + 1;
	}

	public void calculateTotals(){
		totalWeight = 0;
		totalCost = 0;
		totalParts = 0;
		// Totals add up from stage 0 upward. For example, masses of 2, 3 and 5 give totalWeight
		// values of 2, 5 and 10.
		for (int i = 0; i < Count (); i++) {
			StageData s = getStage (i);
			totalWeight += s.mass;
			totalCost += s.cost;
			s.totalWeight = totalWeight;
			s.totalCost = totalCost;
			totalParts += s.parts;
		}
	}

	public StageData getStage(int stage){
		// Reading a stage also extends Count(), so looking up an index beyond the walk adds an
		// empty stage.
		if (maxStage < stage) {
			maxStage = stage;
		}
		while (stages.Count <= stage) {
			stages.Add (new StageData ());
		}
		return stages [stage];
	}
}
