/*
 * Makes an item comparable and lets it store its own heap position.
 */
namespace PolyNav {
    public interface IHeapItem<T> : System.IComparable<T> {
        int heapIndex {
            get;
            set;
        }
    }
}
