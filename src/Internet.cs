/*
 * Records in inetExist whether the device reports any network reachability.
 */
using UnityEngine;

public static class Internet {
	public static bool inetExist = false;

	public static void TestConnection() {
		inetExist = Application.internetReachability != NetworkReachability.NotReachable;
	}
}
