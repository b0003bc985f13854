/*
 * Holds a flight name that is reset to empty on Awake.
 */
using UnityEngine;

public class Script__FlightMenu : MonoBehaviour {

	public string flightName;

	void Awake ()
	{
		flightName = string.Empty;
	}
}
