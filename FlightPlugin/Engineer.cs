using UnityEngine;

public class Engineer : Part
{
	SOLTERELController controller;

	public override void onBackup ()
	{
		base.onBackup ();

		print ("engineer onBackup()");

		// The module lookup is cached, so the scan over Modules runs only until a
		// SOLTERELController has been found once.
		if (!controller) {
			foreach (PartModule module in Modules) {
				if (module is SOLTERELController) {
					print ("found controller");
					controller = module as SOLTERELController;
					break;
				}
			}
		}

		if (!controller) {
			Debug.LogError ("SOLTERELController module missing on " + name);
			return;
		}

		controller.OnBackup ();
	}
}
