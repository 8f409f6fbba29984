using UnityEngine;

/// <summary>
/// Android runtime permissions, made on first use; the device's answers come back through the two actions.
/// </summary>
public class PermissionManager {
	static PermissionManager instance;
	public static PermissionManager Instance {
		get {
			if(instance == null) {
				instance = new PermissionManager();
			}
			return instance;
		}
	}

	public DCAction<bool> OnCheckPermissions = new DCAction<bool>();
	public DCAction<bool> OnRequestPermissions = new DCAction<bool>();

	public void CheckPermissions(PermissionPlugin.AndroidPermission[] permissions) {
		PermissionPlugin.CheckPermissions(permissions, OnCheckPermissions.doAction);
	}

	public void RequestPermissions(PermissionPlugin.AndroidPermission[] permissions) {
		PermissionPlugin.RequestPermissions(permissions, OnRequestPermissions.doAction);
	}
}
