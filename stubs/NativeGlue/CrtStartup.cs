// Stands in for the Visual C++ 2008 C runtime as the module's glue calls it: the mixed-mode start-up
// support (msvcmrt, <CrtImplementationDetails>) with its globals, and the CRT functions (msvcr90:
// operator new/delete, _cexit, _encode_pointer, _invalid_parameter_noinfo). The functions are declared
// only, so a call off Windows fails plainly (DllNotFoundException), except operator new and delete: a small
// working replacement on the runtime's own native memory (see OperatorNew).
using System;
using System.Collections.Generic;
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

    // The blocks operator new handed out, with their lengths.
    static readonly Dictionary<IntPtr, int> blocks = new Dictionary<IntPtr, int>();
    // Where the process's addresses fit the glue's 32-bit pointers, the global heap serves.
    static readonly bool heap = IntPtr.Size == 4 || Environment.OSVersion.Platform == PlatformID.Win32NT;

    /// <summary>
    /// operator new(size_t): Marshal.AllocHGlobal in the module's own 32-bit process. The glue keeps
    /// pointers in 32-bit ints, so in a 64-bit process off Windows the block is mapped below 2 GB.
    /// </summary>
    public static void* OperatorNew(uint size)
    {
        int length = (int)Math.Max(size, 1u);
        IntPtr block = heap ? Marshal.AllocHGlobal(length) : MapLow(length);
        lock (blocks)
        {
            blocks.Add(block, length);
        }
        return (void*)block;
    }

    /// <summary>
    /// operator delete(void*): frees a block operator new handed out. Any other pointer (a buffer inside
    /// a block the host carved up itself, where in the product each buffer is a block of its own) is left to its owner.
    /// </summary>
    public static void OperatorDelete(void* pointer)
    {
        int length;
        lock (blocks)
        {
            if (!blocks.TryGetValue((IntPtr)pointer, out length))
            {
                return;
            }
            blocks.Remove((IntPtr)pointer);
        }
        if (heap)
        {
            Marshal.FreeHGlobal((IntPtr)pointer);
        }
        else
        {
            munmap((IntPtr)pointer, (UIntPtr)(uint)length);
        }
    }

    static IntPtr MapLow(int length)
    {
        for (long hint = 0x10000000; hint < 0x7F000000; hint += 0x10000)
        {
            IntPtr p = mmap((IntPtr)hint, (UIntPtr)(uint)length, 3, 0x22 | 0x100000, -1, IntPtr.Zero);
            if (p != (IntPtr)(-1) && (ulong)p.ToInt64() + (ulong)length <= 0x80000000UL)
            {
                return p;
            }
            if (p != (IntPtr)(-1))
            {
                munmap(p, (UIntPtr)(uint)length);
            }
        }
        throw new OutOfMemoryException("No free address range below 2 GB.");
    }

    // PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE.
    [DllImport("libc")] static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);
    [DllImport("libc")] static extern int munmap(IntPtr addr, UIntPtr length);
}
