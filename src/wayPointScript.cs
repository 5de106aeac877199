using UnityEngine;

/// <summary>
/// A waypoint for bot cars. speed is the speed a bot brakes toward near it; a checkpoint hands a
/// bot in random mode the first of its nextTargets.
/// </summary>
public class wayPointScript : MonoBehaviour {

	public float speed;

	public GameObject[] nextTargets;
}
