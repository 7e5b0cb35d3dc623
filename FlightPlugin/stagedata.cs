using System.Collections.Generic;

public class stagedata
{
    public int parts = 0;
	public float cost = 0f;
	public float mass = 0f;
	public float fuel = 0f;
	public float thrust = 0f;
	public float airthrust = 0f;
	public float intake = 0f;
	public float rcs = 0f;
	public float totalWeight = 0f;
	public float fuelMass = 0f;
	public float tankweight = 0f;
	public float sumFuelMass = 0f;
	public List<LiquidEngine> engines = new List<LiquidEngine>(); // liste der motoren für eine stage und alle dahinter
	public List<SolidRocket> solids = new List<SolidRocket>(); // liste der boosters für eine stage und alle dahinter

    public stagedata()
    {

    }

    public void zero() // summen auf null 
    {
		// The chained assignment is evaluated right to left, so int 0 is converted to float for
		// the float fields.
		sumFuelMass = tankweight = fuelMass = totalWeight = rcs = intake = airthrust = thrust = fuel = mass = cost = parts = 0;
		// Clearing the lists keeps the same list objects, so outside references to them stay valid
		// but empty.
		engines.Clear();
		solids.Clear();
    }
}
