// Stands in for the Android runtime-permission plugin (the device): checks and requests answer on the next
// frame from the set of granted permissions, which the host changes as the player would.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PermissionPlugin {
	public enum AndroidPermission { READ_EXTERNAL_STORAGE, WRITE_EXTERNAL_STORAGE }

	// Host-facing: what the device has granted (nothing on a fresh install).
	public static HashSet<AndroidPermission> granted = new HashSet<AndroidPermission>();

	static PermissionPlugin() {
		Host.onReset += () => granted.Clear();
	}

	public static void CheckPermissions(AndroidPermission[] permissions, Action<bool> result) {
		Host.NextFrame(() => result(Array.TrueForAll(permissions, granted.Contains)));
	}

	// The player answers the system prompt before the next frame (by changing granted).
	public static void RequestPermissions(AndroidPermission[] permissions, Action<bool> result) {
		CheckPermissions(permissions, result);
	}
}
