using UnityEngine;

public class AdvancedBrakes : PartModule {

	//parking holds on to signal that the user has applied the brakes
	//while the vessel is stopped
	//it is automatically turned off if the throttle is applied
	//it can be toggled manually as well
	[KSPField]
	public bool parking = true;
	//anisotropic friction 
	[KSPField]
	public float highTolerance = 4;
	[KSPField]
	public float lowTolerance = 1.25f;
	[KSPField]
	public bool disable = false;
	//Assists turning while taxiing
	//Adds a little "assist" to the steering while taxiing by the user
	//You have to press left or right for it to work
	//The idea is to mimic how real aircraft can enjoy differential thrust while taxiing
	//the engines are on the left or right wings and not mounted at the center of balance.
	//KSP has centered engine nodes, asparagus usually kills any differential thrust options
	//and overdriving the engines while taxiing is not practical or fun
	//so this is an easy way to add some fun to ksp
	[KSPField]
	public bool taxiAssist = true;
	[KSPField]
	public double taxiAssistSpeed = 25;
	private LandingGear gear;
	float brakeTorque;

	[KSPEvent(guiActive = true, guiName = "Enable ABS")]
	public void absEnable(){
		disable = false;
		setGuiEvents ();
		Debug.Log ("abs is enabled");
	}

	[KSPEvent(guiActive = true, guiName = "Disable ABS")]
	public void absDisable(){
		disable = true;
		setGuiEvents ();
		Debug.Log ("abs is disabled");
	}

	[KSPEvent(guiActive = true, guiName = "Enable P-Brake")]
	public void parkOn(){
		parking = true;
		setGuiEvents ();
		Debug.Log ("parking on");
	}

	[KSPEvent(guiActive = true, guiName = "Disable P-Brake")]
	public void parkOff(){
		parking = false;
		setGuiEvents ();
		Debug.Log ("parking off");
		// Releasing the park brake writes to the collider directly, and this needs gear to be set.
		gear.wheelCollider.brakeTorque = 0;
	}

	[KSPEvent(guiActive = true, guiName="Enable Taxi Assist")]
	public void taxiOn(){
		taxiAssist = true;
		setGuiEvents ();
	}

	[KSPEvent(guiActive = true, guiName="Disable Taxi Assist")]
	public void taxiOff(){
		taxiAssist = false;
		setGuiEvents ();
	}

	void setGuiEvents(){
		//setup events for showing the ABS menu item
		//this will let the user disable the ABS
		//good for testing, no practical use
		if (disable) {
			Events ["absDisable"].active = false;
			Events ["absEnable"].active = true;
			Debug.Log ("abs is disabled");
			//if abs is disables, it kind of assumes that taxi assist is false
			//so hide both of those
			Events ["taxiOn"].active = false;
			Events ["taxiOff"].active = false;
		} else {
			Events ["absDisable"].active = true;
			Events ["absEnable"].active = false;
			Debug.Log ("abs is enabled");
			//only display the taxi assist events if abs is enabled since they are tied together
			if (taxiAssist) {
				Events ["taxiOn"].active = false;
				Events ["taxiOff"].active = true;
			} else {
				Events ["taxiOn"].active = true;
                Events["taxiOff"].active = false;
			}
		}
		//parking events
		if (parking) {
			Events ["parkOn"].active = false;
			Events ["parkOff"].active = true;
			Debug.Log ("parking on");
		} else {
			Events ["parkOn"].active = true;
			Events ["parkOff"].active = false;
			Debug.Log ("parking off");
		}
	}

	public override void OnFixedUpdate(){
		base.OnFixedUpdate ();
		// Non-gear parts leave gear null, and the checks on gear below skip the brake logic for them.
		if (!gear && part is LandingGear) {
			gear = part as LandingGear;
		}
		//this is where the magic happens
		//regardless of the ship control mode, if we are on the ground and have pressed the brake key
		//lock on to the parking brakes
		if (!parking) {
			//need to hold either alt key while pressing the brake key
			//otherwise any time the user decends you have brakes
			if (Input.GetKey (KeyCode.RightAlt) || Input.GetKey (KeyCode.LeftAlt)) {
				// gear.brakeKey is read without a null check, so on a non-gear part pressing Alt
				// throws here.
				if (Input.GetKey (gear.brakeKey)) {
					Debug.Log ("turn brakes on");
					parkOn ();
				}
			}
		}

		/**
		 * there are two main modes of operation
		 * 1) parking does the following
		 * 		if userthrottle is applied turn off parking brakes
		 * 		else turn the brakes on full
		 * this mode is explicit and not dependent on ABS being enabled/disabled
		 **/
		if (parking && gear) {
			// Any throttle above 10% releases the parking brake. Below that it holds the full
			// stock torque every physics tick.
			if (FlightInputHandler.state.mainThrottle > 0.1f) {
				parkOff ();
			} else {
				gear.wheelCollider.brakeTorque = brakeTorque;
			}
		}
		/**
		 * 2) otherwise parking is disabled
		 * 		need to check the angular moment and the ABS disabled flag
		 * 		if angular momentum is > 1.25
		 * 			linearly ramp the brake from 0 to full as momentum increases between 1.25 and 4
		 * 		else
		 * 			brakeTorque = 0
		 * 		
		 * 		if TaxiAssist is enabled and speed is slow then check and assist the user in corners
		 **/
		if (vessel.isActiveVessel && gear && vessel.checkGroundContact ()) {
			// Only the x axis of the vessel's angular momentum is used as the wheel-slip signal.
			float angmom = vessel.angularMomentum.x;
			//setup the brake assist
			if (!disable && angmom > lowTolerance) {
				//if it has gone within range of high just set the brakes to 0 unlocking the wheel
				if (angmom > highTolerance) {
					gear.BrakeTorque = 0;
				} else {
					//otherwise apply a simple torque difference "fuzzy" type logic lerp between high and low using the angular momentum
					gear.BrakeTorque = Mathf.Lerp (brakeTorque, 0, (angmom - lowTolerance) / (highTolerance - lowTolerance));
				}
			} else {
				//these wheels are unsafe... we don't want to lock on to them yet so setting the torque to default emulates that
				gear.BrakeTorque = brakeTorque;
			}
			//check for the speed and user input to add some extra turning power while breaking
			if (taxiAssist && !disable && vessel.srf_velocity.magnitude < taxiAssistSpeed) {
				//reference the part offset and user input here to just brake the correct wheels
				//this is mostly for enjoyment but might be nice to have for people who play with RealWheels and
				//are use to steering slowly and braking when parking
				if (gear.orgPos.x > 0.1 && FlightInputHandler.state.yaw > 0.25) {
					Debug.Log ("taxi assist right");
					// This writes the current brake torque straight to the collider on the wheel
					// inside the turn.
					gear.wheelCollider.brakeTorque = gear.BrakeTorque;
				} else if (gear.orgPos.x < -0.1 && FlightInputHandler.state.yaw < -0.25) {
					gear.wheelCollider.brakeTorque = gear.BrakeTorque;
					Debug.Log ("taxi assist left");
				}
			}
		}
	}

	public override void OnStart (StartState state)
	{
		base.OnStart (state);
		//only process this for landing gear parts
		//lookup the wheel collider component and toggle the brakes
		//otherwise hide the gui because none of this will work
		if (part is LandingGear) {
			gear = part as LandingGear;
		} else {
			// The taxi events are hidden too: toggling them would show the ABS and parking events again.
			Events ["absDisable"].active = false;
			Events ["absEnable"].active = false;
			Events ["parkOn"].active = false;
			Events ["parkOff"].active = false;
			Events ["taxiOn"].active = false;
			Events ["taxiOff"].active = false;
			Debug.Log ("not on landing gear");
			return;
		}
		//I need to use this a lot so I getting the normal break torque lets me reference it without having to loop up is from the suspension component
		//all that jazz... works fine every time
		brakeTorque = gear.BrakeTorque;
		//single message for logging to remember that it ought to have the brakes toggled
		//so if people lose them, they know they should still have them
		Debug.Log ("abs breaks start");
		part.activate (part.inStageIndex);
		setGuiEvents ();
		//since people can bypass the gui to make this a "fun" ride
		//if they do, just reset them to defaults
		//next might be an obvious option to set this disabled as well
		//but think that might muddy it up a bit, leave that as a last option
		if (lowTolerance > highTolerance || lowTolerance == highTolerance) {
			highTolerance = 4;
			lowTolerance = 1.25f;
		}
	}
}
