/*
 * Holds the build version and bundle ID that VersionChecker sends and compares.
 */
using UnityEngine;

public static class GameBundleVersion
{
	public static readonly int version = 14;
	public static readonly string BundleID = "focus.game.rushv2";
}
