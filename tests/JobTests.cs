using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One short test a job of shared/jobs.md. The engine's state is static, so each test starts from
/// empty prefs and running time.
/// </summary>
public class JobTests
{
	public JobTests()
	{
		PlayerPrefs.DeleteAll();
		Application.platform = RuntimePlatform.LinuxPlayer;
	}

	[Fact]
	public void StoragePermissionsAreAskedOnceOnAndroidOnly()
	{
		const string write = "android.permission.WRITE_EXTERNAL_STORAGE", read = "android.permission.READ_EXTERNAL_STORAGE";
		AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
		Assert.False(AndroidPermissionsManager.IsPermissionGranted(write));
		Application.platform = RuntimePlatform.Android;
		AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
		Assert.True(AndroidPermissionsManager.IsPermissionGranted(write) && AndroidPermissionsManager.IsPermissionGranted(read));
	}
}
