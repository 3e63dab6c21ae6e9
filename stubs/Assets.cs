// Stand-ins for the store assets that the scripts use: the RCC car-controller asset
// (RCC_CarControllerV3, RCC_Camera, RCC_AICarController, RCC_AIWaypointsContainer), the
// submarine's ShipController and the glass asset's BreakGlass. They hold what the scripts set and
// read; there is no driving, steering or shattering here.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour { }
public class RCC_Camera : MonoBehaviour { public Transform playerCar; }
public class RCC_AICarController : MonoBehaviour { public RCC_AIWaypointsContainer waypointsContainer; }
public class RCC_AIWaypointsContainer : MonoBehaviour { }
public class ShipController : MonoBehaviour { }

public class BreakGlass : MonoBehaviour
{
	public float SlowdownCoefficient, BreakVelocity, BreakImpulse;
	public bool BreakByVelocity, BreakByImpulse;

	/// <summary>The pane breaks: it leaves the scene.</summary>
	public void BreakIt()
	{
		Debug.Log(gameObject.name + " breaks");
		Destroy(gameObject);
	}
}
