using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// The native functions and data that Module1 calls but whose bodies were compiled to machine code
/// in the same image, so the decompiled code does not hold them: operator new and delete, the
/// allocator, the standard library's string and tree operations, the Conf constructors and the
/// Expat attribute readers. Signatures are taken from the call sites.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Addresses of native vtables, which Module1 stores as the first word of an accessor.
    /// </summary>
    internal static int cco, ccm, ccn;

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void* @new(uint size);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void delete(void* ptr, uint size);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void* coq(uint count, uint elementSize, [MarshalAs(UnmanagedType.U1)] bool flag);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void cor(void* ptr, uint count, uint elementSize);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe std.hw* esw(std.hy* tree);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe std.hw* etk(std.df* tree, std.ek* keyval);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe int dmx(std.ek* left, std.ek* right);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void etd(std.hv* iterator);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void csn(std.eu* target, std.eu* source);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void hbf(Conf.Type* target, Conf.Type* source);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void csr(std.ek* target, std.ek* source);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe Conf.EntryBase* evo(TemplateEntryHandler* handler, std.ek* id);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe sbyte* euv(Expat.Parser.Attributes* attributes, sbyte* id, int defaultValue);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe int evx(sbyte* text);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe double evy(sbyte* text);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool evw(sbyte* text);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe std.ek* exz(std.ek* target, sbyte* text, uint count);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe std.ek* exz(std.ek* target, uint count, sbyte ch);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe std.rh* ect(std.qn* tree);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe std.rn* ecu(std.qp* tree);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe std.rt* ecv(std.qr* tree);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe std.sd* ecw(std.qw* tree);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void eyy(std.ado* stack);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void eyz(std.ado* stack, std.ek* value);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe std.ek* eza(std.ado* stack);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe std.adu* fhy(std.aeg* tree);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void fap(std.of* vector, uint count);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void fsa(Conf.Location* target, Conf.Location* source);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void cux(std.ek* target, [MarshalAs(UnmanagedType.U1)] bool flag, uint size);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void cuz(std.ek* target, std.ek* source);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe std.adu* fla(std.adp* tree, std.ek* keyval);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void esc(std.df* tree);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void fld(std.df* target, std.df* source, std.df._Copy_tag tag);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void* fle(std.fc* tree, sbyte** keyval);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void ftu(std.adm* element, uint flags);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void ewg(Conf.Location* location);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe std.ek* ffr(std.aeo* value);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void fjd(std.adt* value);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe Conf.TypeFilePattern* dhi(Conf.TypeFilePattern* target, Conf.TypeFilePattern* source);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe Conf.TypeRecordingSource* dhm(Conf.TypeRecordingSource* target, Conf.TypeRecordingSource* source);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe Conf.ValueGString* djc(Conf.ValueGString* target, Conf.ValueGString* source);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe Conf.ValueMultiplexedGString* dkh(Conf.ValueMultiplexedGString* target, Conf.ValueMultiplexedGString* source);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe Conf.TypeRegEx* dkp(Conf.TypeRegEx* target, Conf.TypeRegEx* source);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void dnv(std.qi* value);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void dwv(std.qc* value);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void dwt(std.qb* value);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void efa(std.sl* value, uint flags);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    internal static extern unsafe void epf(ATL.ve* value);
}
