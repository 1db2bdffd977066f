// Microsoft.VisualC.STLCLR の代替 (stand-in)。
// STL/CLR は Windows の .NET Framework にしか同梱されないため、Mono で動かす STPlayer が呼ぶ型とメンバーだけを持つ。
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualC.StlClr.Generic;

namespace Microsoft.VisualC.StlClr {
	/// <summary>
	/// 2 つの値の組
	/// </summary>
	public class GenericPair<TValue1, TValue2> {
		public TValue1 first;
		public TValue2 second;

		public GenericPair(TValue1 _Val1) {
			first = _Val1;
		}

		public GenericPair(TValue1 _Val1, TValue2 _Val2) {
			first = _Val1;
			second = _Val2;
		}

		/// <summary>
		/// 両方の値が等しいか
		/// </summary>
		public override bool Equals(object _Right) {
			GenericPair<TValue1, TValue2> pair = _Right as GenericPair<TValue1, TValue2>;
			return pair != null && Equals(first, pair.first) && Equals(second, pair.second);
		}
	}

	/// <summary>
	/// 2 引数の関数
	/// </summary>
	public delegate TResult BinaryDelegate<TParam1, TParam2, TResult>(TParam1 _Left, TParam2 _Right);

	/// <summary>
	/// ノードから木の先頭ノード (末尾の次) までの列挙子
	/// </summary>
	public class TreeEnumerator<TKey, TValue> : IEnumerator<TValue> {
		private readonly INode<TValue> _Myfirst;
		private INode<TValue> _Mynode;

		public TreeEnumerator(INode<TValue> _First) {
			_Myfirst = _First;
		}

		public TValue Current {
			get {
				return _Mynode._Value;
			}
		}

		object IEnumerator.Current {
			get {
				return Current;
			}
		}

		public bool MoveNext() {
			if (_Mynode == null) {
				_Mynode = _Myfirst;
			} else if (!_Mynode.is_head()) {
				_Mynode = _Mynode.next_node();
			}
			return !_Mynode.is_head();
		}

		public void Reset() {
			_Mynode = null;
		}

		public void Dispose() {
		}
	}
}

namespace Microsoft.VisualC.StlClr.Generic {
	/// <summary>
	/// コンテナのノード
	/// </summary>
	public interface INode<TValue> {
		INode<TValue> next_node();
		bool is_head();
		TValue _Value { get; }
	}

	/// <summary>
	/// 入力イテレータ
	/// </summary>
	public interface IInputIterator<TValue> {
		object container();
		int get_bias();
		object get_node();
	}

	/// <summary>
	/// 双方向イテレータ
	/// </summary>
	public interface IBidirectionalIterator<TValue> : IInputIterator<TValue> {
	}

	/// <summary>
	/// ノードを指す双方向イテレータ
	/// </summary>
	public class ContainerBidirectionalIterator<TValue> {
		private readonly INode<TValue> _Mynode;

		public ContainerBidirectionalIterator(INode<TValue> _Node) {
			_Mynode = _Node;
		}

		public INode<TValue> get_node() {
			return _Mynode;
		}
	}
}
