using UnityEngine;

public class SOLTERELConsultant : PartModule {

	//display name used when displaying consultant options on the controller
	protected string displayName = "";

	public string DisplayName{
		get{ return displayName; }
	}

	//This might simplify the integration with part modules and the controller
	//but for right now I want to isolate the consultant from the controller
	//and the controller from the consultant. There is only the "ConsultantManager"
	//passed to the consultant which allows it to register itself with the controller
	//presumably additional methods could be used to retrieve the registered stuff
	//but that seems beyond the scope of this project. These connection methods could
	//change or this whole arrangement could change.
	//I tend to want to be as flexible as possible while writing this to allow for
	//other developers/users to freely develop consultants and share them without
	//any problems


	[KSPEvent]
	public virtual void RegisterConsultant(BaseEventData d){
		// The event data must hold a ConsultantManager under the key "Manager", as the
		// controller's getConsultants sets it.
		ConsultantManager manager = d.Get<ConsultantManager> ("Manager");
		// Consultants are keyed by display name. An empty name or a repeated name is refused, so
		// the first one with a given name wins.
		if (manager.Register (this)) {
			Debug.Log (ClassName + " registered with Engineer Controller");
		} else {
			Debug.Log (ClassName + " already registered");
		}
	}

	public virtual void DisplayUI(ShipData s){
	}

	public virtual void AnalizePart(Part p, ShipData s){
		// Overrides may skip calling the base method, since it only logs.
		Debug.Log (ClassName + " analize Part");
	}

	public virtual void AnalizeShip(ShipData s){
		Debug.Log(ClassName + " analize ship");
	}
}
