/*
 * A capped stack on a linked list: Push adds at the front and drops the oldest entry once the cap
 * is exceeded.
 */
using System.Collections.Generic;

public class UndoList<T> : LinkedList<T> {
	readonly int _maxSize;

	public UndoList(int maxSize) {
		_maxSize = maxSize;
	}

	public void Push(T item) {
		AddFirst(item);
		if (Count > _maxSize) {
			RemoveLast();
		}
	}

	public T Pop() {
		T item = this.First.Value;
		RemoveFirst();
		return item;
	}
}
