internal partial class Module1
{
    /// <summary>
    /// Returns `a` unchanged and ignores `pszCategoryName`; nothing is written into the object.
    /// InitWithCategoryName2 through InitWithCategoryName14 below behave the same way, each for its
    /// own pointer type.
    /// </summary>
    internal static unsafe ATL.wh* InitWithCategoryName1(ATL.wh* a, char* pszCategoryName)
    {
        return a;
    }

    internal static unsafe ATL.wj* InitWithCategoryName2(ATL.wj* a, char* pszCategoryName)
    {
        return a;
    }

    internal static unsafe ATL.wl* InitWithCategoryName3(ATL.wl* a, char* pszCategoryName)
    {
        return a;
    }

    internal static unsafe ATL.wn* InitWithCategoryName4(ATL.wn* a, char* pszCategoryName)
    {
        return a;
    }

    internal static unsafe ATL.wp* InitWithCategoryName5(ATL.wp* a, char* pszCategoryName)
    {
        return a;
    }

    internal static unsafe ATL.wr* InitWithCategoryName6(ATL.wr* a, char* pszCategoryName)
    {
        return a;
    }

    internal static unsafe ATL.wt* InitWithCategoryName7(ATL.wt* a, char* pszCategoryName)
    {
        return a;
    }

    internal static unsafe ATL.wv* InitWithCategoryName8(ATL.wv* a, char* pszCategoryName)
    {
        return a;
    }

    internal static unsafe ATL.wx* InitWithCategoryName9(ATL.wx* a, char* pszCategoryName)
    {
        return a;
    }

    internal static unsafe ATL.wz* InitWithCategoryName10(ATL.wz* a, char* pszCategoryName)
    {
        return a;
    }

    internal static unsafe ATL.xb* InitWithCategoryName11(ATL.xb* a, char* pszCategoryName)
    {
        return a;
    }

    internal static unsafe ATL.xd* InitWithCategoryName12(ATL.xd* a, char* pszCategoryName)
    {
        return a;
    }

    internal static unsafe ATL.xf* InitWithCategoryName13(ATL.xf* a, char* pszCategoryName)
    {
        return a;
    }

    internal static unsafe ATL.xh* InitWithCategoryName14(ATL.xh* a, char* pszCategoryName)
    {
        return a;
    }

    /// <summary>
    /// The check `uint.MaxValue - tLeft &lt; tRight` is true exactly when the sum would pass
    /// uint.MaxValue. For example, with tLeft = 4294967290 and tRight = 10 the headroom is 5, which
    /// is less than 10, so the negative code is returned and `*ptResult` is left untouched.
    /// Otherwise the sum is stored through an int cast, which keeps the same 32 bits, and 0 is
    /// returned.
    /// </summary>
    internal static unsafe int SafeAddUnsigned(uint* ptResult, uint tLeft, uint tRight)
    {
        if (uint.MaxValue - tLeft < tRight)
        {
            return -2147024362;
        }
        
        *(int*)ptResult = (int)(tLeft + tRight);
        return 0;
    }

    /// <summary>
    /// On failure this returns the same negative code as SafeAddUnsigned and leaves `*ptResult`
    /// unwritten. For example, with tLeft = 2147483640 and tRight = 10, int.MaxValue - tLeft is 7,
    /// which is less than 10, so the code is returned; with tRight = 5 the sum 2147483645 is stored
    /// and 0 is returned.
    /// </summary>
    internal static unsafe int SafeAddSigned(int* ptResult, int tLeft, int tRight)
    {
        if (int.MaxValue - tLeft < tRight)
        {
            return -2147024362;
        }
        
        *ptResult = tLeft + tRight;
        return 0;
    }

    /// <summary>
    /// Passes the pointer straight to epf and adds no logic of its own.
    /// </summary>
    internal static unsafe void DestroyGlobalObject(ATL.ve* a)
    {
        epf(a);
    }

    /// <summary>
    /// Rounds n up to the next multiple of nAlign; the mask is only correct when nAlign is a power
    /// of two. Since + binds tighter than &amp;, this is (nAlign + n - 1) &amp; ~(nAlign - 1). For
    /// example, n = 13 and nAlign = 8 give 20 &amp; ~7 = 16, n = 16 gives 23 &amp; ~7 = 16, and
    /// nAlign = 0 makes the mask 0, so the result is 0.
    /// </summary>
    internal static int AlignUp(int n, uint nAlign)
    {
        return (int)nAlign + n - 1 & ~((int)nAlign - 1);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsVisible(TemplateEntry* a)
    {
        // Reads the flag byte at offset 152, the same byte SetVisible writes; any nonzero value
        // counts as visible.
        return *(byte*)((nint)a + 152) != 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TreeIteratorNotEqual(std.ez* a, std.ez* _Right)
    {
        // Tree iterators hold only a node pointer in their first 32-bit word, so comparing that
        // word is the whole comparison.
        return (*(int*)a == *(int*)_Right ? 1 : 0) == 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TreeEmpty(std.df* a)
    {
        // The element count lives in the 32-bit word at offset 4, the same word TreeSize and
        // GetSizeSlot use.
        return (*(int*)((nint)a + 4) == 0);
    }

    /// <summary>
    /// Copies the tree's first word, the head pointer, into the iterator's single word and returns
    /// that iterator for chaining.
    /// </summary>
    internal static unsafe std.ez* TreeBegin(std.df* a, std.ez* b)
    {
        *(int*)b = *(int*)a;
        return b;
    }

    /// <summary>
    /// Zeroes the head word and the count, then replaces the head word with what esw returns for
    /// this same object. The count stays 0, so a new set reports empty. ConstructTree,
    /// ConstructTreeBase and the map and tree constructors below follow the same three steps, each
    /// with its own helper.
    /// </summary>
    internal static unsafe std.fh* ConstructSet(std.fh* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)a = (int)esw((std.hy*)a);
        return a;
    }

    /// <summary>
    /// Returns the node pointer stored as the iterator's only word.
    /// </summary>
    internal static unsafe std.hw* GetIteratorNode(std.hv* a)
    {
        return (std.hw*)(*(int*)a);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TreeIteratorEqual(std.ez* a, std.ez* _Right)
    {
        return *(int*)a == *(int*)_Right;
    }

    /// <summary>
    /// Stores only the node pointer; `_Plist` is not recorded.
    /// </summary>
    internal static unsafe std.ez* ConstructTreeIterator(std.ez* a, std.hw* _Pnode, std.hx* _Plist)
    {
        *(int*)a = (int)_Pnode;
        return a;
    }

    /// <summary>
    /// The head slot, the scary value and the comparator (see the next two methods) all resolve to
    /// offset 0 of the same object, so these views overlap rather than being separate fields.
    /// </summary>
    internal static unsafe std.hw** GetHeadSlot(std.hy* a)
    {
        return (std.hw**)a;
    }

    internal static unsafe std.hx* GetScaryValue(std.hy* a)
    {
        return (std.hx*)a;
    }

    internal static unsafe std.hz* GetComparator(std.hy* a)
    {
        return (std.hz*)a;
    }

    /// <summary>
    /// Releases the head node through cor with a count of 1 and an element size of 40. This matches
    /// the size AllocateNodes requests for nodes of this tree.
    /// </summary>
    internal static unsafe void FreeHead(std.hy* a)
    {
        cor((void*)(*(int*)a), 1u, 40u);
    }

    /// <summary>
    /// Node layout, as the accessors here read it: left link at 0, parent at 4, right at 8, color
    /// byte at 12, nil byte at 13, and the stored value from 16. In a 40-byte node that leaves
    /// bytes 16 to 39 for the value.
    /// </summary>
    internal static unsafe std.ek* GetNodeKey(std.df* a, std.hw* _Pnode)
    {
        return (std.ek*)((nint)_Pnode + 16);
    }

    /// <summary>
    /// Writes the node pointer returned by etk into the caller's iterator `b`, so the result is
    /// read through `b` or the return value.
    /// </summary>
    internal static unsafe std.ez* FindInTree(std.df* a, std.ez* b, std.ek* _Keyval)
    {
        *(int*)b = (int)etk(a, _Keyval);
        return b;
    }

    internal static unsafe uint TreeSize(std.df* a)
    {
        return (uint)(*(int*)((nint)a + 4));
    }

    /// <summary>
    /// `_Parg` is ignored; ordering comes from KeyLess, which does not read its comparator
    /// argument.
    /// </summary>
    internal static unsafe std.df* ConstructTree(std.df* a, std.hz* _Parg)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)a = (int)esw((std.hy*)a);
        return a;
    }

    /// <summary>
    /// A key orders before another when dmx returns a negative value. StringLess and CompareKeys
    /// below apply the same rule.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool KeyLess(std.hz* a, std.ek* _Left, std.ek* _Right)
    {
        return dmx(_Left, _Right) < 0;
    }

    /// <summary>
    /// Same single-word layout as ConstructTreeIterator, used for const iteration.
    /// </summary>
    internal static unsafe std.hv* ConstructConstTreeIterator(std.hv* a, std.hw* _Pnode, std.hx* _Plist)
    {
        *(int*)a = (int)_Pnode;
        return a;
    }

    internal static unsafe std.iw* GetValuePair(std.iv* a)
    {
        return (std.iw*)a;
    }

    internal static unsafe std.hz* GetPairComparator(std.iv* a)
    {
        return (std.hz*)a;
    }

    internal static unsafe std.hx* GetPairScaryValue(std.iw* a)
    {
        return (std.hx*)a;
    }

    /// <summary>
    /// The element count sits at offset 4 behind the head pointer; MySizeOf returns the same
    /// address.
    /// </summary>
    internal static unsafe uint* GetSizeSlot(std.hy* a)
    {
        return (uint*)((nint)a + 4);
    }

    internal static unsafe std.hw** GetMyHead(std.hy* a)
    {
        return (std.hw**)a;
    }

    internal static unsafe std.ix* GetNodeAllocator(std.hy* a)
    {
        return (std.ix*)a;
    }

    /// <summary>
    /// Uses the same count-1, 40-byte release as FreeHead, so only nodes of this tree's size should
    /// be passed here.
    /// </summary>
    internal static unsafe void FreeNode(std.hy* a, std.hw* _Pnode)
    {
        cor((void*)_Pnode, 1u, 40u);
    }

    internal static unsafe std.hy* ConstructTreeBase(std.hy* a, std.hz* _Parg)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)a = (int)esw(a);
        return a;
    }

    internal static unsafe std.ek* GetNodeValue(std.hw* _Pnode)
    {
        return (std.ek*)((nint)_Pnode + 16);
    }

    /// <summary>
    /// The value is its own key, so the argument is returned as is.
    /// </summary>
    internal static unsafe std.ek* GetKeyOfValue(std.df* a, std.ek* _Val)
    {
        return _Val;
    }

    internal static unsafe std.ez* GetBegin(std.df* a, std.ez* b)
    {
        *(int*)b = *(int*)a;
        return b;
    }

    internal static unsafe std.iw* ValuePairOf(std.iv* a)
    {
        return (std.iw*)a;
    }

    internal static unsafe std.ix* GetPairAllocator(std.iw* a)
    {
        return (std.ix*)a;
    }

    internal static unsafe std.ek* NodeValueOf(std.hw* _Pnode)
    {
        return (std.ek*)((nint)_Pnode + 16);
    }

    /// <summary>
    /// Passes the caller's count with the fixed 40-byte node size; the count must match what was
    /// given to AllocateNodes.
    /// </summary>
    internal static unsafe void DeallocateNodes(std.ix* a, std.hw* _Ptr, uint _Count)
    {
        cor((void*)_Ptr, _Count, 40u);
    }

    internal static unsafe uint* MySizeOf(std.hy* a)
    {
        return (uint*)((nint)a + 4);
    }

    internal static unsafe std.hx* ScaryValueOfTree(std.hy* a)
    {
        return (std.hx*)a;
    }

    /// <summary>
    /// Replaces only the head word with the result of esw; the count at offset 4 is left as it was.
    /// </summary>
    internal static unsafe void InitHead(std.hy* a)
    {
        *(int*)a = (int)esw(a);
    }

    /// <summary>
    /// Right link at node offset 8; GetParent reads 4 and GetLeft reads 0, matching RightOf,
    /// ParentOf and LeftOf below.
    /// </summary>
    internal static unsafe std.hw** GetRight(std.hw* _Pnode)
    {
        return (std.hw**)((nint)_Pnode + 8);
    }

    internal static unsafe std.hw** GetParent(std.hw* _Pnode)
    {
        return (std.hw**)((nint)_Pnode + 4);
    }

    internal static unsafe std.hw** GetLeft(std.hw* _Pnode)
    {
        return (std.hw**)_Pnode;
    }

    /// <summary>
    /// Follows the head pointer and returns the address of its parent field, which serves as the
    /// root slot. The rightmost slot is the head's right field at +8, and the leftmost slot is its
    /// left field at +0.
    /// </summary>
    internal static unsafe std.hw** GetRootSlot(std.df* a)
    {
        return (std.hw**)(*(int*)a + 4);
    }

    internal static unsafe std.hw** GetRightmostSlot(std.df* a)
    {
        return (std.hw**)(*(int*)a + 8);
    }

    internal static unsafe std.hw** GetLeftmostSlot(std.df* a)
    {
        return (std.hw**)(*(int*)a);
    }

    internal static unsafe std.ek* ForwardKey(std.ek* _Val)
    {
        return _Val;
    }

    internal static unsafe std.hx* PairScaryValueOf(std.iw* a)
    {
        return (std.hx*)a;
    }

    /// <summary>
    /// Advances the iterator in place through etd, treating it as the const iterator type it shares
    /// a layout with, and returns the same pointer.
    /// </summary>
    internal static unsafe std.ez* IncrementIterator(std.ez* a)
    {
        etd((std.hv*)a);
        return a;
    }

    internal static unsafe std.hw** RightOf(std.hw* _Pnode)
    {
        return (std.hw**)((nint)_Pnode + 8);
    }

    internal static unsafe std.hw** ParentOf(std.hw* _Pnode)
    {
        return (std.hw**)((nint)_Pnode + 4);
    }

    internal static unsafe std.hw** LeftOf(std.hw* _Pnode)
    {
        return (std.hw**)_Pnode;
    }

    internal static unsafe void DeallocateNodesWith(std.jt* a, std.hw* _Ptr, uint _Count)
    {
        cor((void*)_Ptr, _Count, 40u);
    }

    /// <summary>
    /// The nil marker is the byte at offset 13; the color is at 12. IsNilOf and ColorOf repeat
    /// these offsets.
    /// </summary>
    internal static unsafe sbyte* GetIsNil(std.hw* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 13);
    }

    internal static unsafe sbyte* GetColor(std.hw* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 12);
    }

    internal static unsafe sbyte* IsNilOf(std.hw* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 13);
    }

    internal static unsafe sbyte* ColorOf(std.hw* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 12);
    }

    /// <summary>
    /// Requests `_Count` blocks of 40 bytes from coq; the matching releases go through cor with the
    /// same size.
    /// </summary>
    internal static unsafe std.hw* AllocateNodes(std.ix* a, uint _Count)
    {
        return (std.hw*)coq(_Count, 40u, true);
    }

    internal static unsafe std.hw* AllocateNodesWith(std.jt* a, uint _Count)
    {
        return (std.hw*)coq(_Count, 40u, true);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool StringLess(std.ek* _Left, std.ek* _Right)
    {
        return dmx(_Left, _Right) < 0;
    }

    internal static unsafe std.hw** ForwardNodePointer(std.hw** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Destroying a node pointer needs no work, so this is empty; DestroyNodePointerWith and
    /// DestroyPointer are the same.
    /// </summary>
    internal static unsafe void DestroyNodePointer(std.ix* a, std.hw** _Ptr)
    {
    }

    /// <summary>
    /// Zeroes both words of the pair; the comparator and tag arguments carry no data into the
    /// object.
    /// </summary>
    internal static unsafe std.iv* ConstructValuePair(std.iv* a, std._One_then_variadic_args_t __unnamed000, std.hz* _Val1, std._Zero_then_variadic_args_t* b)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        return a;
    }

    internal static unsafe std.ek* ForwardValue(std.ek* _Val)
    {
        return (_Val);
    }

    /// <summary>
    /// Copies the pointer held at `b` into `_Ptr`. A null destination is skipped silently rather
    /// than written.
    /// </summary>
    internal static unsafe void ConstructNodePointer(std.ix* a, std.hw** _Ptr, std.hw** b)
    {
        if (_Ptr != null)
        {
            *(int*)_Ptr = *(int*)b;
        }
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool CompareKeys(std.df* a, std.ek* _Left, std.ek* _Right)
    {
        return dmx(_Left, _Right) < 0;
    }

    internal static unsafe void DestroyNodePointerWith(std.jt* _Al, std.hw** _Ptr)
    {
    }

    internal static unsafe std._Zero_then_variadic_args_t* ForwardTag(std._Zero_then_variadic_args_t* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Zeroes both words; the tag parameter only selects this overload.
    /// </summary>
    internal static unsafe std.iw* ConstructPair(std.iw* a, std._Zero_then_variadic_args_t tag)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        return a;
    }

    internal static unsafe std.hw** ForwardNodeArgument(std.hw** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructNodePointerWith(std.jt* _Al, std.hw** _Ptr, std.hw** b)
    {
        if (_Ptr != null)
        {
            *(int*)_Ptr = *(int*)b;
        }
    }

    /// <summary>
    /// Leaves the scary value with a null head and a zero count; unlike ConstructSet, no head is
    /// created here.
    /// </summary>
    internal static unsafe std.hx* ConstructScaryValue(std.hx* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        return a;
    }

    internal static unsafe std.ix* ConstructNodeAllocator(std.ix* a)
    {
        return a;
    }

    internal static unsafe std.jt* ConstructAllocator(std.jt* a)
    {
        return a;
    }

    internal static unsafe void DestroyPointer(std.jt* a, std.hw** _Ptr)
    {
    }

    internal static unsafe void ConstructPointer(std.jt* a, std.hw** _Ptr, std.hw** b)
    {
        if (_Ptr != null)
        {
            *(int*)_Ptr = *(int*)b;
        }
    }

    /// <summary>
    /// Compares a single sbyte from each pointer, not whole strings.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool CharEquals(sbyte* _Left, sbyte* _Right)
    {
        return *_Left == *_Right;
    }

    /// <summary>
    /// Keeps only the low 8 bits of the int. For example, 321 (0x141) becomes 65.
    /// </summary>
    internal static unsafe sbyte ToCharType(int* _Meta)
    {
        return (sbyte)(*_Meta);
    }

    /// <summary>
    /// Widens through byte so characters above 127 come out as 128 to 255 instead of negative
    /// numbers. For example, sbyte -1 becomes 255, which keeps it apart from the -1 that Eof
    /// returns.
    /// </summary>
    internal static unsafe int ToIntType(sbyte* _Ch)
    {
        return (byte)(*_Ch);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IntTypeEquals(int* _Left, int* _Right)
    {
        return *_Left == *_Right;
    }

    /// <summary>
    /// Maps the end-of-file marker -1 to 0 and returns any other value unchanged. For example, 65
    /// stays 65.
    /// </summary>
    internal static unsafe int NotEof(int* _Meta)
    {
        int a = *_Meta;
        int b;
        if (a == -1)
        {
            b = 0;
        }
        else
        {
            b = a;
        }
        return b;
    }

    internal static int Eof()
    {
        return -1;
    }

    /// <summary>
    /// A proxy starts as two zero words; the container base (next method) is one zero word, and the
    /// iterator base is two.
    /// </summary>
    internal static unsafe std._Container_proxy* ConstructContainerProxy(std._Container_proxy* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        return a;
    }

    internal static unsafe std._Container_base12* ConstructContainerBase(std._Container_base12* a)
    {
        *(int*)a = 0;
        return a;
    }

    internal static unsafe void DestroyContainerBase(std._Container_base12* a)
    {
    }

    internal static unsafe std._Iterator_base12* ConstructIteratorBase(std._Iterator_base12* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        return a;
    }

    internal static unsafe void DestroyIteratorBase(std._Iterator_base12* a)
    {
    }

    internal static unsafe void ReleaseContainerBase(std._Container_base12* a)
    {
    }

    /// <summary>
    /// The line-feed character, 10; CarriageReturnChar returns 13.
    /// </summary>
    internal static sbyte NewlineChar()
    {
        return 10;
    }

    internal static sbyte CarriageReturnChar()
    {
        return 13;
    }

    /// <summary>
    /// Copies the given set into the tree at offset 112 of the entry through AssignTree, so the
    /// entry keeps its own copy.
    /// </summary>
    internal static unsafe void SetEnableIds(Conf.EntryBase* a, std.fh* enableIds_)
    {
        AssignTree((std.df*)((nint)a + 112), (std.df*)enableIds_);
    }

    /// <summary>
    /// Stores the kind as a 32-bit int at offset 120.
    /// </summary>
    internal static unsafe void SetEntryKind(Conf.EntryBase* a, Conf.EntryBase.EntryKind entryKind_)
    {
        *(int*)((nint)a + 120) = (int)entryKind_;
    }

    /// <summary>
    /// Returns the address of the id string at offset 8, not a copy of it.
    /// </summary>
    internal static unsafe std.ek* GetId(Conf.EntryBase* a)
    {
        return (std.ek*)((nint)a + 8);
    }

    /// <summary>
    /// The display name is at offset 64 and the help text (next method) at 88; both are written
    /// through csn.
    /// </summary>
    internal static unsafe void SetDisplayName(Conf.EntryBase* a, std.eu* displayName_)
    {
        csn((std.eu*)((nint)a + 64), displayName_);
    }

    internal static unsafe void SetHelpText(Conf.EntryBase* a, std.eu* helpText_)
    {
        csn((std.eu*)((nint)a + 88), helpText_);
    }

    /// <summary>
    /// The type at offset 124 is written through hbf.
    /// </summary>
    internal static unsafe void SetType(Conf.EntryBase* a, Conf.Type* type_)
    {
        hbf((Conf.Type*)((nint)a + 124), type_);
    }

    /// <summary>
    /// The picture at offset 128 is written through csr.
    /// </summary>
    internal static unsafe void SetPicture(TemplateEntry* a, std.ek* picture)
    {
        csr((std.ek*)((nint)a + 128), picture);
    }

    /// <summary>
    /// Writes the byte that IsVisible reads back at offset 152.
    /// </summary>
    internal static unsafe void SetVisible(TemplateEntry* a, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool visible_)
    {
        *(bool*)((nint)a + 152) = visible_;
    }

    /// <summary>
    /// Sets the polarity flag at offset 164 first, then copies the id set into the tree at 156.
    /// AssignTree skips the copy when both pointers are the same object.
    /// </summary>
    internal static unsafe void SetAccess(TemplateEntry* a, std.fh* allowedIds_, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool allowedListIsPositive_)
    {
        *(bool*)((nint)a + 164) = allowedListIsPositive_;
        AssignTree((std.df*)((nint)a + 156), (std.df*)allowedIds_);
    }

    /// <summary>
    /// The primary map is at offset 140 of the handler and the secondary map at 148. The
    /// cookie-based accessors below use the same offsets, because the cookie is the handler's
    /// address.
    /// </summary>
    internal static unsafe std.ev* GetPrimaryMap(TemplateEntryHandler* a)
    {
        return (std.ev*)((nint)a + 140);
    }

    internal static unsafe std.ev* GetSecondaryMap(TemplateEntryHandler* a)
    {
        return (std.ev*)((nint)a + 148);
    }

    /// <summary>
    /// Treats the opaque cookie as the handler and looks the id up through evo.
    /// </summary>
    internal static unsafe Conf.EntryBase* FindEntryCallback(std.ek* id, void* cookie)
    {
        return (Conf.EntryBase*)evo((TemplateEntryHandler*)cookie, id);
    }

    /// <summary>
    /// Fills a two-word record: the first word is the value of cco and the second is the handler's
    /// address.
    /// </summary>
    internal static unsafe Conf.EntryAccess* GetEntryAccess(TemplateEntryHandler* a, Conf.EntryAccess* b)
    {
        *(int*)b = cco;
        *(int*)((nint)b + 4) = (int)a;
        return b;
    }

    internal static unsafe std.ev* PrimaryMapFromCookie(void* cookie)
    {
        return (std.ev*)((nint)cookie + 140);
    }

    internal static unsafe std.ev* SecondaryMapFromCookie(void* cookie)
    {
        return (std.ev*)((nint)cookie + 148);
    }

    /// <summary>
    /// Same two-word layout as GetEntryAccess, but the first word is ccm here and ccn in
    /// GetConstModelDataAccess2.
    /// </summary>
    internal static unsafe Conf.AccessConstModelData* GetConstModelDataAccess(TemplateEntryHandler* a, Conf.AccessConstModelData* b)
    {
        *(int*)b = ccm;
        *(int*)((nint)b + 4) = (int)a;
        return b;
    }

    internal static unsafe Conf.AccessConstModelData* GetConstModelDataAccess2(TemplateEntryHandler* a, Conf.AccessConstModelData* b)
    {
        *(int*)b = ccn;
        *(int*)((nint)b + 4) = (int)a;
        return b;
    }

    /// <summary>
    /// Looks the attribute up through euv and returns `defaultValue` only when no string comes
    /// back; any string found is passed to evx for parsing. GetDouble and GetBool follow the same
    /// pattern with evy and evw.
    /// </summary>
    internal static unsafe int GetInt(Expat.Parser.Attributes* a, sbyte* id, int defaultValue)
    {
        sbyte* valueString;
        valueString = euv(a, id, 0);
        if (valueString == null)
        {
            return defaultValue;
        }
        
        return evx(valueString);
    }

    internal static unsafe double GetDouble(Expat.Parser.Attributes* a, sbyte* id, double defaultValue)
    {
        sbyte* valueString;
        valueString = euv(a, id, 0);
        if (valueString == null)
        {
            return defaultValue;
        }
        
        return evy(valueString);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool GetBool(Expat.Parser.Attributes* a, sbyte* id, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool defaultValue)
    {
        sbyte* valueString = euv(a, id, 0);
        if (valueString == null)
        {
            return defaultValue;
        }
        
        return evw(valueString);
    }

    /// <summary>
    /// Text is collected only while the flag byte at offset 112 is nonzero; it is then appended to
    /// the string at offset 116 through exz.
    /// </summary>
    internal static unsafe void CDataHandler(TemplateEntryHandler* a, sbyte* text, int len)
    {
        if (*(byte*)((nint)a + 112) != 0)
        {
            exz((std.ek*)((nint)a + 116), text, (uint)len);
        }
    }

    internal static unsafe std.qf* ConstructMapA(std.qf* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)a = (int)ect((std.qn*)a);
        return a;
    }

    internal static unsafe std.qe* ConstructMapB(std.qe* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)a = (int)ecu((std.qp*)a);
        return a;
    }

    internal static unsafe std.qd* ConstructMapC(std.qd* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)a = (int)ecv((std.qr*)a);
        return a;
    }

    /// <summary>
    /// A vector is empty when its first and last pointers (offsets 0 and 4) are equal.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool VectorEmpty(std.qi* a)
    {
        return (*(int*)a == *(int*)((nint)a + 4));
    }

    /// <summary>
    /// The stack keeps a deque at offset 0, so Pop, Push and Top pass the same pointer on to the
    /// deque functions.
    /// </summary>
    internal static unsafe void Pop(std.adk* a)
    {
        eyy((std.ado*)a);
    }

    internal static unsafe void Push(std.adk* a, std.ek* _Val)
    {
        eyz((std.ado*)a, _Val);
    }

    internal static unsafe std.ek* Top(std.adk* a)
    {
        return eza((std.ado*)a);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool StackEmpty(std.adk* a)
    {
        return ((byte)(*(int*)((nint)a + 16) == 0 ? 1 : 0) != 0);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool MapIteratorEqual(std.adh* a, std.adh* _Right)
    {
        return *(int*)a == *(int*)_Right;
    }

    /// <summary>
    /// Map values start 16 bytes into a node, like tree values; map head nodes are released with 44
    /// bytes rather than 40.
    /// </summary>
    internal static unsafe std.adl* MapIteratorValue(std.adh* a)
    {
        return (std.adl*)(*(int*)a + 16);
    }

    internal static unsafe std.adh* MapBegin(std.adp* a, std.adh* b)
    {
        *(int*)b = *(int*)a;
        return b;
    }

    internal static unsafe std.adj* ConstructEntryMap(std.adj* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)a = (int)fhy((std.aeg*)a);
        return a;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool EntryIteratorNotEqual(std.adq* a, std.adq* _Right)
    {
        return (((byte)(*(int*)a == *(int*)_Right ? 1 : 0) == 0) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Advances the stored pointer by 4 bytes, one `EntryBase*` element; for example, 0x1000
    /// becomes 0x1004. No end check is made.
    /// </summary>
    internal static unsafe std.adq* EntryIteratorIncrement(std.adq* a)
    {
        *(int*)a = *(int*)a + 4;
        return a;
    }

    /// <summary>
    /// Returns the address of the element, so the caller can read or replace the stored pointer.
    /// </summary>
    internal static unsafe Conf.EntryBase** EntryIteratorDeref(std.adq* a)
    {
        return (Conf.EntryBase**)(*(int*)a);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetIteratorEqual(std.fa* a, std.fa* _Right)
    {
        return *(int*)a == *(int*)_Right;
    }

    internal static unsafe std.fb* SetIteratorValue(std.fa* a)
    {
        return (std.fb*)(*(int*)a + 16);
    }

    internal static unsafe std.fa* SetBegin(std.fc* a, std.fa* b)
    {
        *(int*)b = *(int*)a;
        return b;
    }

    internal static unsafe std.ev* ConstructMapD(std.ev* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)a = (int)ecw((std.qw*)a);
        return a;
    }

    internal static unsafe std.fh* AssignSet(std.fh* a, std.fh* _Right)
    {
        AssignTree((std.df*)a, (std.df*)_Right);
        return a;
    }

    internal static unsafe void DestroyStorage(std.adr* a)
    {
        faj(a);
    }

    /// <summary>
    /// First, last and end pointers all set to zero describe an empty vector with no buffer.
    /// </summary>
    internal static unsafe std.adr* ConstructStorage(std.adr* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 0;
        return a;
    }

    internal static unsafe void DestroyLocations(std.of* a)
    {
        fao(a);
    }

    /// <summary>
    /// Vector words: first at 0, last at 4, end at 8, with 100-byte elements. `num2` captures last
    /// before any growth. `_Count` is 1 when `_Val` lies in [first, last), meaning it points into
    /// this vector's own elements.
    /// </summary>
    internal static unsafe void PushBackLocation(std.of* a, Conf.Location* _Val)
    {
        uint num2 = (uint)(*(int*)((nint)a + 4));
        Conf.Location* location_gp;
        int _Count;
        if (!((nuint)(nint)_Val >= num2) && !((uint)(*(int*)a) > (nuint)(nint)_Val))
        {
            _Count = 1;
        }
        else
        {
            _Count = 0;
        }
        if ((byte)_Count != 0)
        {
            // An inner source is remembered as an index before growing. For example, with first =
            // 0x2000 and `_Val` = 0x20C8, the index is 200 / 100 = 2.
            uint num3 = (uint)(int)(((nint)_Val - *(int*)a) / 100);
            // A full buffer (last == end) is grown by one element through fap before anything is
            // constructed.
            if ((int)num2 == *(int*)((nint)a + 8))
            {
                fap(a, 1u);
            }
            location_gp = (Conf.Location*)(*(int*)((nint)a + 4));
            if (location_gp != null)
            {
                // The source is re-addressed as index * 100 plus the current first. If growth
                // moved the buffer to 0x5000, this gives 0x50C8, so the copy still reads the
                // intended element.
                fsa(location_gp, (Conf.Location*)((int)(num3 * 100u) + *(int*)a));
            }
            *(int*)((nint)a + 4) += 100;
        }
        else
        {
            // For an outside source the address is used as given, since growing this vector cannot
            // move it.
            if ((int)num2 == *(int*)((nint)a + 8))
            {
                fap(a, 1u);
            }
            location_gp = (Conf.Location*)(*(int*)((nint)a + 4));
            if (location_gp != null)
            {
                fsa(location_gp, _Val);
            }
            *(int*)((nint)a + 4) += 100;
        }
    }

    internal static unsafe std.of* ConstructLocations(std.of* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 0;
        return a;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool RangeEmpty(std.ew* a)
    {
        return (*(int*)a == *(int*)((nint)a + 4));
    }

    /// <summary>
    /// Element addresses are first + 4 * pos; for example, pos 3 gives first + 12. The position is
    /// not checked against the count.
    /// </summary>
    internal static unsafe Conf.EntryBase** EntryAt(std.oe* a, uint _Pos)
    {
        return (Conf.EntryBase**)((int)(_Pos * 4u) + *(int*)a);
    }

    internal static unsafe uint EntryCount(std.oe* a)
    {
        // The byte distance between last and first, divided by 4 via >> 2, gives the count; for
        // example, 12 bytes is 3 entries.
        return (uint)(*(int*)((nint)a + 4) - *(int*)a >> 2);
    }

    internal static unsafe std.ads* EntriesEnd(std.oe* a, std.ads* b)
    {
        *(int*)b = *(int*)((nint)a + 4);
        return b;
    }

    internal static unsafe std.ads* EntriesBegin(std.oe* a, std.ads* b)
    {
        *(int*)b = *(int*)a;
        return b;
    }

    internal static unsafe void DestroyEntries(std.oe* a)
    {
        fax(a);
    }

    internal static unsafe std.oe* ConstructEntries(std.oe* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 0;
        return a;
    }

    /// <summary>
    /// Self-assignment is skipped, so cux never runs on the source; for distinct strings cux(a,
    /// true, 0) runs on the target before cuz copies `_Right` in.
    /// </summary>
    internal static unsafe std.ek* AssignString(std.ek* a, std.ek* _Right)
    {
        if ((nint)a != (nint)_Right)
        {
            cux(a, true, 0u);
            cuz(a, _Right);
        }
        return a;
    }

    internal static unsafe std.fb* ForwardSetValue(std.fb* _Val)
    {
        return _Val;
    }

    internal static unsafe std.adu* GetMapNode(std.adt* a)
    {
        return (std.adu*)(*(int*)a);
    }

    internal static unsafe std.pt* ConstructTreeA(std.pt* a, std.hz* _Parg)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)a = (int)ect((std.qn*)a);
        return a;
    }

    internal static unsafe std.pu* ConstructTreeB(std.pu* a, std.hz* _Parg)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)a = (int)ecu((std.qp*)a);
        return a;
    }

    internal static unsafe std.pv* ConstructTreeC(std.pv* a, std.hz* _Parg)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)a = (int)ecv((std.qr*)a);
        return a;
    }

    internal static unsafe std.qh* DerefVectorIterator(std.adv* a)
    {
        return (std.qh*)(*(int*)a);
    }

    internal static unsafe std.adv* VectorEnd(std.qi* a, std.adv* b)
    {
        *(int*)b = *(int*)((nint)a + 4);
        return b;
    }

    internal static unsafe std.adm* DerefIterator(std.adw* a)
    {
        return (std.adm*)(*(int*)a);
    }

    /// <summary>
    /// These slots follow the usual vector layout: end at 8, last at 4 and first at 0.
    /// </summary>
    internal static unsafe std.adm** GetEndSlot(std.adx* a)
    {
        return (std.adm**)((nint)a + 8);
    }

    internal static unsafe std.adm** GetLastSlot(std.adx* a)
    {
        return (std.adm**)((nint)a + 4);
    }

    internal static unsafe std.adm** GetFirstSlot(std.adx* a)
    {
        return (std.adm**)a;
    }

    internal static unsafe std.ady* GetVectorValue(std.adx* a)
    {
        return (std.ady*)a;
    }

    internal static unsafe std.adx* ConstructVectorValue(std.adx* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 0;
        return a;
    }

    internal static unsafe Conf.Location* DerefLocationIterator(std.aea* a)
    {
        return (Conf.Location*)(*(int*)a);
    }

    internal static unsafe Conf.Location** LocationEndSlot(std.aeb* a)
    {
        return (Conf.Location**)((nint)a + 8);
    }

    internal static unsafe Conf.Location** LocationLastSlot(std.aeb* a)
    {
        return (Conf.Location**)((nint)a + 4);
    }

    internal static unsafe Conf.Location** LocationFirstSlot(std.aeb* a)
    {
        return (Conf.Location**)a;
    }

    internal static unsafe std.aec* LocationVectorValue(std.aeb* a)
    {
        return (std.aec*)a;
    }

    internal static unsafe std.aeb* ConstructLocationVectorValue(std.aeb* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 0;
        return a;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool DequeEmpty(std.ado* a)
    {
        return ((byte)(*(int*)((nint)a + 16) == 0 ? 1 : 0) != 0);
    }

    internal static unsafe std.adh* ConstructMapIterator(std.adh* a, std.adu* _Pnode, std.aef* _Plist)
    {
        *(int*)a = (int)_Pnode;
        return a;
    }

    internal static unsafe std.adl* MapNodeValue(std.adu* _Pnode)
    {
        return (std.adl*)((nint)_Pnode + 16);
    }

    internal static unsafe std.adu** MapHeadSlot(std.aeg* a)
    {
        return (std.adu**)a;
    }

    internal static unsafe std.aef* MapScaryValue(std.aeg* a)
    {
        return (std.aef*)a;
    }

    internal static unsafe std.hz* MapComparator(std.aeg* a)
    {
        return (std.hz*)a;
    }

    /// <summary>
    /// Releases the map head as one 44-byte block, the map's node size.
    /// </summary>
    internal static unsafe void FreeMapHead(std.aeg* a)
    {
        cor((void*)(*(int*)a), 1u, 44u);
    }

    internal static unsafe std.ek* MapNodeKey(std.adp* a, std.adu* _Pnode)
    {
        return (std.ek*)((nint)_Pnode + 16);
    }

    /// <summary>
    /// Writes the node pointer returned by fla into `b` and returns `b`.
    /// </summary>
    internal static unsafe std.adh* FindInMap(std.adp* a, std.adh* b, std.ek* _Keyval)
    {
        *(int*)b = (int)fla(a, _Keyval);
        return b;
    }

    internal static unsafe std.adp* ConstructMapTree(std.adp* a, std.hz* _Parg)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)a = (int)fhy((std.aeg*)a);
        return a;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool EntryIteratorEqual(std.adq* a, std.adq* _Right)
    {
        return ((*(int*)a == *(int*)_Right ? 1 : 0) != 0);
    }

    /// <summary>
    /// Records only the element pointer; `_Pvector` is not stored.
    /// </summary>
    internal static unsafe std.ads* ConstructEntryIterator(std.ads* a, Conf.EntryBase** _Parg, std._Container_base0* _Pvector)
    {
        *(int*)a = (int)_Parg;
        return a;
    }

    internal static unsafe Conf.EntryBase*** EntriesEndSlot(std.aeh* a)
    {
        return (Conf.EntryBase***)((nint)a + 8);
    }

    /// <summary>
    /// GetEntriesLast and EntriesLastSlot return the same address, and GetEntriesFirst and
    /// EntriesFirstSlot do too.
    /// </summary>
    internal static unsafe Conf.EntryBase*** GetEntriesLast(std.aeh* a)
    {
        return (Conf.EntryBase***)((nint)a + 4);
    }

    internal static unsafe Conf.EntryBase*** EntriesLastSlot(std.aeh* a)
    {
        return (Conf.EntryBase***)((nint)a + 4);
    }

    internal static unsafe Conf.EntryBase*** GetEntriesFirst(std.aeh* a)
    {
        return (Conf.EntryBase***)a;
    }

    internal static unsafe Conf.EntryBase*** EntriesFirstSlot(std.aeh* a)
    {
        return (Conf.EntryBase***)a;
    }

    internal static unsafe std.aei* EntriesValue(std.aeh* a)
    {
        return (std.aei*)a;
    }

    internal static unsafe std.aej* EntriesAllocator(std.aeh* a)
    {
        return (std.aej*)a;
    }

    internal static unsafe std.aeh* ConstructEntriesValue(std.aeh* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 0;
        return a;
    }

    /// <summary>
    /// The self-check matters because esc runs on the target before fld copies from `_Right`;
    /// assigning a tree to itself would otherwise run esc on the source before the copy.
    /// SetEnableIds, SetAccess and AssignSet all copy sets through this method.
    /// </summary>
    internal static unsafe std.df* AssignTree(std.df* a, std.df* _Right)
    {
        if ((nint)a != (nint)_Right)
        {
            esc(a);
            std.df._Copy_tag b;
            fld(a, _Right, b);
        }
        return a;
    }

    internal static unsafe std.ib* DerefNodeIterator(std.ia* a)
    {
        return (std.ib*)(*(int*)a);
    }

    /// <summary>
    /// Same as SetIteratorValue: the value is 16 bytes past the node pointer the iterator holds.
    /// </summary>
    internal static unsafe std.fb* SetIteratorValueOf(std.fa* a)
    {
        return (std.fb*)(*(int*)a + 16);
    }

    internal static unsafe std.fa* ConstructSetIterator(std.fa* a, std.ib* _Pnode, std.ic* _Plist)
    {
        *(int*)a = (int)_Pnode;
        return a;
    }

    internal static unsafe std.ib** SetHeadSlot(std.ie* a)
    {
        return (std.ib**)a;
    }

    internal static unsafe std.ic* SetScaryValue(std.ie* a)
    {
        return (std.ic*)a;
    }
}
