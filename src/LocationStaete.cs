/*
 * Two string tags naming where a character is: on the floor or mid-air.
 */
using UnityEngine;

public class LocationStaete {


	public static string LOCATION_ON_FLOOR = "onFloor";
	public static string LOCATION_MID_AIR ="midAir";
}
