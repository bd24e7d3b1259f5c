// Stands in for the Visual C++ 2008 C runtime as the module's glue calls it: the mixed-mode start-up
// support (msvcmrt, <CrtImplementationDetails>) with its globals, and the CRT functions (msvcr90:
// operator new/delete, _cexit, _encode_pointer, _invalid_parameter_noinfo). The functions are declared
// only; a call off Windows fails plainly (DllNotFoundException).
using System;
using System.Runtime.InteropServices;
using CrtImplementationDetails;

public static unsafe class Crt
{
    const string Mrt = "msvcm90.dll";
    const string Rt = "msvcr90.dll";

    // <CrtImplementationDetails> globals of the module (state only).
    public static uint __native_dllmain_reason = uint.MaxValue;
    public static uint __native_vcclrit_reason = uint.MaxValue;
    public static __enative_startup_state __native_startup_state;
    public static bool perProcessInitialized;
    public static bool nativeInitialized;
    public static bool nativeStartupOwned;
    public static bool startupCompleted;
    public static int exitCallbacksRegistered;
    public static int unloadStarted;
    public static int activeDomainCount;
    public static Progress.State initializedNative;
    public static Progress.State initializedPerAppDomain;
    public static Progress.State initializedVtables;
    public static Progress.State initializedPerProcess;
    public static void* lockHandle;
    public static int lockRefCount;
    public static delegate*<void>* __onexitbegin_m;
    public static delegate*<void>* __onexitend_m;
    public static uint __exit_list_size;
    public static delegate*<void>* __onexitbegin_app_domain;
    public static delegate*<void>* __onexitend_app_domain;
    public static uint __exit_list_size_app_domain;

    [DllImport(Mrt)] public static extern void AddDomainUnloadHandler(EventHandler handler);
    [DllImport(Mrt)] public static extern void InitializeModule(LanguageSupport* handle);
    [DllImport(Mrt)] public static extern bool NeedsNativeInitialization();
    [DllImport(Mrt)] public static extern bool NeedsPerProcessInitialization();
    [DllImport(Mrt)] public static extern void RaiseNestedException(Exception innerException, Exception nestedException);
    [DllImport(Mrt)] public static extern void ThrowInitializationFailure();
    [DllImport(Mrt)] public static extern void ThrowModuleLoadException(string message, Exception innerException);
    [DllImport(Mrt)] public static extern void TriggerNativeDetach();
    [DllImport(Mrt)] public static extern void _app_exit_callback();
    [DllImport(Mrt)] public static extern void _exit_callback();
    [DllImport(Mrt)] public static extern int _atexit_m(delegate*<void> func);
    [DllImport(Mrt)] public static extern object GetLockObject();
    [DllImport(Mrt)] public static extern void SetLockObject(object lockObject);
    [DllImport(Mrt)] public static extern void DestroyLock();
    [DllImport(Mrt)] public static extern int InternalDllMain(HINSTANCE__* hModule, uint reason, void* reserved);
    [DllImport(Mrt)] public static extern int RawDllMain(HINSTANCE__* hModule, uint reason, void* reserved);

    [DllImport(Rt)] public static extern void _cexit();
    [DllImport(Rt)] public static extern void* _encode_pointer(void* ptr);
    [DllImport(Rt)] public static extern void _invalid_parameter_noinfo();
    /// <summary>operator new(size_t).</summary>
    [DllImport(Rt, EntryPoint = "??2@YAPAXI@Z")] public static extern void* OperatorNew(uint size);
    /// <summary>operator delete(void*).</summary>
    [DllImport(Rt, EntryPoint = "??3@YAXPAX@Z")] public static extern void OperatorDelete(void* pointer);
}
