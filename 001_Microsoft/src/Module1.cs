/*
 * Supports a mixed native and managed module, covering load and unload and raw access to native
 * structures laid out as 32-bit memory. Loading runs in order: Initialize raises the app-domain
 * count and stores a failure message in a GC handle; on error, Cleanup and
 * ThrowModuleLoadException report whichever message is current. Unload goes through OnDomainUnload
 * and ExitCallback, which share several static counters and flags with the Reset methods. A
 * reference-counted monitor lock guards creation of the managed exit lists. The remaining helpers
 * read and write fixed offsets: property values sit at offset 56, and vector-like containers keep
 * their allocator at 8 and their first, last and end-of-storage pointers at 12, 16 and 20, with
 * per-type strides of 40, 56, 112, 84 and 28 bytes.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;
using CrtImplementationDetails;

internal partial class Module1
{
    /// <summary>
    /// Fills a two-int record. The first int holds the AfxIsModuleDll result as a flag, and offset
    /// 4 holds the instance handle. The object pointer is returned for chaining.
    /// </summary>
    internal static unsafe PostDllMain* PostDllMainCtor(PostDllMain* dllMain)
    {
        *(int*)dllMain = 0;
        *(int*)dllMain = AfxIsModuleDll();
        // The handle is saved at offset 4 before attach is forwarded, so PostDllMainDtor can later
        // send detach with the same handle. It is narrowed to 32 bits like every pointer in this
        // code.
        HINSTANCE__* instanceHandle = AfxGetInstanceHandleHelper();
        *(int*)((nint)dllMain + 4) = (int)instanceHandle;
        // Attach (reason 1) is forwarded only for a module DLL. When the flag is 0, nothing is
        // forwarded and the destructor does nothing either.
        if (*(int*)dllMain != 0)
        {
            InternalDllMain(instanceHandle, 1u, null);
        }

        return dllMain;
    }

    internal static unsafe void PostDllMainDtor(PostDllMain* dllMain)
    {
        // Mirrors the constructor. Detach (reason 0) is forwarded only when the stored flag is
        // nonzero, using the handle saved at offset 4.
        if (*(int*)dllMain != 0)
        {
            InternalDllMain((HINSTANCE__*)*(int*)((nint)dllMain + 4), 0u, null);
        }
    }

    /// <summary>
    /// Sends attach to RawDllMain with no instance handle and returns the object unchanged. No
    /// detach is registered here, unlike RegisterRawDllMainDetach.
    /// </summary>
    internal static unsafe PostRawDllMain* PostRawDllMainCtor(PostRawDllMain* rawDllMain)
    {
        RawDllMain(null, 1u, null);
        return rawDllMain;
    }

    internal static unsafe void RegisterRawDllMainDetach()
    {
        RawDllMain(null, 1u, null);
        // Attach runs first, then RawDllMainDetach is added to the managed atexit list so that
        // reason 0 reaches RawDllMain when that list runs.
        _atexit_m(&RawDllMainDetach);
    }

    internal static unsafe void RawDllMainDetach()
    {
        RawDllMain(null, 0u, null);
    }

    internal static bool IsSafeToInitialize()
    {
        // uint.MaxValue marks that no DllMain reason has been recorded, so initialization is
        // allowed.
        if (__native_dllmain_reason == uint.MaxValue)
        {
            return true;
        }

        // A recorded vcclrit reason also allows initialization, whatever the DllMain reason is.
        if (__native_vcclrit_reason != uint.MaxValue)
        {
            return true;
        }

        // Otherwise initialization is refused during the Windows DllMain reasons for process
        // attach (1) and process detach (0). Any other reason, such as thread attach (2), returns
        // true.
        return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }

    /// <summary>
    /// Calls GC.KeepAlive on a boxed constant and returns 0. The cookie is not read.
    /// </summary>
    internal static unsafe int KeepAliveCallback(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    internal static bool NeedsInitialization()
    {
        // True when per-process setup is needed but not done, or when native setup is needed, not
        // done and native startup is still uninitialized. For example, native setup that is needed
        // and not done returns false if startup has already begun.
        return (NeedsPerProcessInitialization() && !perProcessInitialized)
            || (NeedsNativeInitialization() && !nativeInitialized && __native_startup_state == __enative_startup_state.__uninitialized);
    }

    internal static void ResetExitCallbacksRegistered()
    {
        // Clearing this makes OnDomainUnload skip its whole body until the flag is set again.
        exitCallbacksRegistered = 0;
    }

    internal static void ResetUnloadStarted()
    {
        // Reopens the once-only gate that OnDomainUnload closes with Interlocked.Exchange.
        unloadStarted = 0;
    }

    internal static void ResetStartupCompleted()
    {
        startupCompleted = false;
    }

    internal static void ResetInitializedNative()
    {
        initializedNative = Progress.State.NotStarted;
    }

    internal static void ResetInitializedPerAppDomain()
    {
        initializedPerAppDomain = Progress.State.NotStarted;
    }

    internal static void ResetInitializedVtables()
    {
        initializedVtables = Progress.State.NotStarted;
    }

    internal static void ResetInitializedPerProcess()
    {
        initializedPerProcess = Progress.State.NotStarted;
    }

    internal static unsafe void ReportDefaultDomainFailure(LanguageSupport* handle)
    {
        // The default-domain text is stored in the handle before throwing, so a catch that reads
        // GetTarget reports it instead of the generic text set by Initialize.
        SetTarget((GcRoot*)handle, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        ThrowInitializationFailure();
    }

    [DebuggerStepThrough]
    internal static unsafe void RegisterDomainUnload(LanguageSupport* handle)
    {
        // The message is set before the handler is added, so a failure while registering is
        // reported with the registration text.
        SetTarget((GcRoot*)handle, "The C++ module failed to load during registration for the unload events.\n");
        AddDomainUnloadHandler(new EventHandler(OnDomainUnload));
    }

    internal static void InvokeAppExitCallback()
    {
        _app_exit_callback();
    }

    internal static unsafe int ExitCallback(void* cookie)
    {
        // Runs the process exit callbacks first, then clears perProcessInitialized so
        // NeedsInitialization will request per-process setup again. It always returns 0.
        _exit_callback();
        perProcessInitialized = false;
        // CRT teardown runs only when this module owns native startup. Resetting the state to
        // uninitialized lets a later load perform native startup again.
        if (nativeStartupOwned)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            nativeStartupOwned = false;
        }

        nativeInitialized = false;
        return 0;
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [PrePrepareMethod]
    internal static void OnDomainUnload(object source, EventArgs arguments)
    {
        // This is skipped unless exit callbacks were registered. Interlocked.Exchange returns the
        // old value, so only the caller that flips unloadStarted from 0 to 1 proceeds, and later
        // unload events are ignored.
        if (exitCallbacksRegistered != 0 && Interlocked.Exchange(ref unloadStarted, 1) == 0)
        {
            // The decrement result is captured before the app-exit callbacks run. Native detach
            // fires only in the domain that brings the count to 0, and only after its callbacks
            // finish.
            bool lastDomain = Interlocked.Decrement(ref activeDomainCount) == 0;
            _app_exit_callback();
            if (lastDomain)
            {
                TriggerNativeDetach();
            }
        }
    }

    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Cleanup(LanguageSupport* handle, Exception innerException)
    {
        try
        {
            // Runs the same steps as OnDomainUnload without the once-only gate and without
            // checking exitCallbacksRegistered.
            bool lastDomain = Interlocked.Decrement(ref activeDomainCount) == 0;
            InvokeAppExitCallback();
            if (lastDomain)
            {
                TriggerNativeDetach();
            }
        }
        catch (Exception ex)
        {
            // A failure during cleanup is paired with the exception that caused the cleanup, so
            // both are passed on together.
            RaiseNestedException(innerException, ex);
        }
        catch
        {
            // Catches thrown objects that do not derive from Exception. There is no cleanup
            // exception object to pass, so null is used.
            RaiseNestedException(innerException, null);
        }
    }

    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Initialize(LanguageSupport* handle)
    {
        // Records whether activeDomainCount was raised. A failure before the increment must not
        // make Cleanup decrement a count it never raised.
        bool alreadyIncrementedAppDomainCount = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // Generic failure text. Later steps such as RegisterDomainUnload or
            // ReportDefaultDomainFailure replace it, and the catch blocks report whichever text is
            // current.
            SetTarget((GcRoot*)handle, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // The increment and the flag sit in the finally of an empty try within a constrained
            // region. On the .NET Framework a thread abort cannot interrupt a finally, so the
            // count and the flag cannot get out of step.
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref activeDomainCount);
                alreadyIncrementedAppDomainCount = true;
            }

            // Any failure here happens after the count was raised, so the catch blocks will call
            // Cleanup.
            InitializeModule(handle);
        }
        catch (Exception ex)
        {
            if (alreadyIncrementedAppDomainCount)
            {
                // Undoes the count increment and runs the app-exit callbacks before reporting. If
                // Cleanup itself throws, its RaiseNestedException path takes over from the one
                // below.
                Cleanup(handle, ex);
            }

            // The load exception carries the message held in the GC handle at the moment of
            // failure, with the caught exception passed alongside.
            ThrowModuleLoadException(GetTarget((GcRoot*)handle), ex);
        }
        catch
        {
            if (alreadyIncrementedAppDomainCount)
            {
                Cleanup(handle, null);
            }

            ThrowModuleLoadException(GetTarget((GcRoot*)handle), null);
        }
    }

    internal static unsafe LanguageSupport* LanguageSupportCtor(LanguageSupport* handle)
    {
        // The first 4 bytes of the LanguageSupport object hold a GC handle with a null target. It
        // receives its message through SetTarget.
        AllocateHandle((GcRoot*)handle);
        return handle;
    }

    internal static unsafe void LanguageSupportDtor(LanguageSupport* handle)
    {
        // Must run after the last GetTarget, because FreeHandle zeroes the stored handle.
        FreeHandle((GcRoot*)handle);
    }

    [DebuggerStepThrough]
    internal static unsafe GcRoot* AllocateHandle(GcRoot* root)
    {
        // GCHandle.Alloc(null) creates a normal (strong) handle with no target. Its IntPtr is
        // stored as a 32-bit int in the root's first field.
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
        *(int*)root = (int)intPtr.ToPointer();
        return root;
    }

    [DebuggerStepThrough]
    internal static unsafe void FreeHandle(GcRoot* root)
    {
        // Rebuilds the GCHandle from the stored int, frees it, and zeroes the slot so the freed
        // value is not left behind.
        IntPtr intPtr = new IntPtr(*(int*)root);
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(int*)root = 0;
    }

    [DebuggerStepThrough]
    internal static unsafe GcRoot* SetTarget(GcRoot* root, string value)
    {
        // Reuses the existing handle and replaces only its target. Each call overwrites the
        // previous message.
        IntPtr intPtr = new IntPtr(*(int*)root);
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Target = value;
        return root;
    }

    internal static unsafe string GetTarget(GcRoot* root)
    {
        IntPtr intPtr = new IntPtr(*(int*)root);
        GCHandle gCHandle = (GCHandle)intPtr;
        // Returns the current message, or null if none was set. A non-string target would make the
        // cast throw InvalidCastException.
        return (string)gCHandle.Target;
    }

    [DebuggerStepThrough]
    internal static unsafe ValueType GetLockHandle()
    {
        // Returns the lock's GCHandle boxed as a ValueType, or null when lockHandle is null, so
        // callers can tell "no handle" apart from a default handle.
        if (lockHandle != null)
        {
            IntPtr intPtr = new IntPtr(lockHandle);
            return (ValueType)GCHandle.FromIntPtr(intPtr);
        }

        return null;
    }

    [DebuggerStepThrough]
    internal static bool LockExists()
    {
        return GetLockObject() != null;
    }

    [DebuggerStepThrough]
    internal static unsafe void AddLockReference()
    {
        // When no lock object exists, a new one is installed and the count restarts at 0. The
        // increment below then makes the first reference 1, and later calls only raise the count.
        if (!LockExists())
        {
            object lockObject = new object();
            lockHandle = null;
            SetLockObject(lockObject);
            lockRefCount = 0;
        }

        lockRefCount++;
    }

    [DebuggerStepThrough]
    internal static bool EnterLock()
    {
        bool result = false;
        // The monitor is entered only if a lock object exists. False tells the caller that no
        // monitor was entered.
        if (LockExists())
        {
            Monitor.Enter(GetLockObject());
            result = true;
        }

        return result;
    }

    [DebuggerStepThrough]
    internal static bool ExitLock()
    {
        bool result = false;
        // Monitor.Exit throws SynchronizationLockException if the current thread does not hold the
        // monitor, so this must follow a successful EnterLock on the same thread.
        if (LockExists())
        {
            Monitor.Exit(GetLockObject());
            result = true;
        }

        return result;
    }

    [DebuggerStepThrough]
    internal static bool EnsureLock()
    {
        // Every call adds one reference, which a later ReleaseLockReference has to balance. The
        // return value confirms that the lock object now exists.
        AddLockReference();
        return LockExists();
    }

    [DebuggerStepThrough]
    internal static void ReleaseLockReference()
    {
        // When the count reaches 0 the lock is destroyed. For example, two AddLockReference calls
        // followed by two releases destroy the lock, and the next AddLockReference builds a fresh
        // one.
        lockRefCount--;
        if (lockRefCount == 0)
        {
            DestroyLock();
        }
    }

    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        bool flag = true;
        int result = 0;
        // flag is the constant true. A false result from EnsureLock skips allocation, and the
        // method returns 0.
        if (EnsureLock() == flag)
        {
            // 128 bytes hold 32 entries of 4 bytes each, matching __exit_list_size and the 32-bit
            // pointer width this code assumes.
            IntPtr intPtr = Marshal.AllocHGlobal(128);
            // The block address is stored encoded through _encode_pointer. Begin and end start
            // equal, which marks an empty exit list.
            __onexitbegin_m = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32u;
            result = 1;
        }

        return result;
    }

    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        bool flag = true;
        // Uses the same setup as _initatexit_m for the per-appdomain list. It returns 1 even when
        // EnsureLock reports no lock and nothing was allocated.
        if (EnsureLock() == flag)
        {
            IntPtr intPtr = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }

        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        // Handle of the module that defines ThisModule, which ResolveMethodToken uses to resolve
        // tokens.
        return typeof(ThisModule).Module.ModuleHandle;
    }

    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethodToken(delegate*<void*> methodToken)
    {
        ModuleHandle moduleHandle = GetThisModuleHandle();
        // The incoming pointer value is read as a metadata method token. It is narrowed to int,
        // resolved in this module, and the method's native entry point is returned as a function
        // pointer.
        RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)(long)methodToken);
        IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }

    /// <summary>
    /// The first 4 bytes of an aux record hold the owning container's address, which GetContainer
    /// reads back.
    /// </summary>
    internal static unsafe std._Aux_cont* SetContainer(std._Aux_cont* iterator, std._Container_base_aux* _Pcont)
    {
        *(int*)iterator = (int)_Pcont;
        return iterator;
    }

    internal static unsafe std._Container_base_aux* GetContainer(std._Aux_cont* iterator)
    {
        std._Container_base_aux* container = (std._Container_base_aux*)*(int*)iterator;
        return container;
    }

    internal static unsafe std._Container_base_aux* ContainerBaseAuxCtor(std._Container_base_aux* container)
    {
        return container;
    }

    internal static unsafe void ContainerBaseAuxDtor(std._Container_base_aux* container)
    {
    }

    internal static unsafe std._Iterator_base_aux* IteratorBaseAuxCtor(std._Iterator_base_aux* iterator)
    {
        *(int*)iterator = 0;
        return iterator;
    }

    /// <summary>
    /// Copies the container's first 4-byte field into the iterator, so iterators adopted from the
    /// same container compare equal in SameContainer.
    /// </summary>
    internal static unsafe void AdoptContainer(std._Iterator_base_aux* iterator, std._Container_base_aux* _Pcont)
    {
        *(int*)iterator = *(int*)_Pcont;
    }

    internal static unsafe bool SameContainer(std._Iterator_base_aux* iterator, std._Iterator_base_aux* _Other)
    {
        int num;
        // Compares the first fields directly. Two unattached iterators, both holding 0, also
        // compare equal.
        if (*(int*)iterator == *(int*)_Other)
        {
            num = 1;
        }
        else
        {
            num = 0;
        }

        bool result = num != 0;
        return result;
    }

    internal static unsafe bool HasContainer(std._Iterator_base_aux* iterator)
    {
        int num;
        if (*(int*)iterator != 0)
        {
            num = 1;
        }
        else
        {
            num = 0;
        }

        bool result = num != 0;
        return result;
    }

    internal static unsafe ParamCoordinator* GetParent(ParamCoordinator* coordinator)
    {
        // ParamCoordinator layout as read here: parent pointer at 4, unit type at 8, description
        // string at 12, changed byte at 40, is-set byte at 52.
        ParamCoordinator* result = (ParamCoordinator*)*(int*)((nint)coordinator + 4);
        return result;
    }

    internal static unsafe ParamCoordinator.UnitType GetUnitType(ParamCoordinator* coordinator)
    {
        ParamCoordinator.UnitType result = (ParamCoordinator.UnitType)(*(int*)((nint)coordinator + 8));
        return result;
    }

    internal static unsafe std.basic_string* GetDescription(ParamCoordinator* coordinator)
    {
        std.basic_string* result = (std.basic_string*)((nint)coordinator + 12);
        return result;
    }

    internal static unsafe bool GetHasAttributeChanged(ParamCoordinator* coordinator)
    {
        // Any nonzero byte at offset 40 counts as changed.
        bool result = *(byte*)((nint)coordinator + 40) != 0;
        return result;
    }

    internal static unsafe void SetHasAttributeChanged(ParamCoordinator* coordinator, bool status)
    {
        *(bool*)((nint)coordinator + 40) = status;
    }

    internal static unsafe bool GetIsAttributeSet(ParamCoordinator* coordinator)
    {
        // The is-set byte at 52 is separate from the changed flag at 40. Nothing in this class
        // writes it.
        bool result = *(byte*)((nint)coordinator + 52) != 0;
        return result;
    }

    internal static unsafe void* ScalarDeletingDestructor(ParamCoordinator* coordinator, uint flags)
    {
        ParamCoordinatorDtor(coordinator);
        // Bit 0 of flags requests freeing. With flags 0 only the destructor runs; with flags 1 the
        // memory is also deleted, and the returned pointer must not be dereferenced.
        if ((flags & 1u) != 0u)
        {
            delete((void*)coordinator);
        }

        void* result = coordinator;
        return result;
    }

    internal static unsafe EPColor* EPColorCtor(EPColor* color)
    {
        // Only the string at offset 12 is constructed. The three ints at 0, 4 and 8 keep whatever
        // the memory held.
        StringCtor((std.basic_string*)((nint)color + 12));
        return color;
    }

    internal static unsafe void EPColorDtor(EPColor* color)
    {
        StringDtor((std.basic_string*)((nint)color + 12));
    }

    [SpecialName]
    internal static unsafe EPColor* EPColorCopyCtor(EPColor* color, EPColor* _Right)
    {
        *(int*)color = *(int*)_Right;
        *(int*)((nint)color + 4) = *(int*)((nint)_Right + 4);
        *(int*)((nint)color + 8) = *(int*)((nint)_Right + 8);
        // Copies the three ints and copy-constructs the string. Twelve bytes of ints plus a
        // 28-byte string give the 40-byte stride that EPColorAt uses.
        StringCtor((std.basic_string*)((nint)color + 12), (std.basic_string*)((nint)_Right + 12));
        return color;
    }

    internal static unsafe EPColor* EPColorAssign(EPColor* color, EPColor* _Right)
    {
        *(int*)color = *(int*)_Right;
        *(int*)((nint)color + 4) = *(int*)((nint)_Right + 4);
        *(int*)((nint)color + 8) = *(int*)((nint)_Right + 8);
        // Unlike the copy constructor, the target string already exists here, so it is assigned
        // rather than constructed.
        StringAssign((std.basic_string*)((nint)color + 12), (std.basic_string*)((nint)_Right + 12));
        EPColor* result = color;
        return result;
    }

    internal static unsafe EPString* EPStringAssign(EPString* text, EPString* _Right)
    {
        // An EPString is handled as a bare basic_string at offset 0, which is why EPStringCount
        // divides by the 28-byte string size.
        StringAssign((std.basic_string*)text, (std.basic_string*)_Right);
        EPString* result = text;
        return result;
    }

    /// <summary>
    /// Stores the interface pointer at offset 124 as a 32-bit value. Nothing here takes ownership
    /// of it.
    /// </summary>
    internal static unsafe void SetInterface(PropertyDialog* dialog, IEntPropDialogInterface* pInterface)
    {
        *(int*)((nint)dialog + 124) = (int)pInterface;
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CEntPropDockingDialogBar* dialogBar)
    {
        // The bar argument is ignored. The static message map is returned.
        AFX_MSGMAP* result = GetThisMessageMap();
        return result;
    }

    internal static unsafe CMFCAutoHideBar* SlideOutDockingWnd(CEntPropDockingDialogBar* dialogBar, int bMode, uint dwAlignment, CMFCAutoHideBar* pCurrAutoHideBar, int bUseTimer)
    {
        CMFCAutoHideBar* result;
        // Calls the base pane behaviour first, then records bMode at offset 1000 for SetDocking to
        // read.
        CMFCAutoHideBar* cMFCAutoHideBar = BaseSlideOutDockingWnd((CDockablePane*)dialogBar, bMode, dwAlignment, pCurrAutoHideBar, bUseTimer);
        *(int*)((nint)dialogBar + 1000) = bMode;
        result = cMFCAutoHideBar;
        return result;
    }

    internal static unsafe int SetDocking(CEntPropDockingDialogBar* dialogBar, int bDirection)
    {
        int num = BaseSetDocking((CDockablePane*)dialogBar, bDirection);
        // The stored mode is reset to 0 only when it was 1, the base call returned 1 and
        // bDirection is 0. For example, after SlideOutDockingWnd stored 1, a successful
        // SetDocking(0) clears it.
        if (*(int*)((nint)dialogBar + 1000) == 1 && num == 1 && bDirection == 0)
        {
            *(int*)((nint)dialogBar + 1000) = 0;
        }

        int result = num;
        return result;
    }

    internal static unsafe void ShowDockingWnd(CEntPropDockingDialogBar* dialogBar, int bShow, int bDelay, int bActivate)
    {
        // bDelay is not forwarded. The base call always receives 0 as its delay argument.
        BaseShowDockingWnd((CDockablePane*)dialogBar, bShow, 0, bActivate);
    }

    internal static unsafe std.basic_string* GetStringValue(StringProperty* property)
    {
        // Property types keep their value at offset 56, after the ParamCoordinator fields ending
        // with the byte at 52.
        std.basic_string* result = (std.basic_string*)((nint)property + 56);
        return result;
    }

    internal static unsafe bool* GetBoolValue(BoolProperty* property)
    {
        // The returned pointer allows direct writes, but those do not set the changed flag that
        // SetBoolValue sets.
        bool* result = (bool*)((nint)property + 56);
        return result;
    }

    internal static unsafe void SetBoolValue(BoolProperty* property, bool data)
    {
        *(bool*)((nint)property + 56) = data;
        // Marks the property changed after storing, even when data equals the old value.
        SetHasAttributeChanged((ParamCoordinator*)property, true);
    }

    internal static unsafe int* GetIntValue(IntProperty* property)
    {
        int* result = (int*)((nint)property + 56);
        return result;
    }

    internal static unsafe void SetIntValue(IntProperty* property, int data)
    {
        *(int*)((nint)property + 56) = data;
        // Like SetBoolValue, it sets the changed flag whether or not the value differs.
        SetHasAttributeChanged((ParamCoordinator*)property, true);
    }

    internal static unsafe EPColor* EPColorAt(std.EPColorVector* vector, uint _Pos)
    {
        // Positions at or past the count go to _invalid_parameter_noinfo. For example, with 3
        // colors, pos 3 triggers it.
        if (_Pos >= EPColorCount(vector))
        {
            _invalid_parameter_noinfo();
        }

        // The address is first plus pos times 40, so pos 2 gives first + 80.
        EPColor* result = (EPColor*)(*(int*)((nint)vector + 12) + (int)(_Pos * 40u));
        return result;
    }

    internal static unsafe EPColor* GetColorValue(ColorProperty* property)
    {
        EPColor* result = (EPColor*)((nint)property + 56);
        return result;
    }

    internal static unsafe uint Point2DCount(std.Point2DVector* vector)
    {
        // Count is (last - first) / 56. With last 168 bytes past first, there are 3 points.
        uint result = (uint)((*(int*)((nint)vector + 16) - *(int*)((nint)vector + 12)) / 56);
        return result;
    }

    internal static unsafe Point2D* Point2DAt(std.Point2DVector* vector, uint _Pos)
    {
        // Uses the same bounds rule as EPColorAt with a 56-byte stride, so pos 1 gives first + 56.
        if (_Pos >= Point2DCount(vector))
        {
            _invalid_parameter_noinfo();
        }

        Point2D* result = (Point2D*)(*(int*)((nint)vector + 12) + (int)(_Pos * 56u));
        return result;
    }

    internal static unsafe std.Point2DVector* GetPoint2DListValue(Point2DListProperty* property)
    {
        std.Point2DVector* result = (std.Point2DVector*)((nint)property + 56);
        return result;
    }

    internal static unsafe uint Point2DWithWidthCount(std.Point2DWithWidthVector* vector)
    {
        // 112-byte elements: 224 bytes between first and last means 2 entries.
        uint result = (uint)((*(int*)((nint)vector + 16) - *(int*)((nint)vector + 12)) / 112);
        return result;
    }

    internal static unsafe Point2DWithWidth* Point2DWithWidthAt(std.Point2DWithWidthVector* vector, uint _Pos)
    {
        if (_Pos >= Point2DWithWidthCount(vector))
        {
            _invalid_parameter_noinfo();
        }

        Point2DWithWidth* result = (Point2DWithWidth*)(*(int*)((nint)vector + 12) + (int)(_Pos * 112u));
        return result;
    }

    internal static unsafe std.Point2DWithWidthVector* GetPoint2DWithWidthListValue(Point2DWithWidthListProperty* property)
    {
        std.Point2DWithWidthVector* result = (std.Point2DWithWidthVector*)((nint)property + 56);
        return result;
    }

    internal static unsafe uint Point3DCount(std.Point3DVector* vector)
    {
        // 84-byte elements: 252 bytes between first and last means 3 entries.
        uint result = (uint)((*(int*)((nint)vector + 16) - *(int*)((nint)vector + 12)) / 84);
        return result;
    }

    internal static unsafe Point3D* Point3DAt(std.Point3DVector* vector, uint _Pos)
    {
        if (_Pos >= Point3DCount(vector))
        {
            _invalid_parameter_noinfo();
        }

        Point3D* result = (Point3D*)(*(int*)((nint)vector + 12) + (int)(_Pos * 84u));
        return result;
    }

    internal static unsafe std.Point3DVector* GetPoint3DListValue(Point3DListProperty* property)
    {
        std.Point3DVector* result = (std.Point3DVector*)((nint)property + 56);
        return result;
    }

    internal static unsafe uint EPStringCount(std.EPStringVector* vector)
    {
        // 28-byte elements, the string size. 56 bytes between first and last means 2 strings.
        uint result = (uint)((*(int*)((nint)vector + 16) - *(int*)((nint)vector + 12)) / 28);
        return result;
    }

    internal static unsafe EPString* EPStringAt(std.EPStringVector* vector, uint _Pos)
    {
        if (_Pos >= EPStringCount(vector))
        {
            _invalid_parameter_noinfo();
        }

        EPString* result = (EPString*)(*(int*)((nint)vector + 12) + (int)(_Pos * 28u));
        return result;
    }

    internal static unsafe std.EPStringVector* GetStringListValue(StringListProperty* property)
    {
        std.EPStringVector* result = (std.EPStringVector*)((nint)property + 56);
        return result;
    }

    internal static unsafe Point3D* GetPoint3DValue(Point3DProperty* property)
    {
        Point3D* result = (Point3D*)((nint)property + 56);
        return result;
    }

    internal static unsafe Point2D* GetPoint2DValue(Point2DProperty* property)
    {
        Point2D* result = (Point2D*)((nint)property + 56);
        return result;
    }

    internal static unsafe void EPColorVectorValDtor(std.EPColorVectorVal* vectorVal)
    {
        // Delegates entirely to the allocator-base destructor, as do the four destructors below.
        EPColorAllocBaseDtor((std.EPColorAllocBase*)vectorVal);
    }

    internal static unsafe void Point2DVectorValDtor(std.Point2DVectorVal* vectorVal)
    {
        Point2DAllocBaseDtor((std.Point2DAllocBase*)vectorVal);
    }

    internal static unsafe void Point2DWithWidthVectorValDtor(std.Point2DWithWidthVectorVal* vectorVal)
    {
        Point2DWithWidthAllocBaseDtor((std.Point2DWithWidthAllocBase*)vectorVal);
    }

    internal static unsafe void Point3DVectorValDtor(std.Point3DVectorVal* vectorVal)
    {
        Point3DAllocBaseDtor((std.Point3DAllocBase*)vectorVal);
    }

    internal static unsafe void EPStringVectorValDtor(std.EPStringVectorVal* vectorVal)
    {
        EPStringAllocBaseDtor((std.EPStringAllocBase*)vectorVal);
    }

    internal static unsafe uint EPColorCapacity(std.EPColorVector* vector)
    {
        int num;
        // A vector with no storage (first is 0) reports capacity 0. Otherwise capacity is (end -
        // first) / 40.
        if (*(int*)((nint)vector + 12) == 0)
        {
            num = 0;
        }
        else
        {
            num = (*(int*)((nint)vector + 20) - *(int*)((nint)vector + 12)) / 40;
        }

        uint result = (uint)num;
        return result;
    }

    internal static unsafe std.EPColorIterator* EPColorEnd(std.EPColorVector* vector, std.EPColorIterator* iterator)
    {
        // The end iterator wraps the last pointer at offset 16 and names the vector as its
        // container.
        MakeEPColorIterator(iterator, (EPColor*)*(int*)((nint)vector + 16), (std._Container_base_aux*)vector);
        std.EPColorIterator* result = iterator;
        return result;
    }

    internal static unsafe uint EPColorCount(std.EPColorVector* vector)
    {
        uint result = (uint)((*(int*)((nint)vector + 16) - *(int*)((nint)vector + 12)) / 40);
        return result;
    }

    internal static unsafe bool EPColorBuy(std.EPColorVector* vector, uint _Capacity)
    {
        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
        bool result;
        // A zero capacity returns false and allocates nothing.
        if (_Capacity == 0u)
        {
            result = false;
        }
        else
        {
            // Requests above the allocator's maximum call the length-error routine instead of
            // allocating.
            if (EPColorMaxSize(vector) < _Capacity)
            {
                ThrowEPColorLengthError();
            }
            else
            {
                *(int*)((nint)vector + 12) = (int)AllocateEPColors((std.EPColorAllocator*)((nint)vector + 8), _Capacity);
                *(int*)((nint)vector + 16) = *(int*)((nint)vector + 12);
                *(int*)((nint)vector + 20) = *(int*)((nint)vector + 12) + (int)_Capacity * 40;
            }

            // After allocation the vector is empty (last equals first) and end is first + capacity
            // × 40. For example, capacity 4 reserves 160 bytes.
            result = true;
        }

        return result;
    }

    internal static unsafe EPColor* FillEPColors(std.EPColorVector* vector, EPColor* _Ptr, uint _Count, EPColor* _Val)
    {
        // Constructs _Count copies of _Val starting at _Ptr and returns the address just past
        // them. For example, _Count 2 returns _Ptr + 80.
        UninitializedFillEPColors(_Ptr, _Count, _Val, (std.EPColorAllocator*)((nint)vector + 8));
        EPColor* result = (EPColor*)((nint)_Ptr + (int)(_Count * 40u));
        return result;
    }

    internal static unsafe std.EPColorAllocator* EPColorAllocatorCtor(std.EPColorAllocator* allocator)
    {
        // The allocator has no state, so construction and copying only return the pointer.
        return allocator;
    }

    [SpecialName]
    internal static unsafe std.EPColorAllocator* EPColorAllocatorCopyCtor(std.EPColorAllocator* allocator, std.EPColorAllocator* _Right)
    {
        return allocator;
    }

    internal static unsafe std.Point2DIterator* Point2DBegin(std.Point2DVector* vector, std.Point2DIterator* iterator)
    {
        // The begin iterator wraps the first pointer at offset 12 and names the vector as its
        // container.
        MakePoint2DIterator(iterator, (Point2D*)*(int*)((nint)vector + 12), (std._Container_base_aux*)vector);
        std.Point2DIterator* result = iterator;
        return result;
    }

    internal static unsafe std.Point2DIterator* Point2DEnd(std.Point2DVector* vector, std.Point2DIterator* iterator)
    {
        MakePoint2DIterator(iterator, (Point2D*)*(int*)((nint)vector + 16), (std._Container_base_aux*)vector);
        std.Point2DIterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Follows the same steps as EPColorBuy with 56-byte elements. Capacity 4 puts end 224 bytes
    /// past first.
    /// </summary>
    internal static unsafe bool Point2DBuy(std.Point2DVector* vector, uint _Capacity)
    {
        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
        bool result;
        if (_Capacity == 0u)
        {
            result = false;
        }
        else
        {
            if (Point2DMaxSize(vector) < _Capacity)
            {
                ThrowPoint2DLengthError();
            }
            else
            {
                *(int*)((nint)vector + 12) = (int)AllocatePoint2Ds((std.Point2DAllocator*)((nint)vector + 8), _Capacity);
                *(int*)((nint)vector + 16) = *(int*)((nint)vector + 12);
                *(int*)((nint)vector + 20) = *(int*)((nint)vector + 12) + (int)_Capacity * 56;
            }

            result = true;
        }

        return result;
    }

    internal static unsafe void Point2DTidy(std.Point2DVector* vector)
    {
        // Skipped when no storage exists.
        if (*(int*)((nint)vector + 12) != 0)
        {
            DestroyPoint2DRange(vector, (Point2D*)*(int*)((nint)vector + 12), (Point2D*)*(int*)((nint)vector + 16));
            // The count passed is the capacity, (end - first) / 56, not the size.
            // DeallocatePoint2Ds ignores it and deletes the block.
            DeallocatePoint2Ds((std.Point2DAllocator*)((nint)vector + 8), (Point2D*)*(int*)((nint)vector + 12), (uint)((*(int*)((nint)vector + 20) - *(int*)((nint)vector + 12)) / 56));
        }

        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
    }

    [SpecialName]
    internal static unsafe std.Point2DAllocator* Point2DAllocatorCopyCtor(std.Point2DAllocator* allocator, std.Point2DAllocator* _Right)
    {
        return allocator;
    }

    internal static unsafe std.Point2DWithWidthIterator* Point2DWithWidthBegin(std.Point2DWithWidthVector* vector, std.Point2DWithWidthIterator* iterator)
    {
        MakePoint2DWithWidthIterator(iterator, (Point2DWithWidth*)*(int*)((nint)vector + 12), (std._Container_base_aux*)vector);
        std.Point2DWithWidthIterator* result = iterator;
        return result;
    }

    internal static unsafe std.Point2DWithWidthIterator* Point2DWithWidthEnd(std.Point2DWithWidthVector* vector, std.Point2DWithWidthIterator* iterator)
    {
        MakePoint2DWithWidthIterator(iterator, (Point2DWithWidth*)*(int*)((nint)vector + 16), (std._Container_base_aux*)vector);
        std.Point2DWithWidthIterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Follows the same steps as EPColorBuy with 112-byte elements. Capacity 3 puts end 336 bytes
    /// past first.
    /// </summary>
    internal static unsafe bool Point2DWithWidthBuy(std.Point2DWithWidthVector* vector, uint _Capacity)
    {
        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
        bool result;
        if (_Capacity == 0u)
        {
            result = false;
        }
        else
        {
            if (Point2DWithWidthMaxSize(vector) < _Capacity)
            {
                ThrowPoint2DWithWidthLengthError();
            }
            else
            {
                *(int*)((nint)vector + 12) = (int)AllocatorAllocate((std.Point2DWithWidthAllocator*)((nint)vector + 8), _Capacity);
                *(int*)((nint)vector + 16) = *(int*)((nint)vector + 12);
                *(int*)((nint)vector + 20) = *(int*)((nint)vector + 12) + (int)_Capacity * 112;
            }

            result = true;
        }

        return result;
    }

    /// <summary>
    /// Destroys [first, last), frees the block, then zeroes all three pointers, so a second call
    /// does nothing.
    /// </summary>
    internal static unsafe void Point2DWithWidthTidy(std.Point2DWithWidthVector* vector)
    {
        if (*(int*)((nint)vector + 12) != 0)
        {
            DestroyPoint2DWithWidthRange(vector, (Point2DWithWidth*)*(int*)((nint)vector + 12), (Point2DWithWidth*)*(int*)((nint)vector + 16));
            DeallocatePoint2DWithWidths((std.Point2DWithWidthAllocator*)((nint)vector + 8), (Point2DWithWidth*)*(int*)((nint)vector + 12), (uint)((*(int*)((nint)vector + 20) - *(int*)((nint)vector + 12)) / 112));
        }

        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
    }

    [SpecialName]
    internal static unsafe std.Point2DWithWidthAllocator* Point2DWithWidthAllocatorCopyCtor(std.Point2DWithWidthAllocator* allocator, std.Point2DWithWidthAllocator* _Right)
    {
        return allocator;
    }

    internal static unsafe std.Point3DIterator* Point3DBegin(std.Point3DVector* vector, std.Point3DIterator* iterator)
    {
        MakePoint3DIterator(iterator, (Point3D*)*(int*)((nint)vector + 12), (std._Container_base_aux*)vector);
        std.Point3DIterator* result = iterator;
        return result;
    }

    internal static unsafe std.Point3DIterator* Point3DEnd(std.Point3DVector* vector, std.Point3DIterator* iterator)
    {
        MakePoint3DIterator(iterator, (Point3D*)*(int*)((nint)vector + 16), (std._Container_base_aux*)vector);
        std.Point3DIterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Follows the same steps as EPColorBuy with 84-byte elements. Capacity 2 puts end 168 bytes
    /// past first.
    /// </summary>
    internal static unsafe bool Point3DBuy(std.Point3DVector* vector, uint _Capacity)
    {
        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
        bool result;
        if (_Capacity == 0u)
        {
            result = false;
        }
        else
        {
            if (MaxSize(vector) < _Capacity)
            {
                ThrowPoint3DLengthError();
            }
            else
            {
                *(int*)((nint)vector + 12) = (int)AllocatorAllocate((std.Point3DAllocator*)((nint)vector + 8), _Capacity);
                *(int*)((nint)vector + 16) = *(int*)((nint)vector + 12);
                *(int*)((nint)vector + 20) = *(int*)((nint)vector + 12) + (int)_Capacity * 84;
            }

            result = true;
        }

        return result;
    }

    /// <summary>
    /// Works the same way as Point2DTidy; the capacity passed for freeing is (end - first) / 84.
    /// </summary>
    internal static unsafe void Point3DTidy(std.Point3DVector* vector)
    {
        if (*(int*)((nint)vector + 12) != 0)
        {
            DestroyElements(vector, (Point3D*)*(int*)((nint)vector + 12), (Point3D*)*(int*)((nint)vector + 16));
            Deallocate((std.Point3DAllocator*)((nint)vector + 8), (Point3D*)*(int*)((nint)vector + 12), (uint)((*(int*)((nint)vector + 20) - *(int*)((nint)vector + 12)) / 84));
        }

        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
    }

    [SpecialName]
    internal static unsafe std.Point3DAllocator* Point3DAllocatorCopyCtor(std.Point3DAllocator* allocator, std.Point3DAllocator* _Right)
    {
        return allocator;
    }

    internal static unsafe std.EPStringIterator* EPStringBegin(std.EPStringVector* vector, std.EPStringIterator* iterator)
    {
        MakeEPStringIterator(iterator, (EPString*)*(int*)((nint)vector + 12), (std._Container_base_aux*)vector);
        std.EPStringIterator* result = iterator;
        return result;
    }

    internal static unsafe std.EPStringIterator* EPStringEnd(std.EPStringVector* vector, std.EPStringIterator* iterator)
    {
        MakeEPStringIterator(iterator, (EPString*)*(int*)((nint)vector + 16), (std._Container_base_aux*)vector);
        std.EPStringIterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Follows the same steps as EPColorBuy with 28-byte strings. Capacity 5 puts end 140 bytes
    /// past first.
    /// </summary>
    internal static unsafe bool EPStringBuy(std.EPStringVector* vector, uint _Capacity)
    {
        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
        bool result;
        if (_Capacity == 0u)
        {
            result = false;
        }
        else
        {
            if (MaxSize(vector) < _Capacity)
            {
                ThrowEPStringLengthError();
            }
            else
            {
                *(int*)((nint)vector + 12) = (int)AllocatorAllocate((std.EPStringAllocator*)((nint)vector + 8), _Capacity);
                *(int*)((nint)vector + 16) = *(int*)((nint)vector + 12);
                *(int*)((nint)vector + 20) = *(int*)((nint)vector + 12) + (int)_Capacity * 28;
            }

            result = true;
        }

        return result;
    }

    /// <summary>
    /// Destroys the strings in [first, last) before freeing, so each string can release its own
    /// storage first.
    /// </summary>
    internal static unsafe void EPStringTidy(std.EPStringVector* vector)
    {
        if (*(int*)((nint)vector + 12) != 0)
        {
            DestroyElements(vector, (EPString*)*(int*)((nint)vector + 12), (EPString*)*(int*)((nint)vector + 16));
            Deallocate((std.EPStringAllocator*)((nint)vector + 8), (EPString*)*(int*)((nint)vector + 12), (uint)((*(int*)((nint)vector + 20) - *(int*)((nint)vector + 12)) / 28));
        }

        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
    }

    [SpecialName]
    internal static unsafe std.EPStringAllocator* EPStringAllocatorCopyCtor(std.EPStringAllocator* allocator, std.EPStringAllocator* _Right)
    {
        return allocator;
    }

    internal static unsafe bool SentryIsOk(std.ostream.sentry* sentry)
    {
        // The byte at offset 4 of the sentry holds its ok state. Any nonzero value means true.
        bool result = *(byte*)((nint)sentry + 4) != 0;
        return result;
    }

    internal static unsafe std.EPColorIterator* EPColorBegin(std.EPColorVector* vector, std.EPColorIterator* iterator)
    {
        MakeEPColorIterator(iterator, (EPColor*)*(int*)((nint)vector + 12), (std._Container_base_aux*)vector);
        std.EPColorIterator* result = iterator;
        return result;
    }

    internal static unsafe uint EPColorMaxSize(std.EPColorVector* vector)
    {
        // The maximum size comes from the allocator at offset 8.
        uint result = MaxSize((std.EPColorAllocator*)((nint)vector + 8));
        return result;
    }

    internal static unsafe EPColor* AllocateEPColors(std.EPColorAllocator* allocator, uint _Count)
    {
        // Passes the count and a null hint to the block allocator.
        EPColor* result = AllocateEPColorBlock(_Count, null);
        return result;
    }

    internal static unsafe void DeallocateAuxConts(std.AuxContAllocator* allocator, std._Aux_cont* _Ptr, uint __unnamed001)
    {
        // Frees with delete. The element count parameter is unused.
        delete((void*)_Ptr);
    }

    internal static unsafe uint Point2DMaxSize(std.Point2DVector* vector)
    {
        uint result = MaxSize((std.Point2DAllocator*)((nint)vector + 8));
        return result;
    }

    internal static unsafe void DestroyPoint2DRange(std.Point2DVector* vector, Point2D* _First, Point2D* _Last)
    {
        // Destroys elements in [_First, _Last) using the allocator at offset 8. Storage is not
        // freed here.
        DestroyPoint2DElements(_First, _Last, (std.Point2DAllocator*)((nint)vector + 8));
    }

    internal static unsafe void DeallocatePoint2Ds(std.Point2DAllocator* allocator, Point2D* _Ptr, uint __unnamed001)
    {
        // Frees the block with delete. The count parameter is ignored, so Point2DTidy's capacity
        // value does not affect freeing.
        delete((void*)_Ptr);
    }

    internal static unsafe Point2D* AllocatePoint2Ds(std.Point2DAllocator* allocator, uint _Count)
    {
        Point2D* result = AllocatePoint2DBlock(_Count, null);
        return result;
    }

    internal static unsafe uint Point2DWithWidthMaxSize(std.Point2DWithWidthVector* vector)
    {
        // The maximum size comes from the allocator at offset 8, as for the other vector types.
        uint result = MaxSize((std.Point2DWithWidthAllocator*)((nint)vector + 8));
        return result;
    }

    internal static unsafe void DestroyPoint2DWithWidthRange(std.Point2DWithWidthVector* vector, Point2DWithWidth* _First, Point2DWithWidth* _Last)
    {
        // Destroys elements in [_First, _Last) without freeing storage, which Point2DWithWidthTidy
        // does afterwards.
        DestroyPoint2DWithWidthElements(_First, _Last, (std.Point2DWithWidthAllocator*)((nint)vector + 8));
    }

    internal static unsafe void DeallocatePoint2DWithWidths(std.Point2DWithWidthAllocator* allocator, Point2DWithWidth* _Ptr, uint __unnamed001)
    {
        // Frees the block with delete. The count parameter is ignored.
        delete((void*)_Ptr);
    }
}
