// Stand-in for Il2CppInterop: an IL2CPP array of structs, here over a managed array.
namespace Il2CppInterop.Runtime.InteropTypes.Arrays
{
    public sealed class Il2CppStructArray<T> where T : unmanaged
    {
        readonly T[] _items;
        Il2CppStructArray(T[] items) { _items = items; }

        public static implicit operator Il2CppStructArray<T>(T[] items) => new(items);
        public T this[int index] => _items[index];
        public int Length => _items.Length;
    }
}
