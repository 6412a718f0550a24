/*
 * Wraps a COM collection. get_Item, at DispId 0, is the default value member and returns one
 * FtpUser for a 16-bit index. GetEnumerator, at DispId -4, receives the COM enumerator, and a
 * custom marshaler adapts it to IEnumerator so foreach can walk the items. FRestricted hides the
 * enumerator from scripting clients.
 */
namespace Interop.zendeLio {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Collections;

    [Guid("BEC8C759-1B28-47F6-8338-AFFD10183179")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    public class FtpUsersClass : IFtpUsers, FtpUsers, IEnumerable {
        [DispId(0)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern FtpUser get_Item([In] short Index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [DispId(-4)]
        public virtual extern IEnumerator GetEnumerator();
    }
}
