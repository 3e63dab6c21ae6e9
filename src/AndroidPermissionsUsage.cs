/*
 * Asks for Android storage access through a lazily created singleton. InitiatePermissionsUsage
 * checks whether write-storage access is already granted and, only if it is not, requests both the
 * write and read storage permissions together, logging the result.
 */
using UnityEngine;

public class AndroidPermissionsUsage
{
    private readonly string[] permissionNames = { WRITE_STORAGE_PERMISSION, READ_STORAGE_PERMISSION };

    private const string WRITE_STORAGE_PERMISSION = "android.permission.WRITE_EXTERNAL_STORAGE";
    private const string READ_STORAGE_PERMISSION = "android.permission.READ_EXTERNAL_STORAGE";

    #region Singleton
    private static AndroidPermissionsUsage _instance;

    private AndroidPermissionsUsage(){}

    public static AndroidPermissionsUsage Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AndroidPermissionsUsage();
            }
            return _instance;
        }
    }
    #endregion

    public void InitiatePermissionsUsage()
    {
        if (!CheckPermissions())
            AskForGrantPermissions();
    }

    private bool CheckPermissions()
    {
        // On any platform other than Android this returns true, so no request is ever made there.
        return Application.platform == RuntimePlatform.Android ? AndroidPermissionsManager.IsPermissionGranted(WRITE_STORAGE_PERMISSION) : true;
    }

    private void AskForGrantPermissions()
    {
        // The callbacks only log the outcome, and nothing is returned to the caller.
        AndroidPermissionsManager.RequestPermission(permissionNames, new AndroidPermissionCallback(
                            grantedPermission => Debug.Log("permissions granted"),
                            deniedPermission => Debug.Log("permissions denied")));
    }
}
