// Stand-in for EmptyArray<T> as DevExpress.Xpf.Core.Native has it: one shared empty array a type.
namespace DevExpress.Xpf.Core.Native
{
    public static class EmptyArray<T>
    {
        public static readonly T[] Instance = new T[0];
    }
}
