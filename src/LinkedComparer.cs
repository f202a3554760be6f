using System;
using System.Collections.Generic;

/// <summary>
/// 可以链式多次排序的排序比较器
/// </summary>
/// <typeparam name="T"></typeparam>
public class LinkedComparer<T> : IComparer<T> {
	// 真正执行比较操作的回调
	private readonly Func<T, T, int> _callback;

	/// <summary>
	/// 构造函数
	/// </summary>
	/// <param name="callback">回调</param>
	public LinkedComparer(Func<T, T, int> callback) : this(callback, null) { }

	/// <summary>
	/// 构造函数
	/// </summary>
	/// <param name="callback">回调</param>
	/// <param name="nextComparer">当前比较器中的回调结果为0时所用的比较器</param>
	public LinkedComparer(Func<T, T, int> callback, LinkedComparer<T> nextComparer) {
		// A null callback is rejected here, so Compare never needs a null check; the next comparer
		// may be null and ends the chain.
		if (callback == null) throw new ArgumentNullException();
		_callback = callback;
		NextComparer = nextComparer;
	}

	/// <summary>
	/// 后一个比较器
	/// </summary>
	public LinkedComparer<T> NextComparer { get; set; }

	/// <summary>
	/// 前一个比较器
	/// </summary>
	public LinkedComparer<T> PrevComparer { get; set; }

	/// <summary>
	/// 获取最头的比较器
	/// </summary>
	/// <returns></returns>
	public LinkedComparer<T> GetFirstLinkedComparer() {
		// Walks PrevComparer links back to the head; a chain that links back on itself would
		// recurse without end.
		if (PrevComparer != null) {
			return PrevComparer.GetFirstLinkedComparer();
		}
		return this;
	}

	/// <summary>
	/// 获取最后一个比较器
	/// </summary>
	/// <returns></returns>
	public LinkedComparer<T> GetLastLinkedComparer() {
		if (NextComparer != null) {
			return NextComparer.GetLastLinkedComparer();
		}
		return this;
	}

	/// <summary>
	/// 比较
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	/// <returns></returns>
	public int Compare(T x, T y) {
		// Later comparers are consulted only on a tie, so the first comparer in the chain has the
		// highest priority.
		int result = _callback(x, y);   // 执行当前比较器的比较操作
		if (result != 0) return result;
		if (NextComparer == null) return 0; // 没有下一个比较器时返回0
		return NextComparer.Compare(x, y);  // 执行下一个比较器约定的比较操作
	}

	/// <summary>
	/// 链条式增加排序规则
	/// </summary>
	/// <param name="chain"></param>
	public void Link(LinkedComparer<T> chain) {
		// Appends after the current tail, so A.Link(B) then A.Link(C) gives A, B, C, each linked
		// back to the one before it.
		LinkedComparer<T> last = GetLastLinkedComparer();
		last.NextComparer = chain;
		chain.PrevComparer = last;
	}
}
