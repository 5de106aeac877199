using UnityEngine;

/// <summary>
/// A waypoint for bot cars. speed is the speed a bot brakes toward near it; a checkpoint hands a
/// bot in random mode one of its nextTargets at random.
/// </summary>
public class wayPointScript : MonoBehaviour {

	public float speed;

	public GameObject[] nextTargets;
}
