namespace Interop.zendeLio
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices.ComTypes;

}
