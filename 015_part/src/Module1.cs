/*
 * Static helpers that work on raw memory through fixed byte offsets: constant predicates and
 * factory methods for Conf types, field readers, and layout helpers for a block of 28-byte
 * elements and for several node types. The element-block helpers share a three-word header at
 * offsets 0, 4 and 8. Counts and capacities are byte differences divided by 28, and dpu/dsl and
 * dpt/dsm pass that same size to coq and cor. Node helpers expose link words at offsets 0, 4 and
 * 8, flag bytes at 12 and 13, and a payload at 16. Node sizes of 64, 44 or 48 bytes go to cor
 * depending on the node type. The factory methods pair @new with delete so a block goes back to
 * delete when its initialiser throws.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Constant predicate that ignores its argument and reports false for any pointer, null
    /// included; dgd below behaves the same way.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dgc(Conf.TypeInterface* a)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dgd(Conf.TypeInterface* a)
    {
        return false;
    }

    /// <summary>
    /// Reports true whatever heading is passed. The pointer is never dereferenced, so null is
    /// accepted too.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dgi(Conf.TypeHeading* a)
    {
        return true;
    }

    internal static unsafe Conf.TypeInterface* dhh(Conf.TypeFilePattern* a)
    {
        Conf.TypeFilePattern* instance = (Conf.TypeFilePattern*)@new(28u);
        bool flag = false;
        // flag becomes true only after dhi returns normally, so the finally block hands the block
        // to delete solely when dhi throws; on success the caller receives the pointer.
        try
        {
            var result = instance != null ? dhi(instance, a) : null;
            flag = true;
            return (Conf.TypeInterface*)result;
        }
        finally
        {
            if (!flag)
            {
                delete(instance, 28u);
            }
        }
    }

    /// <summary>
    /// Same allocate, initialise or delete pattern as dhh, with a 32-byte block and dhm as
    /// initialiser.
    /// </summary>
    internal static unsafe Conf.TypeInterface* dhl(Conf.TypeRecordingSource* a)
    {
        Conf.TypeRecordingSource* instance = (Conf.TypeRecordingSource*)@new(32u);
        bool flag = false;
        try
        {
            var result = instance != null ? dhm(instance, a) : null;
            flag = true;
            return (Conf.TypeInterface*)result;
        }
        finally
        {
            if (!flag)
            {
                delete(instance, 32u);
            }
        }
    }

    /// <summary>
    /// Returns null for every input; type and locations are never read.
    /// </summary>
    internal static unsafe Conf.ValueInterface* dhu(Conf.ValueInterface* a, Conf.ValueInterface* type, std.of* locations)
    {
        return null;
    }

    /// <summary>
    /// Reads the byte at offset 4 and treats any non-zero value as true, so 0x02 yields true. The
    /// first four bytes are skipped.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dib(Conf.ValueBool* a)
    {
        return *((byte*)a + 4) != 0;
    }

    /// <summary>
    /// Returns the 32-bit int at offset 4, the same position dib reads its byte from.
    /// </summary>
    internal static unsafe int dik(Conf.ValueInt* a)
    {
        return *(int*)((byte*)a + 4);
    }

    /// <summary>
    /// Allocates 28 bytes, fills the block through djc with a as source, and deletes it if djc
    /// throws. dje repeats this unchanged.
    /// </summary>
    internal static unsafe Conf.ValueInterface* djd(Conf.ValueGString* a)
    {
        Conf.ValueGString* instance = (Conf.ValueGString*)@new(28u);
        bool flag = false;
        try
        {
            var result = instance != null ? djc(instance, a) : null;
            flag = true;
            return (Conf.ValueInterface*)result;
        }
        finally
        {
            if (!flag)
            {
                delete(instance, 28u);
            }
        }
    }

    internal static unsafe Conf.ValueInterface* dje(Conf.ValueGString* a)
    {
        Conf.ValueGString* instance = (Conf.ValueGString*)@new(28u);
        bool flag = false;
        try
        {
            var result = instance != null ? djc(instance, a) : null;
            flag = true;
            return (Conf.ValueInterface*)result;
        }
        finally
        {
            if (!flag)
            {
                delete(instance, 28u);
            }
        }
    }

    /// <summary>
    /// Same pattern for the multiplexed string value, with 36-byte blocks and dkh as initialiser;
    /// dkb is identical.
    /// </summary>
    internal static unsafe Conf.ValueInterface* dka(Conf.ValueMultiplexedGString* a)
    {
        Conf.ValueMultiplexedGString* instance = (Conf.ValueMultiplexedGString*)@new(36u);
        bool flag = false;
        try
        {
            var result = instance != null ? dkh(instance, a) : null;
            flag = true;
            return (Conf.ValueInterface*)result;
        }
        finally
        {
            if (!flag)
            {
                delete(instance, 36u);
            }
        }
    }

    internal static unsafe Conf.ValueInterface* dkb(Conf.ValueMultiplexedGString* a)
    {
        Conf.ValueMultiplexedGString* instance = (Conf.ValueMultiplexedGString*)@new(36u);
        bool flag = false;
        try
        {
            var result = instance != null ? dkh(instance, a) : null;
            flag = true;
            return (Conf.ValueInterface*)result;
        }
        finally
        {
            if (!flag)
            {
                delete(instance, 36u);
            }
        }
    }

    internal static unsafe Conf.TypeInterface* dkm(Conf.TypeRegEx* a)
    {
        Conf.TypeRegEx* instance = (Conf.TypeRegEx*)@new(28u);
        bool flag = false;
        try
        {
            var result = instance != null ? dkp(instance, a) : null;
            flag = true;
            return (Conf.TypeInterface*)result;
        }
        finally
        {
            if (!flag)
            {
                delete(instance, 28u);
            }
        }
    }

    /// <summary>
    /// This predicate and the heading and bool predicates after it all return true unconditionally
    /// and never dereference their argument.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dkz(Conf.TypeRadioHeading* a)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dla(Conf.TypeRadioHeading* a)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dlf(Conf.TypeMultiplexedRadioHeading* a)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dlg(Conf.TypeMultiplexedRadioHeading* a)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dll(Conf.TypeRadioBool* a)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dlq(Conf.TypeMultiplexedRadioBool* a)
    {
        return true;
    }

    /// <summary>
    /// Forwards the same pointer to dnv and does nothing else.
    /// </summary>
    internal static unsafe void dmr(std.qi* a)
    {
        dnv(a);
    }

    /// <summary>
    /// Zeroes the three header words at offsets 0, 4 and 8 that the other std.qi helpers read as
    /// start, end of filled data and end of storage. After this, dnz, dqc and dsk all report 0.
    /// </summary>
    internal static unsafe std.qi* dmt(std.qi* a)
    {
        *(int*)a = 0;
        ((int*)a)[1] = 0;
        ((int*)a)[2] = 0;
        return a;
    }

    /// <summary>
    /// Returns b unchanged; a and the _Nil tag are ignored. dnc, dng, dnk, dno, doc and dog have
    /// the same shape.
    /// </summary>
    internal static unsafe std.qk* dmy(std.qk* a, std.qk* b, std._Nil a2)
    {
        return b;
    }

    /// <summary>
    /// Reinterprets the pointer without adjusting it, so both views start at the same address.
    /// </summary>
    internal static unsafe std.qk* dmz(std.ql* a)
    {
        return (std.qk*)a;
    }

    /// <summary>
    /// Loads the pointer held in the first word of a and passes it to cor with count 1 and size 64,
    /// the node size also used by doo, dqq and dtk.
    /// </summary>
    internal static unsafe void dna(std.ql* a)
    {
        cor(*(void**)a, 1u, 64u);
    }

    internal static unsafe std.qm* dnc(std.qm* a, std.qm* b, std._Nil a2)
    {
        return b;
    }

    internal static unsafe std.qm* dnd(std.qn* a)
    {
        return (std.qm*)a;
    }

    /// <summary>
    /// Same as dna but with size 44; dni and doe repeat it, while dnm uses 48.
    /// </summary>
    internal static unsafe void dne(std.qn* a)
    {
        cor(*(void**)a, 1u, 44u);
    }

    internal static unsafe std.qo* dng(std.qo* a, std.qo* b, std._Nil a2)
    {
        return b;
    }

    internal static unsafe std.qo* dnh(std.qp* a)
    {
        return (std.qo*)a;
    }

    internal static unsafe void dni(std.qp* a)
    {
        cor(*(void**)a, 1u, 44u);
    }

    internal static unsafe std.qq* dnk(std.qq* a, std.qq* b, std._Nil a2)
    {
        return b;
    }

    internal static unsafe std.qq* dnl(std.qr* a)
    {
        return (std.qq*)a;
    }

    internal static unsafe void dnm(std.qr* a)
    {
        cor(*(void**)a, 1u, 48u);
    }

    internal static unsafe std.qs* dno(std.qs* a, std.qs* b, std._Nil a2)
    {
        return b;
    }

    /// <summary>
    /// dnp, dnq and dnr return the addresses of the header words at offsets 8, 4 and 0, so callers
    /// can write through them. hgg, hgh and hgi return the same addresses.
    /// </summary>
    internal static unsafe std.qh** dnp(std.qu* a)
    {
        return (std.qh**)((byte*)a + 8);
    }

    internal static unsafe std.qh** dnq(std.qu* a)
    {
        return (std.qh**)((byte*)a + 4);
    }

    internal static unsafe std.qh** dnr(std.qu* a)
    {
        return (std.qh**)a;
    }

    /// <summary>
    /// dns and hgj retype the header pointer without any offset.
    /// </summary>
    internal static unsafe std.qs* dns(std.qu* a)
    {
        return (std.qs*)a;
    }

    internal static unsafe std.qs* hgj(std.qu* a)
    {
        return (std.qs*)a;
    }

    /// <summary>
    /// Empties the header in place, exactly like dmt.
    /// </summary>
    internal static unsafe std.qu* dnt(std.qu* a)
    {
        *(int*)a = 0;
        ((int*)a)[1] = 0;
        ((int*)a)[2] = 0;
        return a;
    }

    /// <summary>
    /// Empty body: the range from first to last is not touched.
    /// </summary>
    internal static unsafe void dnu(std.qi* a, std.qh* first, std.qh* last)
    {
    }

    /// <summary>
    /// True when _Ptr lies in the half-open range from start to end of data, compared as unsigned
    /// 32-bit addresses. With start 0x1000 and end 0x1054 (three 28-byte elements), 0x1038 is
    /// inside and 0x1054 is not. Alignment to 28 is not checked.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dnx(std.qi* a, std.qh* _Ptr)
    {
        return (uint)_Ptr < *(uint*)((byte*)a + 4) && *(uint*)a <= (uint)_Ptr;
    }

    /// <summary>
    /// Element count is the bytes from start to end of data divided by 28. With start 1000 and end
    /// 1084 this gives 84/28 = 3; a zeroed header gives 0.
    /// </summary>
    internal static unsafe uint dnz(std.qi* a)
    {
        return (uint)((*(int*)((byte*)a + 4) - *(int*)a) / 28);
    }

    /// <summary>
    /// Writes the end-of-data word into b and returns b. dob does the same with the start word, so
    /// the pair yields both bounds of the filled range.
    /// </summary>
    internal static unsafe std.pl* doa(std.qi* a, std.pl* b)
    {
        *(int*)b = *(int*)((byte*)a + 4);
        return b;
    }

    internal static unsafe std.pl* dob(std.qi* a, std.pl* b)
    {
        *(int*)b = *(int*)a;
        return b;
    }

    internal static unsafe std.qv* doc(std.qv* a, std.qv* b, std._Nil a2)
    {
        return b;
    }

    /// <summary>
    /// Retypes the pointer without moving it.
    /// </summary>
    internal static unsafe std.qv* dod(std.qw* a)
    {
        return (std.qv*)a;
    }

    internal static unsafe void doe(std.qw* a)
    {
        cor(*(void**)a, 1u, 44u);
    }

    /// <summary>
    /// Returns b unchanged, like dmy.
    /// </summary>
    internal static unsafe std.ij* dog(std.ij* a, std.ij* b, std._Nil a2)
    {
        return b;
    }

    /// <summary>
    /// Copies the word at offset 4 of a into b; crw below copies the word at offset 0.
    /// </summary>
    internal static unsafe std.cm* crv(std.ew* a, std.cm* b)
    {
        *(int*)b = *(int*)((byte*)a + 4);
        return b;
    }

    internal static unsafe std.cm* crw(std.ew* a, std.cm* b)
    {
        *(int*)b = *(int*)a;
        return b;
    }

    /// <summary>
    /// Compares two byte ranges lexicographically and returns -1, 0 or 1. The loop walks only the
    /// shorter length, so neither range is read past its given size.
    /// </summary>
    internal static unsafe int doi(sbyte* _Left, uint _Left_size, sbyte* _Right, uint _Right_size)
    {
        uint count = _Left_size >= _Right_size ? _Right_size : _Left_size;
        for (uint i = 0; i < count; i++)
        {
            // The cast to byte makes values from 0x80 upward compare greater than 0x7F, though as
            // sbyte they would be negative.
            byte left = (byte)_Left[i];
            byte right = (byte)_Right[i];
            if (left < right)
            {
                return -1;
            }
            if (left > right)
            {
                return 1;
            }
        }
        // When the common prefix matches, the shorter range comes first: "ab" (size 2) against
        // "abc" (size 3) yields -1. Equal sizes yield 0, and two empty ranges give 0 without
        // entering the loop.
        if (_Left_size < _Right_size)
        {
            return -1;
        }
        if (_Left_size > _Right_size)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Returns the word at offset 16 as unsigned, so a negative stored int wraps to a large value.
    /// </summary>
    internal static unsafe uint doj(std.ek* a)
    {
        return (uint)(*(int*)((byte*)a + 16));
    }

    /// <summary>
    /// dok and dol only retype the pointer, so the chain from std.qx through std.qy to std.qk keeps
    /// one address.
    /// </summary>
    internal static unsafe std.qy* dok(std.qx* a)
    {
        return (std.qy*)a;
    }

    internal static unsafe std.qk* dol(std.qy* a)
    {
        return (std.qk*)a;
    }

    /// <summary>
    /// Returns a untouched and never reads _Al; dou, dpc, dpk, dps, dqf and dql behave the same
    /// way.
    /// </summary>
    internal static unsafe std.ra* dom(std.ra* a, std.ra* _Al)
    {
        return a;
    }

    internal static unsafe std.rb** don(std.ql* a)
    {
        return (std.rb**)a;
    }

    /// <summary>
    /// Passes the given node itself to cor with count 1 and size 64, rather than a pointer loaded
    /// from a as dna does.
    /// </summary>
    internal static unsafe void doo(std.ql* a, std.rb* _Pnode)
    {
        cor((void*)_Pnode, 1u, 64u);
    }

    /// <summary>
    /// Copies the container's first word into b and returns b.
    /// </summary>
    internal static unsafe std.rc* doq(std.ps* a, std.rc* b)
    {
        *(int*)b = *(int*)a;
        return b;
    }

    internal static unsafe std.re* dos(std.rd* a)
    {
        return (std.re*)a;
    }

    internal static unsafe std.qm* dot(std.re* a)
    {
        return (std.qm*)a;
    }

    internal static unsafe std.rg* dou(std.rg* a, std.rg* _Al)
    {
        return a;
    }

    /// <summary>
    /// Returns a itself viewed as a node-link slot, that is, the address of the container's first
    /// word.
    /// </summary>
    internal static unsafe std.rh** dov(std.qn* a)
    {
        return (std.rh**)a;
    }

    /// <summary>
    /// Hands the given 44-byte node to cor with count 1. dpe and dqh do the same for their node
    /// types, and dpm does it with 48 bytes.
    /// </summary>
    internal static unsafe void dow(std.qn* a, std.rh* _Pnode)
    {
        cor((void*)_Pnode, 1u, 44u);
    }

    /// <summary>
    /// Copies the container's first word into b, as doq does.
    /// </summary>
    internal static unsafe std.ri* doy(std.pt* a, std.ri* b)
    {
        *(int*)b = *(int*)a;
        return b;
    }

    internal static unsafe std.rk* dpa(std.rj* a)
    {
        return (std.rk*)a;
    }

    internal static unsafe std.qo* dpb(std.rk* a)
    {
        return (std.qo*)a;
    }

    internal static unsafe std.rm* dpc(std.rm* a, std.rm* _Al)
    {
        return a;
    }

    internal static unsafe std.rn** dpd(std.qp* a)
    {
        return (std.rn**)a;
    }

    internal static unsafe void dpe(std.qp* a, std.rn* _Pnode)
    {
        cor((void*)_Pnode, 1u, 44u);
    }

    internal static unsafe std.ro* dpg(std.pu* a, std.ro* b)
    {
        *(int*)b = *(int*)a;
        return b;
    }

    internal static unsafe std.rq* dpi(std.rp* a)
    {
        return (std.rq*)a;
    }

    internal static unsafe std.qq* dpj(std.rq* a)
    {
        return (std.qq*)a;
    }

    internal static unsafe std.rs* dpk(std.rs* a, std.rs* _Al)
    {
        return a;
    }

    internal static unsafe std.rt** dpl(std.qr* a)
    {
        return (std.rt**)a;
    }

    internal static unsafe void dpm(std.qr* a, std.rt* _Pnode)
    {
        cor((void*)_Pnode, 1u, 48u);
    }

    internal static unsafe std.ru* dpo(std.pv* a, std.ru* b)
    {
        *(int*)b = *(int*)a;
        return b;
    }

    internal static unsafe std.qs* dpq(std.rv* a)
    {
        return (std.qs*)a;
    }

    internal static unsafe std.qs* hgx(std.rv* a)
    {
        return (std.qs*)a;
    }

    /// <summary>
    /// Stores _Parg as the single pointer word of a; _Pvector is accepted but never read.
    /// </summary>
    internal static unsafe std.pl* dpr(std.pl* a, std.qh* _Parg, std._Container_base0* _Pvector)
    {
        *(std.qh**)a = _Parg;
        return a;
    }

    internal static unsafe std.rx* dps(std.rx* a, std.rx* _Al)
    {
        return a;
    }

    /// <summary>
    /// Hands _Ptr and _Count to cor with the 28-byte element size; dpu passes the same size to coq
    /// to obtain _Count elements.
    /// </summary>
    internal static unsafe void dpt(std.qs* a, std.qh* _Ptr, uint _Count)
    {
        cor((void*)_Ptr, _Count, 28u);
    }

    internal static unsafe std.qh* dpu(std.qs* a, uint _Count)
    {
        return (std.qh*)coq(_Count, 28u, true);
    }

    internal static unsafe std.qh** hgh(std.qu* a)
    {
        return (std.qh**)((byte*)a + 4);
    }

    internal static unsafe std.qh** hgi(std.qu* a)
    {
        return (std.qh**)a;
    }

    /// <summary>
    /// dpv and hgy only retype the header pointer.
    /// </summary>
    internal static unsafe std.ry* dpv(std.qu* a)
    {
        return (std.ry*)a;
    }

    internal static unsafe std.ry* hgy(std.qu* a)
    {
        return (std.ry*)a;
    }

    /// <summary>
    /// Empty body; the header is left as it is.
    /// </summary>
    internal static unsafe void dpw(std.qu* a)
    {
    }

    /// <summary>
    /// Picks a new capacity for a request of _Count elements: the current capacity plus half of it,
    /// or _Count when that is larger.
    /// </summary>
    internal static unsafe uint dpz(std.qi* a, uint _Count)
    {
        // Capacity here runs from start to end of storage at offset 8, not to end of filled data.
        uint capacity = (uint)((*(int*)((byte*)a + 8) - *(int*)a) / 28);
        uint half = capacity >> 1;
        uint grown;
        // If adding half would pass 153391689, the same ceiling dqb returns, grown becomes 0, and
        // the final check then returns _Count itself.
        if (153391689 - half < capacity)
        {
            grown = 0;
        }
        else
        {
            grown = half + capacity;
        }
        // With capacity 10, half is 5 and grown is 15, so a request for 12 returns 15 and a
        // request for 20 returns 20. Capacity 0 gives grown 0, so the request itself is returned.
        return (grown < _Count) ? _Count : grown;
    }

    /// <summary>
    /// Fixed ceiling that dpz also checks against and that dsj returns again.
    /// </summary>
    internal static unsafe uint dqb(std.qi* a)
    {
        return 153391689;
    }

    /// <summary>
    /// Unused slots are end of storage minus end of data, divided by 28. With end of data 1084 and
    /// end of storage 1140 this gives 56/28 = 2.
    /// </summary>
    internal static unsafe uint dqc(std.qi* a)
    {
        return (uint)((*(int*)((byte*)a + 8) - *(int*)((byte*)a + 4)) / 28);
    }

    internal static unsafe std.sa* dqd(std.rz* a)
    {
        return (std.sa*)a;
    }

    internal static unsafe std.qv* dqe(std.sa* a)
    {
        return (std.qv*)a;
    }

    internal static unsafe std.sc* dqf(std.sc* a, std.sc* _Al)
    {
        return a;
    }

    internal static unsafe std.sd** dqg(std.qw* a)
    {
        return (std.sd**)a;
    }

    internal static unsafe void dqh(std.qw* a, std.sd* _Pnode)
    {
        cor((void*)_Pnode, 1u, 44u);
    }

    internal static unsafe std.se* dqj(std.pw* a, std.se* b)
    {
        *(int*)b = *(int*)a;
        return b;
    }

    internal static unsafe std.jn* dql(std.jn* a, std.jn* _Al)
    {
        return a;
    }

    /// <summary>
    /// Stores _Pnode in a and ignores _Plist. dqy, drk, drw, dso and dtg follow the same form for
    /// their node types.
    /// </summary>
    internal static unsafe std.rc* dqm(std.rc* a, std.rb* _Pnode, std.sf* _Plist)
    {
        *(std.rb**)a = _Pnode;
        return a;
    }

    /// <summary>
    /// dqn and dqo compare only the first word of each side, the stored node pointer. The pairs
    /// dqz/dra, drl/drm, drx/dry and dsp/dsq do the same for other types.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dqn(std.pn* a, std.pn* _Right)
    {
        return *(int*)a != *(int*)_Right;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dqo(std.pn* a, std.pn* _Right)
    {
        return *(int*)a == *(int*)_Right;
    }

    /// <summary>
    /// Passes _Count 64-byte nodes to cor, the same size dtk uses.
    /// </summary>
    internal static unsafe void dqq(std.qk* a, std.rb* _Ptr, uint _Count)
    {
        cor((void*)_Ptr, _Count, 64u);
    }

    /// <summary>
    /// Returns a without copying anything from other; drd, drp, dsb, dsn, dst and czy behave the
    /// same way.
    /// </summary>
    [SpecialName]
    internal static unsafe std.ra* dqr(std.ra* a, std.ra* other)
    {
        return a;
    }

    internal static unsafe std.sf* dqs(std.ql* a)
    {
        return (std.sf*)a;
    }

    internal static unsafe std.qk* hgc(std.ql* a)
    {
        return (std.qk*)a;
    }

    /// <summary>
    /// dqt, dqu and dqv give the addresses of the link words at offsets 8, 4 and 0 of a 64-byte
    /// node; dth, dti and dtj repeat them.
    /// </summary>
    internal static unsafe std.rb** dqt(std.rb* _Pnode)
    {
        return (std.rb**)((byte*)_Pnode + 8);
    }

    internal static unsafe std.rb** dqu(std.rb* _Pnode)
    {
        return (std.rb**)((byte*)_Pnode + 4);
    }

    internal static unsafe std.rb** dqv(std.rb* _Pnode)
    {
        return (std.rb**)_Pnode;
    }

    /// <summary>
    /// Reads the container's first word as a pointer and returns it as a link-slot address, without
    /// adding any offset.
    /// </summary>
    internal static unsafe std.rb** dqw(std.ps* a)
    {
        return *(std.rb***)a;
    }

    internal static unsafe std.ri* dqy(std.ri* a, std.rh* _Pnode, std.sg* _Plist)
    {
        *(std.rh**)a = _Pnode;
        return a;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dqz(std.po* a, std.po* _Right)
    {
        return *(int*)a != *(int*)_Right;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dra(std.po* a, std.po* _Right)
    {
        return *(int*)a == *(int*)_Right;
    }

    /// <summary>
    /// Passes _Count 44-byte nodes to cor; dro, dss and dub use the same size.
    /// </summary>
    internal static unsafe void drc(std.qm* a, std.rh* _Ptr, uint _Count)
    {
        cor((void*)_Ptr, _Count, 44u);
    }

    [SpecialName]
    internal static unsafe std.rg* drd(std.rg* a, std.rg* other)
    {
        return a;
    }

    /// <summary>
    /// Retypes the container pointer; hgd gives the std.qm view of the same address.
    /// </summary>
    internal static unsafe std.sg* dre(std.qn* a)
    {
        return (std.sg*)a;
    }

    internal static unsafe std.qm* hgd(std.qn* a)
    {
        return (std.qm*)a;
    }

    internal static unsafe std.rh** drf(std.rh* _Pnode)
    {
        return (std.rh**)((byte*)_Pnode + 8);
    }

    internal static unsafe std.rh** drg(std.rh* _Pnode)
    {
        return (std.rh**)((byte*)_Pnode + 4);
    }

    internal static unsafe std.rh** drh(std.rh* _Pnode)
    {
        return (std.rh**)_Pnode;
    }

    /// <summary>
    /// Reads the container's first word as a link-slot address, as dqw does for 64-byte nodes.
    /// </summary>
    internal static unsafe std.rh** dri(std.pt* a)
    {
        return *(std.rh***)a;
    }

    internal static unsafe std.ro* drk(std.ro* a, std.rn* _Pnode, std.sh* _Plist)
    {
        *(std.rn**)a = _Pnode;
        return a;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool drl(std.pp* a, std.pp* _Right)
    {
        return *(int*)a != *(int*)_Right;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool drm(std.pp* a, std.pp* _Right)
    {
        return *(int*)a == *(int*)_Right;
    }

    internal static unsafe void dro(std.qo* a, std.rn* _Ptr, uint _Count)
    {
        cor((void*)_Ptr, _Count, 44u);
    }

    [SpecialName]
    internal static unsafe std.rm* drp(std.rm* a, std.rm* other)
    {
        return a;
    }

    internal static unsafe std.sh* drq(std.qp* a)
    {
        return (std.sh*)a;
    }

    internal static unsafe std.qo* hge(std.qp* a)
    {
        return (std.qo*)a;
    }

    /// <summary>
    /// Link slots for this 44-byte node type sit at offsets 8, 4 and 0.
    /// </summary>
    internal static unsafe std.rn** drr(std.rn* _Pnode)
    {
        return (std.rn**)((byte*)_Pnode + 8);
    }

    internal static unsafe std.rn** drs(std.rn* _Pnode)
    {
        return (std.rn**)((byte*)_Pnode + 4);
    }

    internal static unsafe std.rn** drt(std.rn* _Pnode)
    {
        return (std.rn**)_Pnode;
    }

    internal static unsafe std.rn** dru(std.pu* a)
    {
        return *(std.rn***)a;
    }

    internal static unsafe std.ru* drw(std.ru* a, std.rt* _Pnode, std.si* _Plist)
    {
        *(std.rt**)a = _Pnode;
        return a;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool drx(std.pq* a, std.pq* _Right)
    {
        return *(int*)a != *(int*)_Right;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dry(std.pq* a, std.pq* _Right)
    {
        return *(int*)a == *(int*)_Right;
    }

    /// <summary>
    /// Passes _Count 48-byte nodes to cor.
    /// </summary>
    internal static unsafe void dsa(std.qq* a, std.rt* _Ptr, uint _Count)
    {
        cor((void*)_Ptr, _Count, 48u);
    }

    [SpecialName]
    internal static unsafe std.rs* dsb(std.rs* a, std.rs* other)
    {
        return a;
    }

    internal static unsafe std.si* dsc(std.qr* a)
    {
        return (std.si*)a;
    }

    internal static unsafe std.qq* hgf(std.qr* a)
    {
        return (std.qq*)a;
    }

    /// <summary>
    /// 48-byte nodes use the same link offsets of 8, 4 and 0.
    /// </summary>
    internal static unsafe std.rt** dsd(std.rt* _Pnode)
    {
        return (std.rt**)((byte*)_Pnode + 8);
    }

    internal static unsafe std.rt** dse(std.rt* _Pnode)
    {
        return (std.rt**)((byte*)_Pnode + 4);
    }

    internal static unsafe std.rt** dsf(std.rt* _Pnode)
    {
        return (std.rt**)_Pnode;
    }

    internal static unsafe std.rt** dsg(std.pv* a)
    {
        return *(std.rt***)a;
    }

    internal static unsafe std.ry* dsi(std.rv* a)
    {
        return (std.ry*)a;
    }

    internal static unsafe std.ry* hhg(std.rv* a)
    {
        return (std.ry*)a;
    }

    /// <summary>
    /// Returns the same fixed ceiling as dqb, whatever a is.
    /// </summary>
    internal static unsafe uint dsj(std.qs* a, std._Nil a2)
    {
        return 153391689;
    }

    internal static unsafe std.qh** hgg(std.qu* a)
    {
        return (std.qh**)((byte*)a + 8);
    }

    internal static unsafe uint dsk(std.qi* a)
    {
        return (uint)((*(int*)((byte*)a + 8) - *(int*)a) / 28);
    }

    /// <summary>
    /// Requests _Count elements of 28 bytes from coq with true as the third argument; dsm passes
    /// the same size to cor.
    /// </summary>
    internal static unsafe std.qh* dsl(std.rx* a, uint _Count)
    {
        return (std.qh*)coq(_Count, 28u, true);
    }

    internal static unsafe void dsm(std.rx* a, std.qh* _Ptr, uint _Count)
    {
        cor((void*)_Ptr, _Count, 28u);
    }

    [SpecialName]
    internal static unsafe std.rx* dsn(std.rx* a, std.rx* other)
    {
        return a;
    }

    internal static unsafe std.se* dso(std.se* a, std.sd* _Pnode, std.sj* _Plist)
    {
        *(std.sd**)a = _Pnode;
        return a;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dsp(std.pr* a, std.pr* _Right)
    {
        return *(int*)a != *(int*)_Right;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dsq(std.pr* a, std.pr* _Right)
    {
        return *(int*)a == *(int*)_Right;
    }

    internal static unsafe void dss(std.qv* a, std.sd* _Ptr, uint _Count)
    {
        cor((void*)_Ptr, _Count, 44u);
    }

    [SpecialName]
    internal static unsafe std.sc* dst(std.sc* a, std.sc* other)
    {
        return a;
    }

    internal static unsafe std.sj* dsu(std.qw* a)
    {
        return (std.sj*)a;
    }

    internal static unsafe std.qv* hgk(std.qw* a)
    {
        return (std.qv*)a;
    }

    internal static unsafe std.sd** dsv(std.sd* _Pnode)
    {
        return (std.sd**)((byte*)_Pnode + 8);
    }

    internal static unsafe std.sd** dsw(std.sd* _Pnode)
    {
        return (std.sd**)((byte*)_Pnode + 4);
    }

    internal static unsafe std.sd** dsx(std.sd* _Pnode)
    {
        return (std.sd**)_Pnode;
    }

    internal static unsafe std.sd** dsy(std.pw* a)
    {
        return *(std.sd***)a;
    }

    [SpecialName]
    internal static unsafe std.jn* czy(std.jn* a, std.jn* other)
    {
        return a;
    }

    /// <summary>
    /// dta through dte each read their argument's first word and return it as a node pointer of the
    /// matching type.
    /// </summary>
    internal static unsafe std.sd* dta(std.sk* a)
    {
        return *(std.sd**)a;
    }

    internal static unsafe std.rt* dtb(std.pz* a)
    {
        return *(std.rt**)a;
    }

    internal static unsafe std.rn* dtc(std.qa* a)
    {
        return *(std.rn**)a;
    }

    internal static unsafe std.rh* dtd(std.qb* a)
    {
        return *(std.rh**)a;
    }

    internal static unsafe std.rb* dte(std.qc* a)
    {
        return *(std.rb**)a;
    }

    internal static unsafe std.qy* hgl(std.qx* a)
    {
        return (std.qy*)a;
    }

    /// <summary>
    /// Retypes the pointer without moving it.
    /// </summary>
    internal static unsafe std.sf* dtf(std.qy* a)
    {
        return (std.sf*)a;
    }

    internal static unsafe std.qk* hgm(std.qy* a)
    {
        return (std.qk*)a;
    }

    /// <summary>
    /// Calls dwv on the same address viewed as std.qc, then returns a for chaining; drb does the
    /// same through dwt.
    /// </summary>
    internal static unsafe std.pn* dqp(std.pn* a)
    {
        dwv((std.qc*)a);
        return a;
    }

    internal static unsafe std.pn* dtg(std.pn* a, std.rb* _Pnode, std.sf* _Plist)
    {
        *(std.rb**)a = _Pnode;
        return a;
    }

    internal static unsafe std.rb** dth(std.rb* _Pnode)
    {
        return (std.rb**)((byte*)_Pnode + 8);
    }

    internal static unsafe std.rb** dti(std.rb* _Pnode)
    {
        return (std.rb**)((byte*)_Pnode + 4);
    }

    internal static unsafe std.rb** dtj(std.rb* _Pnode)
    {
        return (std.rb**)_Pnode;
    }

    internal static unsafe void dtk(std.ra* a, std.rb* _Ptr, uint _Count)
    {
        cor((void*)_Ptr, _Count, 64u);
    }

    /// <summary>
    /// Returns the address of the word at offset 4 of the container as unsigned; hgn returns offset
    /// 0 as a node slot.
    /// </summary>
    internal static unsafe uint* dtl(std.ql* a)
    {
        return (uint*)((byte*)a + 4);
    }

    internal static unsafe std.rb** hgn(std.ql* a)
    {
        return (std.rb**)a;
    }

    /// <summary>
    /// A 64-byte node's payload begins at offset 16, while dtp and dtq expose its flag bytes at 13
    /// and 12. dtv treats a non-zero byte at 13 as the end of a branch.
    /// </summary>
    internal static unsafe std.sl* dto(std.rb* _Pnode)
    {
        return (std.sl*)((byte*)_Pnode + 16);
    }

    internal static unsafe sbyte* dtp(std.rb* _Pnode)
    {
        return (sbyte*)_Pnode + 13;
    }

    internal static unsafe sbyte* dtq(std.rb* _Pnode)
    {
        return (sbyte*)_Pnode + 12;
    }

    /// <summary>
    /// dts and dtt follow the pointer in the container's first word and return that node's link
    /// slots at offsets 4 and 8.
    /// </summary>
    internal static unsafe std.rb** dts(std.ps* a)
    {
        return (std.rb**)(*(byte**)a + 4);
    }

    internal static unsafe std.rb** dtt(std.ps* a)
    {
        return (std.rb**)(*(byte**)a + 8);
    }

    /// <summary>
    /// Walks every node reachable from _Rootnode. It recurses down the link at offset 8 and loops
    /// down the link at offset 0, so recursion depth grows only along offset-8 chains.
    /// </summary>
    internal static unsafe void dtv(std.ps* a, std.rb* _Rootnode)
    {
        std.rb* _Rootnode2 = _Rootnode;
        // A non-zero byte at offset 13 marks a node that is not processed, so a call on such a
        // node returns at once and the loop stops when it reaches one.
        if (*((sbyte*)_Rootnode + 13) != 0)
        {
            return;
        }
        do
        {
            // Both links are read before efa and cor receive the node, so nothing is read from the
            // node after those calls.
            dtv(a, *(std.rb**)((byte*)_Rootnode2 + 8));
            _Rootnode2 = *(std.rb**)_Rootnode2;
            // efa receives the payload at offset 16 with 0, then cor receives the node with count
            // 1 and size 64, matching doo and dtk.
            efa((std.sl*)((byte*)_Rootnode + 16), 0u);
            cor((void*)_Rootnode, 1u, 64u);
            // Take node X whose offset-8 link is marked and whose offset-0 link is Y. dtv recurses
            // on the marked link and returns, records Y, passes X to efa and cor, then repeats
            // with Y until it reaches a marked node.
            _Rootnode = _Rootnode2;
        }
        while (*((sbyte*)_Rootnode2 + 13) == 0);
    }

    internal static unsafe std.re* hgo(std.rd* a)
    {
        return (std.re*)a;
    }

    internal static unsafe std.sg* dtw(std.re* a)
    {
        return (std.sg*)a;
    }

    internal static unsafe std.qm* hgp(std.re* a)
    {
        return (std.qm*)a;
    }

    internal static unsafe std.po* drb(std.po* a)
    {
        dwt((std.qb*)a);
        return a;
    }

    internal static unsafe std.po* dtx(std.po* a, std.rh* _Pnode, std.sg* _Plist)
    {
        *(std.rh**)a = _Pnode;
        return a;
    }

    /// <summary>
    /// Link slots for 44-byte nodes at offsets 8, 4 and 0, mirroring dth, dti and dtj.
    /// </summary>
    internal static unsafe std.rh** dty(std.rh* _Pnode)
    {
        return (std.rh**)((byte*)_Pnode + 8);
    }

    internal static unsafe std.rh** dtz(std.rh* _Pnode)
    {
        return (std.rh**)((byte*)_Pnode + 4);
    }

    internal static unsafe std.rh** dua(std.rh* _Pnode)
    {
        return (std.rh**)_Pnode;
    }

    /// <summary>
    /// Hands _Count nodes of 44 bytes to cor.
    /// </summary>
    internal static unsafe void dub(std.rg* a, std.rh* _Ptr, uint _Count)
    {
        cor((void*)_Ptr, _Count, 44u);
    }

    internal static unsafe uint* duc(std.qn* a)
    {
        return (uint*)((byte*)a + 4);
    }

    internal static unsafe std.rh** hgq(std.qn* a)
    {
        return (std.rh**)a;
    }

    /// <summary>
    /// 44-byte nodes keep the same layout, with the payload at 16 and flag bytes at 13 and 12.
    /// </summary>
    internal static unsafe std.sm* duf(std.rh* _Pnode)
    {
        return (std.sm*)((byte*)_Pnode + 16);
    }

    internal static unsafe sbyte* dug(std.rh* _Pnode)
    {
        return (sbyte*)_Pnode + 13;
    }

    internal static unsafe sbyte* duh(std.rh* _Pnode)
    {
        return (sbyte*)_Pnode + 12;
    }

    /// <summary>
    /// duj and duk do for 44-byte nodes what dts and dtt do: they return offsets 4 and 8 of the
    /// node the container's first word points to.
    /// </summary>
    internal static unsafe std.rh** duj(std.pt* a)
    {
        return (std.rh**)(*(byte**)a + 4);
    }

    internal static unsafe std.rh** duk(std.pt* a)
    {
        return (std.rh**)(*(byte**)a + 8);
    }

    /// <summary>
    /// hgr and dun only retype the pointer; the address stays the same.
    /// </summary>
    internal static unsafe std.rk* hgr(std.rj* a)
    {
        return (std.rk*)a;
    }

    internal static unsafe std.sh* dun(std.rk* a)
    {
        return (std.sh*)a;
    }
}
