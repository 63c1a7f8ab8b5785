// Stand-in of the cross-promotion SDK (the start screen's and the exit panel's ads for other games): there are no promoted apps.
using UnityEngine;

public class StartCrossPromotion : MonoBehaviour {

	public void RefreshAppNames () {
		Debug.Log ("StartCrossPromotion: no promoted apps");
	}
}

public class ExitCrossPromotion : MonoBehaviour {

	public void RefreshAppNames () {
		Debug.Log ("ExitCrossPromotion: no promoted apps");
	}
}
