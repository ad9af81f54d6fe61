/*
 * Provides small unsafe helpers over native memory. Most treat the first 8 bytes of a structure as
 * a pointer or value and read, copy, swap or clear them, while many others just return their
 * argument or do nothing. Allocation helpers come in size-matched pairs: GrowCharBuffer and
 * GrowByteBuffer add a terminator slot, and FreeCharBuffer and FreeByteBuffer free that same size
 * for the same capacity, while the Allocate and FreeAlt helpers use the bare count. Ownership
 * moves by reading a slot, zeroing it, then writing the target, in that order. The error-code
 * getters map each exception type to a fixed Err value, the Throw helpers forward to
 * ThrowNativeException, and the Win32 and COM wrappers turn failures into HRESULTs or throws.
 */
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Compares only the first 8 bytes of the two slots as 64-bit integers. Two slots count as the
    /// same when they hold the same address or value there, whatever is stored after it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AreSameValue(std.ValueSlot* slot, std.ValueSlot* other)
    {
        return *(long*)slot == *(long*)other;
    }

    /// <summary>
    /// Reinterprets the same address as a ValueRef without reading or writing any bytes, so the
    /// result aliases source and is valid only as long as source is. ToOvAlias below does the
    /// identical cast.
    /// </summary>
    internal static std.ValueRef* ToOvView(std.SourceSlot* source)
    {
        return (std.ValueRef*)source;
    }

    internal static std.ValueRef* ToOvAlias(std.SourceSlot* source)
    {
        return (std.ValueRef*)source;
    }

    /// <summary>
    /// Copies exactly 8 bytes from source into target and returns target so the call can be
    /// chained. Any bytes in target past the first 8 stay as they were.
    /// </summary>
    internal static std.ValueSlot* CopyToValue(std.SourceSlot* source, std.ValueSlot* target)
    {
        *(long*)target = *(long*)source;
        return target;
    }

    /// <summary>
    /// Stores the node address in the holder's first 8 bytes. The holder keeps only that address
    /// and no copy of the node, so the node must outlive the holder.
    /// </summary>
    internal static std.NodeHolder* InitNodeHolder(std.NodeHolder* holder, std.NodePtr* node, std.NodeList* list)
    {
        *(long*)holder = (long)node;
        return holder;
    }

    /// <summary>
    /// The block's first 8 bytes hold a node address, and the payload sits 32 bytes past it. For
    /// example, a node at address 4096 gives a payload at 4128. GetHandlePayload applies the same
    /// 32-byte offset to handle slots.
    /// </summary>
    internal static std.NodePayload* GetBlockPayload(std.BlockHandle* block)
    {
        return (std.NodePayload*)(*(long*)block + 32L);
    }

    /// <summary>
    /// Identity check on the first 8 bytes of each handle, the same test AreSameValue uses for
    /// value slots.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AreSameHandle(std.HandleSlot* handle, std.HandleSlot* other)
    {
        return *(long*)handle == *(long*)other;
    }

    /// <summary>
    /// Runs DestroyNodeHolder on the same memory viewed as a NodeHolder, then returns the handle
    /// pointer itself so the caller can keep using that storage.
    /// </summary>
    internal static std.HandleSlot* ResetHandle(std.HandleSlot* handle)
    {
        DestroyNodeHolder((std.NodeHolder*)handle);
        return handle;
    }

    /// <summary>
    /// Copies the first 8 bytes of the list source into the handle. The source keeps its value, so
    /// afterwards both refer to the same thing and neither is cleared.
    /// </summary>
    internal static std.HandleSlot* CopyHandle(std.ListSource* source, std.HandleSlot* target)
    {
        *(long*)target = *(long*)source;
        return target;
    }

    /// <summary>
    /// DestroyTree always runs. The 16-byte storage is freed only when bit 0 of flags is set; with
    /// bit 0 clear, the memory stays with the caller. The returned pointer must not be used after a
    /// delete.
    /// </summary>
    internal static void* ReleaseRawBlock(std.RawBlock* block, uint flags)
    {
        DestroyTree((std.SourceSlot*)block);
        if ((flags & 1u) != 0u)
        {
            delete(block, (ulong)sizeof(std.RawBlock));
        }
        return block;
    }

    /// <summary>
    /// Does the DestroyTree step of ReleaseRawBlock but never frees the block. It behaves like
    /// ReleaseRawBlock called with bit 0 of flags clear, except that it returns nothing.
    /// </summary>
    internal static void FinalizeRawBlock(std.RawBlock* block)
    {
        DestroyTree((std.SourceSlot*)block);
    }

    /// <summary>
    /// This and the other Pass helpers return their argument unchanged and check nothing, null
    /// included.
    /// </summary>
    internal static std.BlockHandle* PassBlockHandle(std.BlockHandle* value)
    {
        return value;
    }

    internal static bool* PassBoolRef(bool* value)
    {
        return value;
    }

    internal static std.ValueRef* PassValueRef(std.ValueRef* value)
    {
        return value;
    }

    internal static std.ValueRef* PassValueRefAlt(std.ValueRef* value)
    {
        return value;
    }

    internal static AString* PassStringRef(AString* value, AString* unused)
    {
        return value;
    }

    internal static Wrapper* ReturnWrapper(Wrapper* wrapper, Wrapper* allocator)
    {
        return wrapper;
    }

    /// <summary>
    /// Reinterprets the source address as a Wrapper. Nothing is copied, so the Wrapper view aliases
    /// source.
    /// </summary>
    internal static Wrapper* ToWrapperView(std.SourceSlot* source)
    {
        return (Wrapper*)source;
    }

    internal static std.NodePayload* GetHandlePayload(std.HandleSlot* handle)
    {
        return (std.NodePayload*)(*(long*)handle + 32L);
    }

    internal static NodeAllocator* ReturnNodeAllocator(NodeAllocator* allocator, NodeAllocator* other)
    {
        return allocator;
    }

    internal static void ConstructStringAt(NodeAllocator* allocator, std.NodePayload* location, AString* first, AString* second)
    {
        ConstructStringPair(allocator, location, first, second);
    }

    internal static Wrapper* PassWrapper(Wrapper* value)
    {
        return value;
    }

    internal static NodeAllocator* PassNodeAllocator(NodeAllocator* value)
    {
        return value;
    }

    internal static Wrapper* ToWrapperFromPlain(std.PlainSource* source)
    {
        return (Wrapper*)source;
    }

    /// <summary>
    /// Returns target without writing to it. No bytes move from source, so target keeps whatever it
    /// held before the call.
    /// </summary>
    internal static Wrapper* AssignWrapper(Wrapper* target, Wrapper* source)
    {
        return target;
    }

    internal static Wrapper* ToWrapperAlias(std.SourceSlot* source)
    {
        return (Wrapper*)source;
    }

    internal static std.WrapperRef* ReturnWrapperRef(std.SourceSlot* source, std.WrapperRef* target)
    {
        return target;
    }

    /// <summary>
    /// Like AssignWrapper, this changes no bytes and returns target as it stands.
    /// </summary>
    internal static NodeAllocator* AssignNodeAllocator(NodeAllocator* target, NodeAllocator* source)
    {
        return target;
    }

    internal static std.NodeRange* ReturnNodeRange(std.ListSource* source, std.NodeRange* range)
    {
        return range;
    }

    internal static std.WrapperRef* PassWrapperRef(std.WrapperRef* value)
    {
        return value;
    }

    internal static std._One_then_variadic_args_t* PassOneArgTag(std._One_then_variadic_args_t* value)
    {
        return value;
    }

    internal static std.NodeRange* PassNodeRange(std.NodeRange* value)
    {
        return value;
    }

    internal static Wrapper* ToWrapperAliasPlain(std.PlainSource* source)
    {
        return (Wrapper*)source;
    }

    internal static std.WrapperRef* ToWrapperRefView(std.SourceSlot* source)
    {
        return (std.WrapperRef*)source;
    }

    /// <summary>
    /// Forwards to FindElementPtr, which reads the head address out of source itself.
    /// </summary>
    internal static std.ElementPtr* GetElementPtr(std.SourceSlot* source, ElementId* id)
    {
        return FindElementPtr(source, id);
    }

    /// <summary>
    /// Forwards to FindNodePtr unchanged.
    /// </summary>
    internal static std.NodePtr* GetNodePtr(std.ListSource* source, std.NodePayload* key)
    {
        return FindNodePtr(source, key);
    }

    /// <summary>
    /// Swaps in a new pointer and returns the one it replaced. The old 8 bytes are read before the
    /// write, so when slot and newValue are the same location, that value is both returned and
    /// kept.
    /// </summary>
    internal static std.ElementPtr* ExchangeElementPtr(std.ElementPtr** slot, std.ElementPtr** newValue)
    {
        long previous = *(long*)slot;
        *(long*)slot = *(long*)newValue;
        return (std.ElementPtr*)previous;
    }

    internal static void NoOpElementPtr(std.ElementPtr** slot)
    {
    }

    /// <summary>
    /// Plain 8-byte copy that leaves source as it was. ExchangeElementPtr, by contrast, also hands
    /// back what was overwritten.
    /// </summary>
    internal static void CopyElementPtr(std.ElementPtr** target, std.ElementPtr** source)
    {
        *(long*)target = *(long*)source;
    }

    internal static std.WrapperRef* ToWrapperRefFromSource(std.WrapperSource* source)
    {
        return (std.WrapperRef*)source;
    }

    /// <summary>
    /// The head address is read from the first 8 bytes of source and handed to FindElementNode
    /// together with the container.
    /// </summary>
    internal static std.ElementPtr* FindElementPtr(std.SourceSlot* source, ElementId* id)
    {
        long head = *(long*)source;
        return FindElementNode((Wrapper*)source, head, id);
    }

    internal static std.NodePtr* FindNodePtr(std.ListSource* source, std.NodePayload* key)
    {
        // The head address is read the same way as in FindElementPtr, then passed to FindStringPairNode.
        long head = *(long*)source;
        // The list source is passed both as the NodeAllocator and as the place the head was read
        // from, so the lookup and its starting node come from the same memory.
        return FindStringPairNode((NodeAllocator*)source, head, key);
    }

    internal static ElementId* PassElementId(ElementId* value)
    {
        return value;
    }

    internal static void NoOpElementIdFree(Wrapper* allocator, ElementId* id)
    {
    }

    internal static std.ElementPtr** PassElementPtrRef(std.ElementPtr** value)
    {
        return value;
    }

    internal static std.ElementPtr** PassElementPtrRefAlt(std.ElementPtr** value)
    {
        return value;
    }

    /// <summary>
    /// Writes the pointer into location and returns location, so a chained assignment sees the new
    /// value.
    /// </summary>
    internal static std.ElementPtr** AssignElementPtrRef(std.ElementPtr** location, std.ElementPtr** source)
    {
        *(long*)location = *(long*)source;
        return location;
    }

    internal static ElementId* PassElementIdAlt(ElementId* value)
    {
        return value;
    }

    internal static std.NodePayload* PassNodePayload(std.NodePayload* value)
    {
        return value;
    }

    internal static void NoOpElementIdRelease(Wrapper* allocator, ElementId* id)
    {
    }

    internal static void NoOpValueElement(std.ValueRef* value, std.ElementPtr* element)
    {
    }

    internal static void NoOpNodeListInsert(std.NodeList* list, std.NodePtr* node)
    {
    }

    internal static void CopyElementPtrSlot(std.ElementPtr** target, std.ElementPtr** source)
    {
        *(long*)target = *(long*)source;
    }

    internal static std.ElementPtr** PassElementPtrSlot(std.ElementPtr** value)
    {
        return value;
    }

    internal static std.ElementPtr** AssignElementPtrSlot(std.ElementPtr** location, std.ElementPtr** source)
    {
        *(long*)location = *(long*)source;
        return location;
    }

    /// <summary>
    /// Same exchange as ExchangeElementPtr, except the new value arrives through an untyped pointer
    /// slot. Its 8 bytes are stored exactly as they are.
    /// </summary>
    internal static std.ElementPtr* ExchangeElementPtrRaw(std.ElementPtr** slot, void** newValue)
    {
        long previous = *(long*)slot;
        *(long*)slot = *(long*)newValue;
        return (std.ElementPtr*)previous;
    }

    internal static void NoOpIteratorInit(std._Iterator_base0* iterator, void* container)
    {
    }

    internal static bool* PassBoolRefAlt(bool* value)
    {
        return value;
    }

    /// <summary>
    /// No memory is obtained here. The given address is returned so construction happens in storage
    /// the caller already holds. The other PlacementAllocate overload does the same for its own tag
    /// type.
    /// </summary>
    internal static void* PlacementAllocate(ulong size, void* where, m.__clr_placement_new_t tag)
    {
        return where;
    }

    /// <summary>
    /// The first 8 bytes are zeroed before SetNativeString runs, so SetNativeString always starts
    /// from a null value.
    /// </summary>
    internal static AString* InitStringFromText(AString* target, string text)
    {
        *(long*)target = 0L;
        SetNativeString((ATL.StringBase*)target, text);
        return target;
    }

    internal static ATL.IAtlStringMgr* GetStringManager()
    {
        // Returns whatever AfxGetStringManager reports. Nothing is cached here, so every call asks
        // again.
        return AfxGetStringManager();
    }

    internal static void FreeMemory(void* block)
    {
        // Releases a block obtained from AllocateMemory; the two use delete and @new as a pair.
        delete(block);
    }

    internal static void* AllocateMemory(ulong size)
    {
        return @new(size);
    }

    internal static void* PlacementAllocate(ulong size, void* where, e.__clr_placement_new_t tag)
    {
        return where;
    }

    internal static int HRESULT_FROM_WIN32(uint x)
    {
        uint result;
        // When x read as a signed int is zero or negative, it is returned as is: 0 stays 0
        // (success), and any value with the top bit set is treated as already being an HRESULT.
        // Otherwise the low 16 bits are kept and combined with 0x80070000. For example, x = 5
        // gives 0x80070005, and x = 0x12345 gives 0x80072345 because the bits above the low 16 are
        // dropped.
        if ((int)x <= 0)
        {
            result = x;
        }
        else
        {
            result = (x & 0xFFFFu) | 0x80070000u;
        }
        return (int)result;
    }

    internal static void ThrowIfFailed(int hr)
    {
        // Only the single value -2147024882 takes the memory-exception path. The method does not
        // test for success itself: any other value, 0 included, is passed on to
        // AfxThrowOleException, so callers decide beforehand that hr is a failure.
        if (hr == -2147024882)
        {
            AfxThrowMemoryException();
        }
        AfxThrowOleException(hr);
    }

    internal static void NoOpCriticalSectionInit(ATL.CComCriticalSection* section)
    {
    }

    internal static int InitCriticalSectionChecked(ATL.CComCriticalSection* section)
    {
        int result = 0;
        // A zero return from InitializeCriticalSectionEx counts as failure. The thread's last Win32
        // error is then turned into an HRESULT. Otherwise the result stays 0, which is S_OK.
        if (InitializeCriticalSectionEx((_RTL_CRITICAL_SECTION*)section, 0u, 0u) == 0)
        {
            result = HRESULT_FROM_WIN32(GetLastError());
        }
        return result;
    }

    internal static int DeleteCriticalSectionChecked(ATL.CComCriticalSection* section)
    {
        // DeleteCriticalSection returns nothing, so this wrapper always reports 0. The section
        // must be initialized again before any further use.
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)section);
        return 0;
    }

    internal static char* CopyBstr(ATL.BstrWrapper* bstr)
    {
        // A null BSTR yields null rather than a new empty string. Otherwise the byte length, not
        // the character count, is read and copied, so embedded zero characters and odd byte counts
        // carry over. The new string belongs to the caller, who frees it with SysFreeString.
        long value = *(long*)bstr;
        if (value == 0L)
        {
            return null;
        }
        uint length = SysStringByteLen((char*)value);
        return SysAllocStringByteLen((sbyte*)value, length);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsBstrEmpty(ATL.BstrWrapper* bstr)
    {
        // Only a null BSTR counts as empty. A non-null string of length zero makes this return
        // false.
        return *(long*)bstr == 0L;
    }

    internal static int CopyVariant(ATL.CComVariant* target, tagVARIANT* source)
    {
        // VariantCopy clears the target before copying into it, so target must already hold a
        // valid VARIANT. Its HRESULT is returned to the caller unchanged.
        return VariantCopy((tagVARIANT*)target, source);
    }

    /// <summary>
    /// Stores the manager pointer in the first 8 bytes of the nil string data.
    /// </summary>
    internal static void InitNilStringData(ATL.CNilStringData* data, ATL.IAtlStringMgr* manager)
    {
        *(long*)data = (long)manager;
    }

    /// <summary>
    /// Copies the 8-byte span value and returns target for chaining.
    /// </summary>
    internal static ATL.CFileTimeSpan* AssignFileTimeSpan(ATL.CFileTimeSpan* target, ATL.CFileTimeSpan* span)
    {
        *(long*)target = *(long*)span;
        return target;
    }

    /// <summary>
    /// Does no work and always reports 0.
    /// </summary>
    internal static int _AfxInitManaged()
    {
        return 0;
    }

    internal static CDumpContext* AssignDumpContext(CDumpContext* target, CDumpContext* source)
    {
        return target;
    }

    internal static ATL.CHandle* TransferHandle(ATL.CHandle* target, ATL.CHandle* source)
    {
        // Moves ownership by reading the handle, clearing source, then writing target. Because the
        // read comes first, transferring a handle onto itself keeps it. Whatever target held
        // before is overwritten here without being closed.
        long handle = *(long*)source;
        *(long*)source = 0L;
        *(long*)target = handle;
        return target;
    }

    /// <summary>
    /// Stores the handle without any check, overwriting whatever target held without closing it.
    /// </summary>
    internal static void AttachHandle(ATL.CHandle* target, void* handle)
    {
        *(long*)target = (long)handle;
    }

    internal static void* DetachHandle(ATL.CHandle* target)
    {
        // Returns the stored handle and leaves target holding 0. From then on the caller owns the
        // handle and target no longer refers to it.
        long handle = *(long*)target;
        *(long*)target = 0L;
        return (void*)handle;
    }

    internal static ATL.CAtlReleaseManagedClassFactories* PassClassFactoryReleaser(ATL.CAtlReleaseManagedClassFactories* releaser)
    {
        return releaser;
    }

    internal static void RegisterExitCleanup()
    {
        // Registers ReleaseStringManager with the managed atexit list, so it runs during module exit.
        _atexit_m(&ReleaseStringManager);
    }

    /// <summary>
    /// Reinterprets the concrete manager as its interface pointer at the same address.
    /// </summary>
    internal static ATL.IAtlStringMgr* ToStringManagerInterface(ATL.CAtlStringMgr* manager)
    {
        return (ATL.IAtlStringMgr*)manager;
    }

    internal static ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* InitStringManagerStatics(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* initializer)
    {
        // InitializeStringManager runs on every call; nothing here limits it to a single call.
        InitializeStringManager();
        return initializer;
    }

    internal static void* ToVoidPointer(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* initializer)
    {
        return initializer;
    }

    internal static void InitStringManagerOnce()
    {
        // Like InitStringManagerStatics, this calls InitializeStringManager every time it runs.
        // The method keeps no flag that would stop a second call.
        InitializeStringManager();
    }

    internal static void DestroyExceptionPtr(std.exception_ptr* exception)
    {
        // Hands the exception pointer to __ExceptionPtrDestroy. The exception_ptr should not be
        // read again afterwards.
        __ExceptionPtrDestroy(exception);
    }

    internal static void NoOpContainerSwap(std._Container_base0* container, std._Container_base0* other)
    {
    }

    internal static void NoOpContainerAllocator(std._Container_base0* container, std._Fake_allocator* allocator)
    {
    }

    /// <summary>
    /// Copies only the first 8 bytes of the iterator base and returns target.
    /// </summary>
    internal static std._Iterator_base12* CopyIteratorBase(std._Iterator_base12* target, std._Iterator_base12* source)
    {
        *(long*)target = *(long*)source;
        return target;
    }

    internal static void _Check_memory_order(uint order)
    {
    }

    /// <summary>
    /// Both tokens share the same stop state. Only a non-null state is passed to fetch_add, with a
    /// count of 1 and relaxed ordering. A token without state copies as null.
    /// </summary>
    internal static std.stop_token* CopyStopToken(std.stop_token* target, std.stop_token* other)
    {
        std._Stop_state* state = (std._Stop_state*)*(long*)other;
        *(long*)target = (long)state;
        if (state != null)
        {
            fetch_add((std.atomic_uint*)state, 1u, std.memory_order.relaxed);
        }
        return target;
    }

    internal static ulong* MaxULongRef(ulong* left, ulong* right)
    {
        // Returns a pointer to the larger value, not the value itself. On a tie, left is returned:
        // 4 and 4 give left.
        return *left >= *right ? left : right;
    }

    /// <summary>
    /// A copy starts with a count of 0 instead of the source's count, so the new object never
    /// inherits the source's references. The private and thread-safe variants below follow the same
    /// rule.
    /// </summary>
    internal static ReferenceCount* ResetRefCount(ReferenceCount* target, ReferenceCount* source)
    {
        *(int*)target = 0;
        return target;
    }

    internal static PrivateReferenceCount* ResetPrivateRefCount(PrivateReferenceCount* target, PrivateReferenceCount* source)
    {
        *(int*)target = 0;
        return target;
    }

    /// <summary>
    /// The default setup also starts the count at 0.
    /// </summary>
    internal static ReferenceCount* ResetRefCount(ReferenceCount* target)
    {
        *(int*)target = 0;
        return target;
    }

    internal static ThreadSafeReferenceCount* ResetThreadSafeRefCount(ThreadSafeReferenceCount* target, ThreadSafeReferenceCount* source)
    {
        *(int*)target = 0;
        return target;
    }

    /// <summary>
    /// Clears the proxy holder's pointer to 0.
    /// </summary>
    internal static ReferenceableClass.ProxyHolder* ResetProxyHolder(ReferenceableClass.ProxyHolder* holder)
    {
        *(long*)holder = 0L;
        return holder;
    }

    /// <summary>
    /// Keeps the target address in the proxy's first 8 bytes. This method does not touch the
    /// target's reference count.
    /// </summary>
    internal static void InitProxyObject(ProxyObject* proxy, ProxyObjectTag tag, ReferenceableClass* target)
    {
        *(long*)proxy = (long)target;
    }

    internal static void NoOpFieldLocation(FieldLocation* location)
    {
    }

    /// <summary>
    /// Both field-location checks ignore their argument: this one always reports true, and
    /// IsFieldLocationFalse always reports false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFieldLocationTrue(FieldLocation* location)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFieldLocationFalse(FieldLocation* location)
    {
        return false;
    }

    /// <summary>
    /// The plain server exception maps to the general Err.Failure. CentralModelException and
    /// ServerModelCorruptedException map to it as well, so a Failure code does not identify which
    /// of these was raised.
    /// </summary>
    internal static Err GetRevitServerErrorCode(RevitServerNativeException* exception)
    {
        return Err.Failure;
    }

    internal static void ThrowRevitServerNative(RevitServerNativeException* exception)
    {
        // Every Throw method here hands its exception to ThrowNativeException as an
        // ApplicationException pointer.
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static Err GetCommunicationErrorCode(RevitServerCommunicationNativeException* exception)
    {
        return Err.ServerCommunication;
    }

    internal static void ThrowCommunicationNative(RevitServerCommunicationNativeException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static void ThrowInternalNative(RevitServerInternalNativeException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static Err GetLowDiskSpaceErrorCode(RevitServerLowDiskSpaceNativeException* exception)
    {
        return Err.ServerLowDiskSpace;
    }

    internal static void ThrowLowDiskSpaceNative(RevitServerLowDiskSpaceNativeException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static Err GetUnauthorizedErrorCode(RevitServerUnauthorizedNativeException* exception)
    {
        return Err.ServerUnauthorized;
    }

    internal static void ThrowUnauthorizedNative(RevitServerUnauthorizedNativeException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static Err GetUnauthenticatedErrorCode(RevitServerUnauthenticatedUserNativeException* exception)
    {
        return Err.ServerUnauthenticatedUser;
    }

    internal static void ThrowUnauthenticatedNative(RevitServerUnauthenticatedUserNativeException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static Err GetCollaborationUnavailableErrorCode(RevitServerCollaborationNotAvailableNativeException* exception)
    {
        return Err.CollaborationNotAvailable;
    }

    internal static void ThrowCollaborationUnavailableNative(RevitServerCollaborationNotAvailableNativeException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    /// <summary>
    /// This type and CentralModelAlreadyExistsException both map to Err.ModelAlreadyExists, so the
    /// code alone cannot tell them apart.
    /// </summary>
    internal static Err GetModelExistsErrorCode(RevitServerModelAlreadyExistsNativeException* exception)
    {
        return Err.ModelAlreadyExists;
    }

    internal static void ThrowModelExistsNative(RevitServerModelAlreadyExistsNativeException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static Err GetNameConventionErrorCode(RevitServerModelNameBreaksConventionNativeException* exception)
    {
        return Err.ModelNameBreaksConvention;
    }

    internal static void ThrowNameConventionNative(RevitServerModelNameBreaksConventionNativeException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static Err GetCentralModelErrorCode(CentralModelException* exception)
    {
        return Err.Failure;
    }

    internal static void ThrowCentralModel(CentralModelException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static Err GetModelCorruptedErrorCode(ServerModelCorruptedException* exception)
    {
        return Err.Failure;
    }

    internal static void ThrowModelCorrupted(ServerModelCorruptedException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static Err GetFileCommunicationErrorCode(CentralFileCommunicationException* exception)
    {
        return Err.CentralFileCommunication;
    }

    internal static void ThrowFileCommunication(CentralFileCommunicationException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static Err GetAccessDeniedErrorCode(CentralModelAccessDeniedException* exception)
    {
        return Err.CentralModelAccessDenied;
    }

    internal static void ThrowAccessDenied(CentralModelAccessDeniedException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static Err GetContentionErrorCode(CentralModelContentionException* exception)
    {
        return Err.CentralModelContention;
    }

    /// <summary>
    /// Each Throw helper here only casts and forwards; none of them consults an Err value.
    /// </summary>
    internal static void ThrowIncompatibleRollback(CentralModelIncompatibleRollbackException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static void ThrowIncompatible(CentralModelIncompatibleException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static void ThrowIncompatibleRelinquish(CentralModelIncompatibleRelinquishException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static void ThrowVersionArchived(CentralModelVersionArchivedException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static void ThrowVersionArchivedOnElementsCheckout(CentralModelVersionArchivedOnCheckoutElementsException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static void ThrowVersionArchivedOnWorksetsCheckout(CentralModelVersionArchivedOnCheckoutWorksetsException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static Err GetRequestTooLargeErrorCode(CheckoutElementsRequestTooLargeException* exception)
    {
        return Err.CheckoutRequestTooLarge;
    }

    internal static void ThrowRequestTooLarge(CheckoutElementsRequestTooLargeException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static void ThrowIncompatibleStcWithoutSave(CentralModelIncompatibleSTCWithoutSaveException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static Err GetIncompatibleOverwrittenErrorCode(CentralModelIncompatibleOverwrittenException* exception)
    {
        return Err.CentralModelOverwritten;
    }

    internal static void ThrowIncompatibleOverwritten(CentralModelIncompatibleOverwrittenException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static void ThrowIncompatibleMerge(CentralModelIncompatibleMergeException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static Err GetIsOldVersionErrorCode(CentralModelIsOldVersionException* exception)
    {
        return Err.CentralModelIsOldVersion;
    }

    internal static void ThrowIsOldVersion(CentralModelIsOldVersionException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static Err GetModelMissingErrorCode(CentralModelMissingException* exception)
    {
        return Err.CentralModelMissing;
    }

    internal static void ThrowModelMissing(CentralModelMissingException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static void ThrowOutdatedDirectlyOpened(OutdatedDirectlyOpenedCentralException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static Err GetHasNewVersionErrorCode(CentralModelHasNewVersionException* exception)
    {
        return Err.CentralModelHasNewVersion;
    }

    internal static void ThrowHasNewVersion(CentralModelHasNewVersionException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    internal static Err GetAlreadyExistsErrorCode(CentralModelAlreadyExistsException* exception)
    {
        return Err.ModelAlreadyExists;
    }

    internal static void ThrowAlreadyExists(CentralModelAlreadyExistsException* exception)
    {
        ThrowNativeException((ApplicationException*)exception);
    }

    /// <summary>
    /// Returns target unchanged; nothing is copied from source.
    /// </summary>
    internal static RefCounted* ResetRefCounted(RefCounted* target, RefCounted* source)
    {
        return target;
    }

    internal static int AlignUp(int value, uint alignment)
    {
        // Rounds value up to the next multiple of alignment. For example, 13 with alignment 8
        // gives (13 + 7) & ~7 = 16, and 16 stays 16. The mask gives this result only when
        // alignment is a power of two, and alignment 0 makes the mask 0, so the result is 0.
        return (value + (int)alignment - 1) & ~((int)alignment - 1);
    }

    internal static std.OwnerPtr* MoveOwnerPtr(std.OwnerPtr* target, std.OwnerSlot* source)
    {
        // Uses the same read, clear, write order as TransferHandle. Afterwards source holds 0
        // unless target and source share storage, in which case the pointer survives.
        long concept = *(long*)source;
        *(long*)source = 0L;
        *(long*)target = concept;
        return target;
    }

    internal static std.OwnerSlot* ResetOwnerSlot(std.OwnerSlot* slot, void* unused)
    {
        *(long*)slot = 0L;
        return slot;
    }

    internal static void ReleaseStringHolder(ATL.StringHolder* holder)
    {
        // Passes the holder straight to ReleaseNativeString.
        ReleaseNativeString(holder);
    }

    internal static ulong GetSixteen(SizeProvider* provider)
    {
        // Returns a fixed 16 whatever the provider; GetEight likewise always returns 8.
        return 16ul;
    }

    internal static ulong GetEight(SizeProvider* provider)
    {
        return 8ul;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasOwnerPtr(std.OwnerPtr* owner)
    {
        // A zero first word means there is no owner. GetOwnerConcept returns that same word as the
        // concept pointer, so it yields null in that case.
        return *(long*)owner != 0L;
    }

    internal static OnDetachedField.OnDetachedFieldConcept* GetOwnerConcept(std.OwnerPtr* owner)
    {
        return (OnDetachedField.OnDetachedFieldConcept*)*(long*)owner;
    }

    internal static void NoOpCharHolder(std.CharHolder* holder)
    {
    }

    internal static void NoOpByteBlock(std.ByteBlock* block)
    {
    }

    internal static void NoOpByteHolder(std.ByteHolder* holder)
    {
    }

    internal static void NoOpCharBlock(std.CharBlock* block)
    {
    }

    internal static ulong* MinULongRef(ulong* left, ulong* right)
    {
        // Returns a pointer to the smaller value. On a tie, left is returned, as in MaxULongRef.
        return *right >= *left ? left : right;
    }

    internal static std.IterBase* PassIterBase(std.IterBase* value)
    {
        return value;
    }

    /// <summary>
    /// Copies the concept pointer into the builder but does not clear the concept slot, unlike
    /// ExtractOwnerConcept. Both therefore refer to the same concept afterwards.
    /// </summary>
    internal static std.IterBuilder* InitIterBuilder(std.IterBuilder* builder, std._One_then_variadic_args_t tag, std.IterBase* value, OnDetachedField.OnDetachedFieldConcept** concept)
    {
        *(long*)builder = *(long*)concept;
        return builder;
    }

    /// <summary>
    /// Starts the iterator with a null first word.
    /// </summary>
    internal static std.IterZeroInit* InitIterZero(std.IterZeroInit* iterator, std._Zero_then_variadic_args_t tag)
    {
        *(long*)iterator = 0L;
        return iterator;
    }

    internal static sbyte* PassSbytePtr(sbyte* value)
    {
        return value;
    }

    internal static int* IntPtrFromSource(std.IntSource* source)
    {
        return (int*)source;
    }

    internal static std.StringAlloc* PassStringAlloc(std.StringAlloc* value)
    {
        return value;
    }

    internal static std.ByteAlloc* PassByteAlloc(std.ByteAlloc* value)
    {
        return value;
    }

    internal static std.IterView* ToIterView(std.IterBuilder* builder)
    {
        return (std.IterView*)builder;
    }

    internal static std.IterBase* ToIterBase(std.IterZeroInit* iterator)
    {
        return (std.IterBase*)iterator;
    }

    /// <summary>
    /// Takes the pointer out of the slot. The slot holds 0 afterwards, and the caller becomes
    /// responsible for the returned concept.
    /// </summary>
    internal static OnDetachedField.OnDetachedFieldConcept* ExtractOwnerConcept(std.OwnerSlot* slot)
    {
        long concept = *(long*)slot;
        *(long*)slot = 0L;
        return (OnDetachedField.OnDetachedFieldConcept*)concept;
    }

    internal static std.IterBase* ToIterBaseFromOwner(std.OwnerSlot* slot)
    {
        return (std.IterBase*)slot;
    }

    internal static void NoOpByteBlockBxty(std.ByteBlock._Bxty* block)
    {
    }

    internal static void NoOpCharBlockBxty(std.CharBlock._Bxty* block)
    {
    }

    internal static std.ByteAlloc* ResetByteAlloc(std.ByteAlloc* target, std.ByteAlloc* allocator)
    {
        return target;
    }

    internal static std.StringAlloc* ToStringAlloc(std.StringSource* source)
    {
        return (std.StringAlloc*)source;
    }

    internal static std.ByteAlloc* ToByteAlloc(std.SizeSource* source)
    {
        return (std.ByteAlloc*)source;
    }

    internal static std.ByteAlloc* ToByteAllocAlias(std.SizeSource* source)
    {
        return (std.ByteAlloc*)source;
    }

    /// <summary>
    /// Reports 2^63-1 as the largest size.
    /// </summary>
    internal static ulong GetMaxSize(std.SizeSource* source)
    {
        return long.MaxValue;
    }

    internal static std.ByteAlloc* AssignByteAlloc(std.ByteAlloc* target, std.ByteAlloc* source)
    {
        return target;
    }

    internal static std.ByteVectorRef* AssignByteVectorRef(std.ByteVectorRef* target, std.ByteVectorRef* source)
    {
        return target;
    }

    internal static std.CharVectorRef* AssignCharVectorRef(std.CharVectorRef* target, std.CharVectorRef* source)
    {
        return target;
    }

    internal static std.PtrVectorRef* AssignPtrVectorRef(std.PtrVectorRef* target, std.PtrVectorRef* source)
    {
        return target;
    }

    internal static std.StringAlloc* AssignStringAlloc(std.StringAlloc* target, std.StringAlloc* source)
    {
        return target;
    }

    internal static std.IterView* AssignIterView(std.IterView* view, std.IterBase* source)
    {
        return view;
    }

    /// <summary>
    /// Allocates one extra byte for a terminator. For example, a capacity of 15 asks _Allocate for
    /// 16 bytes. The capacity is then put back, so the value the caller holds stays unchanged.
    /// </summary>
    internal static sbyte* GrowByteBuffer(std.ByteAlloc* allocator, ulong* capacity)
    {
        *capacity = *capacity + 1ul;
        void* block = _Allocate(*capacity);
        *capacity = *capacity - 1ul;
        return (sbyte*)block;
    }

    /// <summary>
    /// Copies the pointer value only, not the bytes it points to.
    /// </summary>
    internal static void CopySbytePtr(sbyte** target, sbyte** source)
    {
        *target = *source;
    }

    internal static OnDetachedField.OnDetachedFieldConcept** PassConceptRef(OnDetachedField.OnDetachedFieldConcept** value)
    {
        return value;
    }

    internal static std.StringAlloc* PassStringAllocAlt(std.StringAlloc* value)
    {
        return value;
    }

    /// <summary>
    /// Adds one element for a terminator, then converts elements to bytes at two per char. For
    /// example, a capacity of 7 allocates 8 chars, which is 16 bytes. Counts above 2^63-1 go to
    /// _Throw_bad_array_new_length before the doubling, because doubling them would not fit in 64
    /// bits. The capacity is restored before returning, so the caller sees the value it passed in.
    /// </summary>
    internal static char* GrowCharBuffer(std.StringAlloc* allocator, ulong* capacity)
    {
        *capacity = *capacity + 1ul;
        ulong count = *capacity;
        if (count > long.MaxValue)
        {
            _Throw_bad_array_new_length();
        }
        void* block = _Allocate(count * 2ul);
        *capacity = *capacity - 1ul;
        return (char*)block;
    }

    internal static void CopyCharPtr(char** target, char** source)
    {
        *target = *source;
    }

    internal static char* PassCharPtr(char* value)
    {
        return value;
    }

    internal static std.ByteAlloc* PassByteAllocAlt(std.ByteAlloc* value)
    {
        return value;
    }

    /// <summary>
    /// Same exchange pattern as ExchangeElementPtr, applied to concept pointers: the old value is
    /// read first and returned.
    /// </summary>
    internal static OnDetachedField.OnDetachedFieldConcept* ExchangeConceptPtr(OnDetachedField.OnDetachedFieldConcept** slot, void** newValue)
    {
        long previous = *(long*)slot;
        *(long*)slot = *(long*)newValue;
        return (OnDetachedField.OnDetachedFieldConcept*)previous;
    }

    internal static std.ByteBlock* PassByteBlock(std.ByteBlock* value)
    {
        return value;
    }

    internal static void CopyCharPtrAlt(char** target, char** source)
    {
        *target = *source;
    }

    internal static std.CharBlock* PassCharBlock(std.CharBlock* value)
    {
        return value;
    }

    internal static void CopySbytePtrAlt(sbyte** target, sbyte** source)
    {
        *target = *source;
    }

    internal static std.StringAlloc* ToStringAllocFromChar(std.CharHolder* holder)
    {
        return (std.StringAlloc*)holder;
    }

    internal static void NoOpByteBlockBxtyAlt(std.ByteBlock._Bxty* block)
    {
    }

    internal static void NoOpByteBlockAlt(std.ByteBlock* block)
    {
    }

    internal static std.StringAlloc* ResetStringAlloc(std.StringAlloc* target, std.StringAlloc* allocator)
    {
        return target;
    }

    internal static std.ByteAlloc* ToByteAllocFromHolder(std.ByteHolder* holder)
    {
        return (std.ByteAlloc*)holder;
    }

    internal static std.ByteAlloc* ToByteAllocFromHolderAlias(std.ByteHolder* holder)
    {
        return (std.ByteAlloc*)holder;
    }

    internal static void NoOpCharBlockBxtyAlt(std.CharBlock._Bxty* block)
    {
    }

    internal static void NoOpCharBlockAlt(std.CharBlock* block)
    {
    }

    /// <summary>
    /// Reports the full 64-bit range as the largest byte count.
    /// </summary>
    internal static ulong GetMaxByteCount(std.ByteAlloc* allocator)
    {
        return ulong.MaxValue;
    }

    internal static std.StringAlloc* ToStringAllocAlias(std.StringSource* source)
    {
        return (std.StringAlloc*)source;
    }

    internal static void NoOpStringSource(std.StringSource* source, std.StringSource* other)
    {
    }

    /// <summary>
    /// The limit is one below 2^63-1. GrowCharBuffer adds 1 for the terminator, so a capacity of
    /// 2^63-2 reaches exactly 2^63-1, the largest count that passes its check.
    /// </summary>
    internal static ulong GetMaxStringCount(std.StringSource* source)
    {
        return long.MaxValue - 1;
    }

    internal static void FreeCharBuffer(std.StringAlloc* allocator, char* oldBuffer, ulong capacity)
    {
        // Frees the size GrowCharBuffer allocated for the same capacity: capacity 7 frees (7 + 1)
        // * 2 = 16 bytes. The capacity passed here must equal the one used at allocation, or
        // _Deallocate receives a size that does not match the block.
        _Deallocate(oldBuffer, (capacity + 1ul) * 2ul);
    }

    internal static void NoOpSizeSource(std.SizeSource* source, std.SizeSource* other)
    {
    }

    internal static void FreeByteBuffer(std.ByteAlloc* allocator, sbyte* oldBuffer, ulong capacity)
    {
        // Matches GrowByteBuffer: a capacity of 15 frees 16 bytes, counting the terminator byte.
        _Deallocate(oldBuffer, capacity + 1ul);
    }

    internal static void CopySbyteValue(sbyte* target, sbyte* source)
    {
        *target = *source;
    }

    internal static void CopyCharValue(char* target, char* source)
    {
        *target = *source;
    }

    internal static sbyte** PassSbytePtrRef(sbyte** value)
    {
        return value;
    }

    internal static sbyte* AllocateByteBuffer(std.ByteAlloc* allocator, ulong* count)
    {
        // Allocates exactly count bytes, with no terminator slot and no size check, unlike
        // AllocateCharBuffer.
        return (sbyte*)_Allocate(*count);
    }

    internal static sbyte** PassSbytePtrRefAlt(sbyte** value)
    {
        return value;
    }

    internal static sbyte** PassSbytePtrRefAlt2(sbyte** value)
    {
        return value;
    }

    /// <summary>
    /// Writes the pointer into location and returns location.
    /// </summary>
    internal static sbyte** AssignSbytePtr(sbyte** location, sbyte** source)
    {
        *location = *source;
        return location;
    }

    internal static char* AllocateCharBuffer(std.StringAlloc* allocator, ulong* count)
    {
        ulong length = *count;
        // Any length above 2^63-1 goes to _Throw_bad_array_new_length before the multiplication,
        // because length * 2 would exceed 64 bits. No terminator slot is added here.
        if (length > long.MaxValue)
        {
            _Throw_bad_array_new_length();
        }
        return (char*)_Allocate(length * 2ul);
    }

    internal static char** PassCharPtrRef(char** value)
    {
        return value;
    }

    internal static char** PassCharPtrRefAlt(char** value)
    {
        return value;
    }

    internal static char** AssignCharPtr(char** location, char** source)
    {
        *location = *source;
        return location;
    }

    internal static char** PassCharPtrRefAlt2(char** value)
    {
        return value;
    }

    internal static char** AssignCharPtrAlt(char** location, char** source)
    {
        *location = *source;
        return location;
    }

    internal static sbyte** AssignSbytePtrAlt(sbyte** location, sbyte** source)
    {
        *location = *source;
        return location;
    }

    internal static void NoOpCharPtrRef(char** value)
    {
    }

    internal static void NoOpSbytePtrRef(sbyte** value)
    {
    }

    internal static std.StringAlloc* ToStringAllocFromCharAlias(std.CharHolder* holder)
    {
        return (std.StringAlloc*)holder;
    }

    internal static ulong GetMaxCharCount(std.StringAlloc* allocator)
    {
        // 2^63-1 is also the largest count AllocateCharBuffer accepts before doubling.
        return long.MaxValue;
    }

    internal static void CopySbyteValueAlt(sbyte* target, sbyte* source)
    {
        *target = *source;
    }

    internal static void CopyCharValueAlt(char* target, char* source)
    {
        *target = *source;
    }

    internal static void FreeCharBufferAlt(std.StringAlloc* allocator, char* buffer, ulong count)
    {
        // Pairs with AllocateCharBuffer and AllocateCharBufferAlt: count chars are freed as count
        // * 2 bytes, with no terminator slot added.
        _Deallocate(buffer, count * 2ul);
    }

    internal static void FreeByteBufferAlt(std.ByteAlloc* allocator, sbyte* buffer, ulong count)
    {
        // Pairs with AllocateByteBuffer and AllocateByteBufferAlt: the count is freed as given, in
        // bytes.
        _Deallocate(buffer, count);
    }

    internal static char* AllocateCharBufferAlt(std.StringAlloc* allocator, ulong count)
    {
        // Same limit check as AllocateCharBuffer, but the count is taken by value instead of
        // through a pointer.
        if (count > long.MaxValue)
        {
            _Throw_bad_array_new_length();
        }
        return (char*)_Allocate(count * 2ul);
    }

    internal static sbyte* AllocateByteBufferAlt(std.ByteAlloc* allocator, ulong count)
    {
        return (sbyte*)_Allocate(count);
    }

    internal static ulong GetCharByteSize(ulong count)
    {
        // Converts a char count to bytes, so 10 chars give 20 bytes. Counts above 2^63-1 go to
        // _Throw_bad_array_new_length before the doubling.
        if (count > long.MaxValue)
        {
            _Throw_bad_array_new_length();
        }
        return count * 2ul;
    }

    internal static ulong PassCount(ulong count)
    {
        // Returns the count unchanged.
        return count;
    }
}
