using UnityEngine;

/// <summary>
/// Sits on the car root; carhelper switches it off and on around jumps.
/// </summary>
public class test : MonoBehaviour {
}
