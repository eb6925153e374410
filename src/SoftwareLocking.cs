/*
 * Imports a native license check by its decorated C++ entry name.
 */
using System.Runtime.InteropServices;

public class SoftwareLocking
{
	[DllImport("DCCLock.dll", EntryPoint = "?CheckAppLicense@@YAHH@Z")]
	public static extern int CheckAppLicense(int code);
}
