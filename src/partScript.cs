/*
 * Road piece marker: closedObject starts hidden, and a collider tagged "Car" entering the trigger
 * sets isCollide, which mainSceneScript polls.
 */
using UnityEngine;

public class partScript : MonoBehaviour {

	public GameObject nextObject;

	public GameObject closedObject;

	public bool isCollide;

	public bool isVisible;

	public  GameObject[] traffic;
	
	void Awake () {
		closedObject.SetActive(false);
	}

	void Update () {
	
	}

	void OnTriggerEnter(Collider col) {
		if (col.tag == "Car") {
			isCollide = true;
		}
	}
}
