/*
 * A creatable COM class whose members are extern, so the runtime forwards each call to the COM
 * object by its DispId. Its events come from the source interface named in ComSourceInterfaces.
 */
namespace Interop.zendeLio
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("666BD44B-2AEC-4B73-8427-4E60E8EF42DB"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Interop.zendeLio._IwodFTPDComEvents\0\0")]
    public class solmenixFTPDComClass : IwodFTPDCom, solmenixFTPDCom, _IwodFTPDComEvents_Event
    {
        /// <summary>
        /// Port is marshaled as a VARIANT and may be omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Start([In, Optional, MarshalAs(UnmanagedType.Struct)] object Port);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Stop();
        /// <summary>
        /// DispId -552 is the standard OLE about-box dispatch identifier.
        /// </summary>
        [DispId(-552), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void About();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string StateText(StatesEnum StateID);
    }
}
