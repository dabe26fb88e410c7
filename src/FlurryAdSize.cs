/*
 * Three ad placements, bottom banner, top banner and full screen, numbered 0 to 2.
 */
using UnityEngine;

public enum FlurryAdSize
{
	BannerBottom,
	BannerTop,
	FullScreen
}
