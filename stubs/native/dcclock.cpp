// Stand-in for the licence library DCCLock.dll: CheckAppLicense always refuses (returns 1),
// which ends the program. Not the original library.

#if defined(_WIN32)
#define DCCLOCK_API __declspec(dllexport)
#else
#define DCCLOCK_API
#endif

// A plain C++ free function: MSVC (Win32, __cdecl) exports it as ?CheckAppLicense@@YAHH@Z.
DCCLOCK_API int CheckAppLicense(int)
{
    return 1;
}
