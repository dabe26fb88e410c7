/*
 * Three target device kinds; iPhone is value zero, so an unset Device field defaults to iPhone.
 */
using UnityEngine;

public enum Device
{
	iPhone,
	iPad,
	Wii
}
