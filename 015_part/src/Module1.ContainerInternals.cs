/*
 * Reads and writes the fields of several container layouts kept in unmanaged memory, using fixed
 * byte offsets and 32-bit addresses instead of typed members. Three array layouts keep a begin,
 * end and capacity-end address at offsets 0, 4 and 8: std.adr holds 48-byte elements, std.of holds
 * 100-byte elements and std.oe holds 4-byte slots. The helpers here derive size, capacity, spare
 * room, growth targets and range checks from those three words. Storage for a layout is requested
 * from coq with a count and an element size, and the same element size is later passed to cor for
 * that layout. Iterator helpers move one stored address by whole elements, and node helpers return
 * the addresses of fields at fixed offsets inside 24-byte and 44-byte nodes.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// No offset is added, so the comparison object is taken to start at the very first byte of
    /// std.ie.
    /// </summary>
    internal static unsafe Expat.Parser.Attributes.Compare* fab(std.ie* self)
    {
        return (Expat.Parser.Attributes.Compare*)self;
    }

    internal static unsafe void fac(std.ie* self)
    {
        // Passes the node address held in the first word to cor with count 1 and element size 24,
        // the size fdq and fgs also use for std.ib nodes. Unlike fco, the stored word is not
        // cleared afterwards.
        cor((void*)*(int*)self, 1u, 24u);
    }

    internal static unsafe sbyte** fad(std.fc* self, std.ib* _Pnode)
    {
        // The key pointer of a std.ib node sits 16 bytes in, after the link words at offsets 0, 4
        // and 8. fdp and fdr return the same address typed as std.fb.
        return (sbyte**)((nint)_Pnode + 16);
    }

    internal static unsafe std.ib** faf(std.fc* self)
    {
        // Returns the address stored in the first word of std.fc, not the address of that word.
        return (std.ib**)*(int*)self;
    }

    /// <summary>
    /// Stores fle's result, cut to 32 bits, in the first word of result and returns result. fgp
    /// compares two such values by that word.
    /// </summary>
    internal static unsafe std.fa* fag(std.fc* self, std.fa* result, sbyte** _Keyval)
    {
        *(int*)result = (int)fle(self, _Keyval);
        return result;
    }

    /// <summary>
    /// Both words are zeroed before ecw runs, so ecw sees a zero-filled object. Only the first word
    /// then takes its result, and offset 4 stays zero. fdw, fbl, fbm, fbn and fcx follow the same
    /// two steps with their own calls.
    /// </summary>
    internal static unsafe std.pw* fah(std.pw* self, std.hz* _Parg)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)ecw((std.qw*)self);
        return self;
    }

    internal static unsafe void fai(std.adr* self, std.adm* first, std.adm* last)
    {
    }

    internal static unsafe void faj(std.adr* self)
    {
        // A zero begin word means no storage, and the whole clear is then skipped. Otherwise every
        // element is first passed to ftu with 0u, and only then is the block handed to cor.
        var first = (uint)(*(int*)self);
        if (first != 0u)
        {
            var last = (std.adm*)*(int*)((nint)self + 4);
            var current = (std.adm*)first;
            // The do-while runs only behind this check, because begin equal to end means there are
            // no elements. Entering the loop then would call ftu on memory at the end address.
            if ((nint)current != (nint)last)
            {
                do
                {
                    ftu(current, 0u);
                    // Steps by the 48-byte element size, the same divisor used for the count below
                    // and in fdz, fec and fgz.
                    current = (std.adm*)((nint)current + 48);
                } while ((nint)current != (nint)last);
            }

            first = (uint)(*(int*)self);
            // The count passed is the full capacity, taken from the capacity-end word at offset 8,
            // not the used size. Begin 0x1000 and capacity-end 0x1120 give 288 / 48 = 6 elements,
            // however many were in use.
            cor((void*)first, (uint)((*(int*)((nint)self + 8) - (int)first) / 48), 48u);
            *(int*)self = 0;
            *(int*)((nint)self + 4) = 0;
            *(int*)((nint)self + 8) = 0;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fal(std.adr* self, std.adm* _Ptr)
    {
        // True only when begin <= _Ptr < end. A pointer equal to end gives false, and so does any
        // pointer into an empty array. The comparisons are unsigned on 32-bit addresses.
        return !((nuint)(nint)_Ptr >= (uint)(*(int*)((nint)self + 4)))
               && !((uint)(*(int*)self) > (nuint)(nint)_Ptr);
    }

    /// <summary>
    /// The iterator is built from the end word at offset 4, not from capacity-end.
    /// </summary>
    internal static unsafe std.adw* fam(std.adr* self, std.adw* result)
    {
        *(int*)result = *(int*)((nint)self + 4);
        return result;
    }

    internal static unsafe void fan(std.of* self, Conf.Location* first, Conf.Location* last)
    {
    }

    internal static unsafe void fao(std.of* self)
    {
        // Same clear sequence as faj, but for 100-byte Conf.Location elements, each passed to ewg
        // before the block goes to cor.
        var first = (uint)(*(int*)self);
        if (first != 0u)
        {
            var last = (Conf.Location*)*(int*)((nint)self + 4);
            var current = (Conf.Location*)first;
            // Begin equal to end means no elements, so ewg is never called on the end address.
            if ((nint)current != (nint)last)
            {
                do
                {
                    ewg(current);
                    current = (Conf.Location*)((nint)current + 100);
                } while ((nint)current != (nint)last);
            }

            first = (uint)(*(int*)self);
            // Capacity count for the 100-byte layout: a 500-byte span between begin and
            // capacity-end gives 5.
            cor((void*)first, (uint)((*(int*)((nint)self + 8) - (int)first) / 100), 100u);
            *(int*)self = 0;
            *(int*)((nint)self + 4) = 0;
            *(int*)((nint)self + 8) = 0;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool faq(std.of* self, Conf.Location* _Ptr)
    {
        // Same half-open range test as fal, applied to the Location array: begin <= _Ptr < end.
        return !((nuint)(nint)_Ptr >= (uint)(*(int*)((nint)self + 4)))
               && !((uint)(*(int*)self) > (nuint)(nint)_Ptr);
    }

    /// <summary>
    /// End iterator of the Location array, read from offset 4.
    /// </summary>
    internal static unsafe std.aea* far(std.of* self, std.aea* result)
    {
        *(int*)result = *(int*)((nint)self + 4);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fat(std.gu.sentry* self)
    {
        // The flag is the byte at offset 4 of the sentry, and any non-zero value reads as true.
        return *(byte*)((nint)self + 4) != 0;
    }

    internal static unsafe void faw(std.oe* self, Conf.EntryBase** first, Conf.EntryBase** last)
    {
    }

    internal static unsafe void fax(std.oe* self)
    {
        // The slots hold EntryBase pointers, and no call is made on the pointed-to entries before
        // the storage is handed to cor.
        var first = (uint)(*(int*)self);
        if (first != 0u)
        {
            // The byte span to capacity-end is shifted right by 2 to count 4-byte slots, so 40
            // bytes give 10 slots.
            cor((void*)first, (uint)((int)((uint)(*(int*)((nint)self + 8)) - first) >> 2), 4u);
            *(int*)self = 0;
            *(int*)((nint)self + 4) = 0;
            *(int*)((nint)self + 8) = 0;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool faz(std.oe* self, Conf.EntryBase** _Ptr)
    {
        return !((nuint)(nint)_Ptr >= (uint)(*(int*)((nint)self + 4)))
               && !((uint)(*(int*)self) > (nuint)(nint)_Ptr);
    }

    internal static unsafe sbyte* fba(std.dk* self)
    {
        // std.dk is a one-word iterator whose first word is the character address.
        return (sbyte*)*(int*)self;
    }

    internal static unsafe void fbb(std.hg* self, std.io* _Al)
    {
    }

    /// <summary>
    /// Returns an iterator one past the last character: the start address chosen below plus the
    /// length stored at offset 16. With inline storage at 0x2000 and length 5, the result is
    /// 0x2005.
    /// </summary>
    internal static unsafe std.dk* fbc(std.ek* self, std.dk* result)
    {
        sbyte* text;
        // A value of 16 or more at offset 20 means the characters live in a separate buffer whose
        // address is in the first word. Below 16 they are stored inline, starting at self. fbc and
        // fbd make the same choice, so their results bound one range.
        if (16u <= (uint)(*(int*)((nint)self + 20)))
            text = (sbyte*)*(int*)self;
        else
            text = (sbyte*)self;
        *(int*)result = (int)(*(int*)((nint)self + 16) + (nint)text);
        return result;
    }

    /// <summary>
    /// Iterator to the first character, using the same offset-20 test as fbc.
    /// </summary>
    internal static unsafe std.dk* fbd(std.ek* self, std.dk* result)
    {
        sbyte* text;
        if (16u <= (uint)(*(int*)((nint)self + 20)))
            text = (sbyte*)*(int*)self;
        else
            text = (sbyte*)self;
        *(int*)result = (int)text;
        return result;
    }

    internal static unsafe std.ek* fbe(std.ek* self, sbyte _Ch)
    {
        // Passes a repeat count of 1 with the character to exz and returns its result unchanged.
        return exz(self, 1u, _Ch);
    }

    internal static unsafe long fbf(std.cl* self)
    {
        // Adds the two 64-bit values at offsets 0 and 8 of std.cl.
        return *(long*)((nint)self + 8) + *(long*)self;
    }

    internal static unsafe void fbg(std.ael* self)
    {
    }

    internal static unsafe void fbh(std.aem* self)
    {
    }

    internal static unsafe void fbi(std.aen* self)
    {
    }

    internal static unsafe void fbj(std.aeo* self)
    {
    }

    /// <summary>
    /// Only the node address is stored. The list argument is ignored, so the iterator keeps no link
    /// to its owner.
    /// </summary>
    internal static unsafe std.adt* fbk(std.adt* self, std.adu* _Pnode, std.aef* _Plist)
    {
        *(int*)self = (int)_Pnode;
        return self;
    }

    /// <summary>
    /// Same zero-then-assign steps as fah, with ect supplying the first word.
    /// </summary>
    internal static unsafe std.qn* fbl(std.qn* self, std.hz* _Parg)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)ect(self);
        return self;
    }

    /// <summary>
    /// Same pattern, with ecu supplying the first word.
    /// </summary>
    internal static unsafe std.qp* fbm(std.qp* self, std.hz* _Parg)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)ecu(self);
        return self;
    }

    /// <summary>
    /// Same pattern, with ecv supplying the first word.
    /// </summary>
    internal static unsafe std.qr* fbn(std.qr* self, std.hz* _Parg)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)ecv(self);
        return self;
    }

    internal static unsafe std.qh* fbo(std.pl* self)
    {
        // Reads the element address held in the iterator's first word.
        return (std.qh*)*(int*)self;
    }

    /// <summary>
    /// Moves the stored address back by _Off elements of 28 bytes: _Off 2 subtracts 56, and a
    /// negative _Off moves forward. fff is the forward step.
    /// </summary>
    internal static unsafe std.adv* fbp(std.adv* self, int _Off)
    {
        *(int*)self = *(int*)self + _Off * -28;
        return self;
    }

    /// <summary>
    /// Stores only _Parg. The vector argument is not used, so the iterator keeps no bounds or owner
    /// data. fbu, fcb, fdf, ffh, ffm, fex and fhg do the same.
    /// </summary>
    internal static unsafe std.adv* fbq(std.adv* self, std.qh* _Parg, std._Container_base0* _Pvector)
    {
        *(int*)self = (int)_Parg;
        return self;
    }

    internal static unsafe std.ady* fbr(std.aep* self)
    {
        return (std.ady*)self;
    }

    /// <summary>
    /// The first word of std.aeq is the address of a 48-byte element.
    /// </summary>
    internal static unsafe std.adm* fbs(std.aeq* self)
    {
        return (std.adm*)*(int*)self;
    }

    /// <summary>
    /// Backward step over 48-byte elements: _Off 3 subtracts 144 from the stored address. ffi and
    /// fhl step forward.
    /// </summary>
    internal static unsafe std.adw* fbt(std.adw* self, int _Off)
    {
        *(int*)self = *(int*)self + _Off * -48;
        return self;
    }

    internal static unsafe std.adw* fbu(std.adw* self, std.adm* _Parg, std._Container_base0* _Pvector)
    {
        *(int*)self = (int)_Parg;
        return self;
    }

    /// <summary>
    /// Hands _Count elements of 48 bytes to cor. fha does the same through another type.
    /// </summary>
    internal static unsafe void fbv(std.ady* self, std.adm* _Ptr, uint _Count)
    {
        cor(_Ptr, _Count, 48u);
    }

    /// <summary>
    /// std.adx uses the three-word array layout: offset 4 holds the end address, hiq returns offset
    /// 0 (begin) and hio returns offset 8 (capacity-end).
    /// </summary>
    internal static unsafe std.adm** hip(std.adx* self)
    {
        return (std.adm**)((nint)self + 4);
    }

    internal static unsafe std.adm** hiq(std.adx* self)
    {
        return (std.adm**)self;
    }

    internal static unsafe std.aer* fbw(std.adx* self)
    {
        return (std.aer*)self;
    }

    internal static unsafe void fbx(std.adx* self)
    {
    }

    internal static unsafe std.aec* fby(std.aes* self)
    {
        return (std.aec*)self;
    }

    /// <summary>
    /// Reads the Location address held in the iterator's first word.
    /// </summary>
    internal static unsafe Conf.Location* fbz(std.aet* self)
    {
        return (Conf.Location*)*(int*)self;
    }

    /// <summary>
    /// Backward step over 100-byte Location elements: _Off 1 subtracts 100. ffn and fhn step
    /// forward.
    /// </summary>
    internal static unsafe std.aea* fca(std.aea* self, int _Off)
    {
        *(int*)self = *(int*)self + _Off * -100;
        return self;
    }

    internal static unsafe std.aea* fcb(std.aea* self, Conf.Location* _Parg, std._Container_base0* _Pvector)
    {
        *(int*)self = (int)_Parg;
        return self;
    }

    /// <summary>
    /// Hands _Count elements of 100 bytes to cor, matching the size ffp passes to coq.
    /// </summary>
    internal static unsafe void fcc(std.aec* self, Conf.Location* _Ptr, uint _Count)
    {
        cor(_Ptr, _Count, 100u);
    }

    /// <summary>
    /// End word at offset 4 of the Location array. hiu returns begin at offset 0 and his returns
    /// capacity-end at offset 8.
    /// </summary>
    internal static unsafe Conf.Location** hit(std.aeb* self)
    {
        return (Conf.Location**)((nint)self + 4);
    }

    internal static unsafe Conf.Location** hiu(std.aeb* self)
    {
        return (Conf.Location**)self;
    }

    internal static unsafe std.aeu* fcd(std.aeb* self)
    {
        return (std.aeu*)self;
    }

    internal static unsafe void fce(std.aeb* self)
    {
    }

    /// <summary>
    /// Reuses ffr by viewing std.aem as std.aeo at the same address.
    /// </summary>
    internal static unsafe std.ek* fcg(std.aem* self)
    {
        return ffr((std.aeo*)self);
    }

    /// <summary>
    /// Hands _Count 4-byte pointer slots to cor, the size ffu and fhr pass to coq.
    /// </summary>
    internal static unsafe void fch(std.aev* self, std.ek** _Ptr, uint _Count)
    {
        cor(_Ptr, _Count, 4u);
    }

    /// <summary>
    /// Returns the address of the word at offset 16 of std.aee; hjk returns the same address. fcj,
    /// fck and fcl return offsets 12, 8 and 4.
    /// </summary>
    internal static unsafe uint* fci(std.aee* self)
    {
        return (uint*)((nint)self + 16);
    }

    internal static unsafe uint* hjk(std.aee* self)
    {
        return (uint*)((nint)self + 16);
    }

    internal static unsafe uint* fcj(std.aee* self)
    {
        return (uint*)((nint)self + 12);
    }

    internal static unsafe uint* fck(std.aee* self)
    {
        return (uint*)((nint)self + 8);
    }

    internal static unsafe std.ek*** fcl(std.aee* self)
    {
        return (std.ek***)((nint)self + 4);
    }

    internal static unsafe std.aew* fcm(std.aee* self)
    {
        return (std.aew*)self;
    }

    internal static unsafe void fcn(std.aee* self)
    {
    }

    /// <summary>
    /// Hands the 8-byte block at the first word to cor with count 1, then zeroes that word so it no
    /// longer holds the old address.
    /// </summary>
    internal static unsafe void fco(std.aee* self)
    {
        cor((void*)*(int*)self, 1u, 8u);
        *(int*)self = 0;
    }

    /// <summary>
    /// Masks _Off with the value at offset 8 minus 1. That equals _Off modulo the value only when
    /// the value is a power of two: with 8, _Off 13 gives 13 &amp; 7 = 5. A value of 0 makes the
    /// mask 0xFFFFFFFF, so _Off comes back unchanged.
    /// </summary>
    internal static unsafe uint fcq(std.aee* self, uint _Off)
    {
        return (uint)(*(int*)((nint)self + 8) - 1) & _Off;
    }

    internal static unsafe std.afc* fct(std.afb* self)
    {
        return (std.afc*)self;
    }

    internal static unsafe std.hz* fcu(std.afb* self)
    {
        return (std.hz*)self;
    }

    internal static unsafe std.aef* fcv(std.afc* self)
    {
        return (std.aef*)self;
    }

    /// <summary>
    /// Offset 0 of std.aeg holds a node address, and fhx returns the word at offset 4.
    /// </summary>
    internal static unsafe std.adu** hiw(std.aeg* self)
    {
        return (std.adu**)self;
    }

    /// <summary>
    /// std.adu nodes are 44 bytes, the size also passed to cor by fge and fhw.
    /// </summary>
    internal static unsafe void fcw(std.aeg* self, std.adu* _Pnode)
    {
        cor(_Pnode, 1u, 44u);
    }

    /// <summary>
    /// Zeroes both words before fhy sees the object, then stores fhy's result in the first word.
    /// fgg stores the result without zeroing first.
    /// </summary>
    internal static unsafe std.aeg* fcx(std.aeg* self, std.hz* _Parg)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)fhy(self);
        return self;
    }

    /// <summary>
    /// The value part of a std.adu node starts at offset 16, after links at 0, 4 and 8 and bytes at
    /// 12 and 13.
    /// </summary>
    internal static unsafe std.adl* fcy(std.adu* _Pnode)
    {
        return (std.adl*)((nint)_Pnode + 16);
    }

    /// <summary>
    /// No offset is added, so the std.ek value is the leading part of std.adl.
    /// </summary>
    internal static unsafe std.ek* fcz(std.adp* self, std.adl* _Val)
    {
        return (std.ek*)_Val;
    }

    /// <summary>
    /// Copies the single address word into result.
    /// </summary>
    internal static unsafe std.afd* eww(std.adp* self, std.afd* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    internal static unsafe std.aei* fdc(std.afe* self)
    {
        return (std.aei*)self;
    }

    internal static unsafe std.aej* fdd(std.afe* self)
    {
        return (std.aej*)self;
    }

    internal static unsafe void fde(std.adq* self, std.adq* other)
    {
    }

    internal static unsafe std.adq* fdf(std.adq* self, Conf.EntryBase** _Parg, std._Container_base0* _Pvector)
    {
        *(int*)self = (int)_Parg;
        return self;
    }

    internal static unsafe void fdg(std.aej* self, Conf.EntryBase** _Ptr, uint _Count)
    {
        cor(_Ptr, _Count, 4u);
    }

    internal static unsafe std.aei* hjc(std.aeh* self)
    {
        return (std.aei*)self;
    }

    internal static unsafe void fdh(std.aeh* self)
    {
    }

    /// <summary>
    /// Hands _Count 24-byte std.ek values to cor, the size fdj and fgx pass to coq.
    /// </summary>
    internal static unsafe void fdi(std.aew* self, std.ek* _Ptr, uint _Count)
    {
        cor(_Ptr, _Count, 24u);
    }

    /// <summary>
    /// coq receives the element count, the 24-byte size and true.
    /// </summary>
    internal static unsafe std.ek* fdj(std.aew* self, uint _Count)
    {
        return (std.ek*)coq(_Count, 24u, true);
    }

    internal static unsafe std.ix* him(std.hy* self)
    {
        return (std.ix*)self;
    }

    internal static unsafe std.hz* hih(std.hy* self)
    {
        return (std.hz*)self;
    }

    internal static unsafe void fdk(std.hy* self, std.ix* _Al)
    {
    }

    /// <summary>
    /// Stores only the node address. The list argument is not kept.
    /// </summary>
    internal static unsafe std.ia* fdl(std.ia* self, std.ib* _Pnode, std.ic* _Plist)
    {
        *(int*)self = (int)_Pnode;
        return self;
    }

    internal static unsafe std.iz* fdm(std.iy* self)
    {
        return (std.iz*)self;
    }

    internal static unsafe Expat.Parser.Attributes.Compare* fdn(std.iy* self)
    {
        return (Expat.Parser.Attributes.Compare*)self;
    }

    internal static unsafe std.ic* fdo(std.iz* self)
    {
        return (std.ic*)self;
    }

    /// <summary>
    /// Value of a std.ib node at offset 16. fdr returns the identical address.
    /// </summary>
    internal static unsafe std.fb* fdp(std.ib* _Pnode)
    {
        return (std.fb*)((nint)_Pnode + 16);
    }

    internal static unsafe std.ib** hje(std.ie* self)
    {
        return (std.ib**)self;
    }

    /// <summary>
    /// One 24-byte std.ib node is handed to cor.
    /// </summary>
    internal static unsafe void fdq(std.ie* self, std.ib* _Pnode)
    {
        cor(_Pnode, 1u, 24u);
    }

    internal static unsafe std.fb* fdr(std.ib* _Pnode)
    {
        return (std.fb*)((nint)_Pnode + 16);
    }

    internal static unsafe std.ib** fds(std.ib* _Pnode)
    {
        return (std.ib**)_Pnode;
    }

    internal static unsafe sbyte** fdt(std.fc* self, std.fb* _Val)
    {
        return (sbyte**)_Val;
    }

    internal static unsafe std.aff* exf(std.fc* self, std.aff* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    internal static unsafe std.qw* fdw(std.qw* self, std.hz* _Parg)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)ecw(self);
        return self;
    }

    /// <summary>
    /// Proposes a new capacity for std.adr: current capacity plus half of it, but at least _Count.
    /// Capacity 10 with _Count 12 gives 10 + 5 = 15, and with _Count 20 gives 20. Capacity 0 yields
    /// _Count.
    /// </summary>
    internal static unsafe uint fdz(std.adr* self, uint _Count)
    {
        uint grown;
        var capacity = (uint)((*(int*)((nint)self + 8) - *(int*)self) / 48);
        var half = capacity >> 1;
        // Compares against the limit 89478485, which is 4294967295 / 48 rounded down, written as a
        // subtraction so the test cannot overflow. When capacity plus half would pass the limit,
        // grown becomes 0 and the choice below returns _Count.
        if (89478485u - half < capacity)
            grown = 0u;
        else
            grown = half + capacity;
        var newCapacity = grown;
        uint chosen;
        if (grown >= _Count)
            chosen = newCapacity;
        else
            chosen = _Count;
        newCapacity = chosen;
        return newCapacity;
    }

    internal static unsafe void fea(std.adr* self, std.adm* _First, std.adm* _Last)
    {
        // Calls ftu with 0u on every element in [_First, _Last) without releasing storage; an
        // empty range does nothing. _Last must be reached in exact 48-byte steps from _First, or
        // the loop does not stop there.
        var current = _First;
        if ((nint)_First != (nint)_Last)
            do
            {
                ftu(current, 0u);
                current = (std.adm*)((nint)current + 48);
            } while ((nint)current != (nint)_Last);
    }

    /// <summary>
    /// Largest element count for the 48-byte layout, the same limit fdz, ffj and fhm use.
    /// </summary>
    internal static unsafe uint feb(std.adr* self)
    {
        return 89478485u;
    }

    /// <summary>
    /// Used size: (end - begin) / 48. With begin 0x1000 and end 0x1060 this is 96 / 48 = 2.
    /// </summary>
    internal static unsafe uint fec(std.adr* self)
    {
        return (uint)((*(int*)((nint)self + 4) - *(int*)self) / 48);
    }

    /// <summary>
    /// Spare room: (capacity-end - end) / 48, so capacity-end 0x10C0 with end 0x1060 leaves 2 free
    /// elements.
    /// </summary>
    internal static unsafe uint fed(std.adr* self)
    {
        return (uint)((*(int*)((nint)self + 8) - *(int*)((nint)self + 4)) / 48);
    }

    /// <summary>
    /// Same growth rule as fdz for 100-byte elements, with limit 42949672 (4294967295 / 100 rounded
    /// down). Capacity 4 with _Count 5 gives 4 + 2 = 6.
    /// </summary>
    internal static unsafe uint feg(std.of* self, uint _Count)
    {
        uint grown;
        var capacity = (uint)((*(int*)((nint)self + 8) - *(int*)self) / 100);
        var half = capacity >> 1;
        if (42949672u - half < capacity)
            grown = 0u;
        else
            grown = half + capacity;
        var newCapacity = grown;
        uint chosen;
        if (grown >= _Count)
            chosen = newCapacity;
        else
            chosen = _Count;
        newCapacity = chosen;
        return newCapacity;
    }

    internal static unsafe void feh(std.of* self, Conf.Location* _First, Conf.Location* _Last)
    {
        // Calls ewg on every Location in [_First, _Last) in 100-byte steps. An equal pair does
        // nothing.
        var current = _First;
        if ((nint)_First != (nint)_Last)
            do
            {
                ewg(current);
                current = (Conf.Location*)((nint)current + 100);
            } while ((nint)current != (nint)_Last);
    }

    /// <summary>
    /// Largest Location count, matching feg, ffo and fho.
    /// </summary>
    internal static unsafe uint fei(std.of* self)
    {
        return 42949672u;
    }

    /// <summary>
    /// Used Location count: a 300-byte span gives 3.
    /// </summary>
    internal static unsafe uint fej(std.of* self)
    {
        return (uint)((*(int*)((nint)self + 4) - *(int*)self) / 100);
    }

    /// <summary>
    /// Free Location slots between end and capacity-end.
    /// </summary>
    internal static unsafe uint fek(std.of* self)
    {
        return (uint)((*(int*)((nint)self + 8) - *(int*)((nint)self + 4)) / 100);
    }

    /// <summary>
    /// Backward step over 24-byte elements: _Off 2 subtracts 48.
    /// </summary>
    internal static unsafe std.fj* fel(std.fj* self, int _Off)
    {
        *(int*)self = *(int*)self + _Off * -24;
        return self;
    }

    /// <summary>
    /// Growth rule for 4-byte slots with limit 1073741823 (4294967295 / 4). Capacity 8 gives 12,
    /// unless _Count is larger.
    /// </summary>
    internal static unsafe uint feq(std.oe* self, uint _Count)
    {
        uint grown;
        var capacity = (uint)(*(int*)((nint)self + 8) - *(int*)self >> 2);
        var half = capacity >> 1;
        if (1073741823u - half < capacity)
            grown = 0u;
        else
            grown = half + capacity;
        var newCapacity = grown;
        uint chosen;
        if (grown >= _Count)
            chosen = newCapacity;
        else
            chosen = _Count;
        newCapacity = chosen;
        return newCapacity;
    }

    internal static unsafe void fer(std.oe* self, Conf.EntryBase** _First, Conf.EntryBase** _Last)
    {
    }

    /// <summary>
    /// Largest slot count for std.oe, the same as fgm and fii.
    /// </summary>
    internal static unsafe uint fes(std.oe* self)
    {
        return 1073741823u;
    }

    /// <summary>
    /// Free slot count, the byte span from end to capacity-end shifted right by 2.
    /// </summary>
    internal static unsafe uint fet(std.oe* self)
    {
        return (uint)(*(int*)((nint)self + 8) - *(int*)((nint)self + 4) >> 2);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool feu(std.di* self, std.di* _Right)
    {
        // True when the two iterators hold different addresses. fgc and fgp make the same test,
        // and fhf is its opposite.
        return (byte)((*(int*)self == *(int*)_Right ? 1 : 0) == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Advances by one byte, since the element is sbyte.
    /// </summary>
    internal static unsafe std.di* fev(std.di* self)
    {
        *(int*)self = *(int*)self + 1;
        return self;
    }

    internal static unsafe sbyte* few(std.di* self)
    {
        return (sbyte*)*(int*)self;
    }

    internal static unsafe std.dk* fex(std.dk* self, sbyte* _Parg, std._Container_base0* _Pstring)
    {
        *(int*)self = (int)_Parg;
        return self;
    }

    internal static unsafe sbyte* fey(std.io* self, sbyte* _Val)
    {
        return _Val;
    }

    internal static unsafe sbyte* ffc(sbyte* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Hands _Count 8-byte proxy blocks to cor, the size fhi passes to coq.
    /// </summary>
    internal static unsafe void ffd(std.afg* self, std._Container_proxy* _Ptr, uint _Count)
    {
        cor(_Ptr, _Count, 8u);
    }

    internal static unsafe std._Container_proxy* ffe(std.afg* self, std._Container_proxy* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Forward step over 28-byte elements: _Off 2 adds 56.
    /// </summary>
    internal static unsafe std.adv* fff(std.adv* self, int _Off)
    {
        *(int*)self = *(int*)self + _Off * 28;
        return self;
    }

    internal static unsafe std.aer* ffg(std.aep* self)
    {
        return (std.aer*)self;
    }

    internal static unsafe std.aeq* ffh(std.aeq* self, std.adm* _Parg, std._Container_base0* _Pvector)
    {
        *(int*)self = (int)_Parg;
        return self;
    }

    internal static unsafe std.adw* ffi(std.adw* self, int _Off)
    {
        *(int*)self = *(int*)self + _Off * 48;
        return self;
    }

    /// <summary>
    /// Same 48-byte limit as feb; the _Nil argument is not read.
    /// </summary>
    internal static unsafe uint ffj(std.ady* self, std._Nil nil)
    {
        return 89478485u;
    }

    /// <summary>
    /// Requests _Count elements of 48 bytes from coq, the size later passed to cor by fbv.
    /// </summary>
    internal static unsafe std.adm* ffk(std.ady* self, uint _Count)
    {
        return (std.adm*)coq(_Count, 48u, true);
    }

    /// <summary>
    /// Capacity-end word at offset 8 of std.adx.
    /// </summary>
    internal static unsafe std.adm** hio(std.adx* self)
    {
        return (std.adm**)((nint)self + 8);
    }

    internal static unsafe std.aer* hjh(std.adx* self)
    {
        return (std.aer*)self;
    }

    internal static unsafe std.ady* hir(std.adx* self)
    {
        return (std.ady*)self;
    }

    internal static unsafe std.aeu* ffl(std.aes* self)
    {
        return (std.aeu*)self;
    }

    internal static unsafe std.aet* ffm(std.aet* self, Conf.Location* _Parg, std._Container_base0* _Pvector)
    {
        *(int*)self = (int)_Parg;
        return self;
    }

    /// <summary>
    /// Forward step over 100-byte elements.
    /// </summary>
    internal static unsafe std.aea* ffn(std.aea* self, int _Off)
    {
        *(int*)self = *(int*)self + _Off * 100;
        return self;
    }

    internal static unsafe uint ffo(std.aec* self, std._Nil nil)
    {
        return 42949672u;
    }

    /// <summary>
    /// Requests _Count 100-byte Location elements from coq.
    /// </summary>
    internal static unsafe Conf.Location* ffp(std.aec* self, uint _Count)
    {
        return (Conf.Location*)coq(_Count, 100u, true);
    }

    internal static unsafe Conf.Location** his(std.aeb* self)
    {
        return (Conf.Location**)((nint)self + 8);
    }

    internal static unsafe std.aeu* hjj(std.aeb* self)
    {
        return (std.aeu*)self;
    }

    internal static unsafe std.aec* hiv(std.aeb* self)
    {
        return (std.aec*)self;
    }

    internal static unsafe std.aew* ffq(std.ael* self)
    {
        return (std.aew*)self;
    }

    /// <summary>
    /// Unlike the other iterator steps, this changes the word at offset 8, not offset 0, and moves
    /// it by _Off units rather than by a byte size. fhq adds instead of subtracting.
    /// </summary>
    internal static unsafe std.aem* ffs(std.aem* self, int _Off)
    {
        *(int*)((nint)self + 8) = *(int*)((nint)self + 8) - _Off;
        return self;
    }

    /// <summary>
    /// Same power-of-two mask as fcq, read from offset 8 of std.aen.
    /// </summary>
    internal static unsafe uint fft(std.aen* self, uint _Off)
    {
        return (uint)(*(int*)((nint)self + 8) - 1) & _Off;
    }

    internal static unsafe std.ek** ffu(std.aev* self, uint _Count)
    {
        return (std.ek**)coq(_Count, 4u, true);
    }

    internal static unsafe void ffv(std.afh* self, std.ek** _Ptr, uint _Count)
    {
        cor(_Ptr, _Count, 4u);
    }

    internal static unsafe std.aen* ffw(std.aee* self)
    {
        return (std.aen*)self;
    }

    internal static unsafe std.aen* hjx(std.aee* self)
    {
        return (std.aen*)self;
    }

    internal static unsafe std._Container_proxy** ffx(std.aee* self)
    {
        return (std._Container_proxy**)self;
    }

    /// <summary>
    /// Limit for 24-byte elements: 4294967295 / 24 rounded down. fij returns the same value.
    /// </summary>
    internal static unsafe uint fga(std.ado* self)
    {
        return 178956970u;
    }

    internal static unsafe std.afd* fgb(std.afd* self, std.adu* _Pnode, std.aef* _Plist)
    {
        *(int*)self = (int)_Pnode;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fgc(std.adh* self, std.adh* _Right)
    {
        return (byte)((*(int*)self == *(int*)_Right ? 1 : 0) == 0 ? 1 : 0) != 0;
    }

    internal static unsafe void fge(std.afi* self, std.adu* _Ptr, uint _Count)
    {
        cor(_Ptr, _Count, 44u);
    }

    internal static unsafe std.aef* hix(std.aeg* self)
    {
        return (std.aef*)self;
    }

    internal static unsafe std.afi* fgf(std.aeg* self)
    {
        return (std.afi*)self;
    }

    /// <summary>
    /// Overwrites the first word with fhy's result; the word at offset 4 is left as it is.
    /// </summary>
    internal static unsafe void fgg(std.aeg* self)
    {
        *(int*)self = (int)fhy(self);
    }

    /// <summary>
    /// Link word at offset 8 of a std.adu node; fgi gives offset 4 and fgj offset 0. fht, fhu and
    /// fhv return the same three addresses.
    /// </summary>
    internal static unsafe std.adu** fgh(std.adu* _Pnode)
    {
        return (std.adu**)((nint)_Pnode + 8);
    }

    internal static unsafe std.adu** fgi(std.adu* _Pnode)
    {
        return (std.adu**)((nint)_Pnode + 4);
    }

    internal static unsafe std.adu** fgj(std.adu* _Pnode)
    {
        return (std.adu**)_Pnode;
    }

    /// <summary>
    /// Returns the node address stored in std.adp itself, while fie and fif return the addresses of
    /// the fields at offsets 4 and 8 inside that node.
    /// </summary>
    internal static unsafe std.adu** fgk(std.adp* self)
    {
        return (std.adu**)*(int*)self;
    }

    internal static unsafe std.aei* hjp(std.afe* self)
    {
        return (std.aei*)self;
    }

    internal static unsafe uint fgm(std.aej* self, std._Nil nil)
    {
        return 1073741823u;
    }

    /// <summary>
    /// Requests _Count 4-byte EntryBase pointer slots from coq.
    /// </summary>
    internal static unsafe Conf.EntryBase** fgn(std.aej* self, uint _Count)
    {
        return (Conf.EntryBase**)coq(_Count, 4u, true);
    }

    /// <summary>
    /// Capacity-end word at offset 8 of std.aeh.
    /// </summary>
    internal static unsafe Conf.EntryBase*** hiz(std.aeh* self)
    {
        return (Conf.EntryBase***)((nint)self + 8);
    }

    internal static unsafe std.aej* hjd(std.aeh* self)
    {
        return (std.aej*)self;
    }

    internal static unsafe std.hz* hij(std.iv* self)
    {
        return (std.hz*)self;
    }

    internal static unsafe std.ix* hin(std.iw* self)
    {
        return (std.ix*)self;
    }

    internal static unsafe std.aff* fgo(std.aff* self, std.ib* _Pnode, std.ic* _Plist)
    {
        *(int*)self = (int)_Pnode;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fgp(std.fa* self, std.fa* _Right)
    {
        return (byte)((*(int*)self == *(int*)_Right ? 1 : 0) == 0 ? 1 : 0) != 0;
    }

    internal static unsafe std.ib** fgr(std.ib* _Pnode)
    {
        return (std.ib**)_Pnode;
    }

    internal static unsafe void fgs(std.afj* self, std.ib* _Ptr, uint _Count)
    {
        cor(_Ptr, _Count, 24u);
    }

    internal static unsafe std.ic* hjf(std.ie* self)
    {
        return (std.ic*)self;
    }

    internal static unsafe std.afj* fgt(std.ie* self)
    {
        return (std.afj*)self;
    }

    /// <summary>
    /// Link word at offset 8 of a std.ib node; fgv gives offset 4, and fds and fgr give offset 0.
    /// </summary>
    internal static unsafe std.ib** fgu(std.ib* _Pnode)
    {
        return (std.ib**)((nint)_Pnode + 8);
    }

    internal static unsafe std.ib** fgv(std.ib* _Pnode)
    {
        return (std.ib**)((nint)_Pnode + 4);
    }

    internal static unsafe std.ek* fgx(std.afk* self, uint _Count)
    {
        return (std.ek*)coq(_Count, 24u, true);
    }

    internal static unsafe void fgy(std.afk* self, std.ek* _Ptr, uint _Count)
    {
        cor(_Ptr, _Count, 24u);
    }

    /// <summary>
    /// Capacity in elements: (capacity-end - begin) / 48. A 480-byte span gives 10.
    /// </summary>
    internal static unsafe uint fgz(std.adr* self)
    {
        return (uint)((*(int*)((nint)self + 8) - *(int*)self) / 48);
    }

    internal static unsafe void fha(std.afl* self, std.adm* _Ptr, uint _Count)
    {
        cor(_Ptr, _Count, 48u);
    }

    /// <summary>
    /// Capacity in Location elements: a 1000-byte span gives 10.
    /// </summary>
    internal static unsafe uint fhb(std.of* self)
    {
        return (uint)((*(int*)((nint)self + 8) - *(int*)self) / 100);
    }

    internal static unsafe void fhc(std.afm* self, Conf.Location* _Ptr, uint _Count)
    {
        cor(_Ptr, _Count, 100u);
    }

    /// <summary>
    /// Capacity in 4-byte slots: the byte span shifted right by 2.
    /// </summary>
    internal static unsafe uint fhd(std.oe* self)
    {
        return (uint)(*(int*)((nint)self + 8) - *(int*)self >> 2);
    }

    internal static unsafe void fhe(std.afn* self, Conf.EntryBase** _Ptr, uint _Count)
    {
        cor(_Ptr, _Count, 4u);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fhf(std.di* self, std.di* _Right)
    {
        // True only when both iterators hold the same address.
        return (byte)(*(int*)self == *(int*)_Right ? 1 : 0) != 0;
    }

    internal static unsafe std.di* fhg(std.di* self, sbyte* _Parg, std._Container_base0* _Pstring)
    {
        *(int*)self = (int)_Parg;
        return self;
    }

    internal static unsafe std._Container_proxy* fhh(std._Container_proxy* _Val)
    {
        return _Val;
    }

    internal static unsafe std._Container_proxy* fhi(std.afg* self, uint _Count)
    {
        return (std._Container_proxy*)coq(_Count, 8u, true);
    }

    internal static unsafe void fhj(std.afp* self, std._Container_proxy* _Ptr, uint _Count)
    {
        cor(_Ptr, _Count, 8u);
    }

    /// <summary>
    /// Forward step over 28-byte elements on a std.pl iterator.
    /// </summary>
    internal static unsafe std.pl* fhk(std.pl* self, int _Off)
    {
        *(int*)self = *(int*)self + _Off * 28;
        return self;
    }

    internal static unsafe std.aer* hju(std.aep* self)
    {
        return (std.aer*)self;
    }

    internal static unsafe std.ady* hjg(std.aep* self)
    {
        return (std.ady*)self;
    }

    internal static unsafe std.aeq* fhl(std.aeq* self, int _Off)
    {
        *(int*)self = *(int*)self + _Off * 48;
        return self;
    }

    internal static unsafe uint fhm(std.afl* _Al)
    {
        return 89478485u;
    }

    internal static unsafe std.aeu* hjv(std.aes* self)
    {
        return (std.aeu*)self;
    }

    internal static unsafe std.aec* hji(std.aes* self)
    {
        return (std.aec*)self;
    }

    internal static unsafe std.aet* fhn(std.aet* self, int _Off)
    {
        *(int*)self = *(int*)self + _Off * 100;
        return self;
    }

    internal static unsafe uint fho(std.afm* _Al)
    {
        return 42949672u;
    }

    internal static unsafe std.aen* fhp(std.ael* self)
    {
        return (std.aen*)self;
    }

    internal static unsafe std.aen* hjz(std.ael* self)
    {
        return (std.aen*)self;
    }

    /// <summary>
    /// Adds _Off to the word at offset 8, the opposite of ffs.
    /// </summary>
    internal static unsafe std.aem* fhq(std.aem* self, int _Off)
    {
        *(int*)((nint)self + 8) = *(int*)((nint)self + 8) + _Off;
        return self;
    }

    internal static unsafe std.ek** fhr(std.afh* self, uint _Count)
    {
        return (std.ek**)coq(_Count, 4u, true);
    }

    internal static unsafe std.aew* hjl(std.aee* self)
    {
        return (std.aew*)self;
    }

    internal static unsafe std.afc* hjm(std.afb* self)
    {
        return (std.afc*)self;
    }

    internal static unsafe std.aef* hjo(std.afc* self)
    {
        return (std.aef*)self;
    }

    internal static unsafe std.afi* fhs(std.afc* self)
    {
        return (std.afi*)self;
    }

    /// <summary>
    /// Passes the same address, viewed as std.adt, to fjd, then returns self.
    /// </summary>
    internal static unsafe std.adh* fgd(std.adh* self)
    {
        fjd((std.adt*)self);
        return self;
    }

    internal static unsafe std.adu** fht(std.adu* _Pnode)
    {
        return (std.adu**)((nint)_Pnode + 8);
    }

    internal static unsafe std.adu** fhu(std.adu* _Pnode)
    {
        return (std.adu**)((nint)_Pnode + 4);
    }

    internal static unsafe std.adu** fhv(std.adu* _Pnode)
    {
        return (std.adu**)_Pnode;
    }

    internal static unsafe void fhw(std.afs* self, std.adu* _Ptr, uint _Count)
    {
        cor(_Ptr, _Count, 44u);
    }

    internal static unsafe uint* fhx(std.aeg* self)
    {
        return (uint*)((nint)self + 4);
    }

    /// <summary>
    /// Byte at offset 13 of a std.adu node; fic returns the byte at offset 12.
    /// </summary>
    internal static unsafe sbyte* fib(std.adu* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 13);
    }

    internal static unsafe sbyte* fic(std.adu* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 12);
    }

    /// <summary>
    /// Reads the node address stored in self, then returns the address of that node's field at
    /// offset 4. fif does the same for offset 8.
    /// </summary>
    internal static unsafe std.adu** fie(std.adp* self)
    {
        return (std.adu**)(*(int*)self + 4);
    }

    internal static unsafe std.adu** fif(std.adp* self)
    {
        return (std.adu**)(*(int*)self + 8);
    }

    internal static unsafe std.aej* hjq(std.afe* self)
    {
        return (std.aej*)self;
    }

    internal static unsafe uint fii(std.afn* _Al)
    {
        return 1073741823u;
    }

    internal static unsafe uint fij(std.aew* self, std._Nil nil)
    {
        return 178956970u;
    }

    internal static unsafe std.iz* hjr(std.iy* self)
    {
        return (std.iz*)self;
    }

    internal static unsafe std.ic* hjs(std.iz* self)
    {
        return (std.ic*)self;
    }

    /// <summary>
    /// Reinterprets std.iz as std.afj with no offset added.
    /// </summary>
    internal static unsafe std.afj* fik(std.iz* self)
    {
        return (std.afj*)self;
    }
}
