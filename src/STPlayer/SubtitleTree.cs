/*
 * An ordered map from uint keys to Subtitle_t, kept as a binary search tree with no rebalancing,
 * so its depth follows the order in which keys are inserted. A sentinel head node closes the tree.
 * Its _Parent is the root, its _Left is the smallest node and its _Right is the largest, and the
 * root's _Parent is the head. Stepping past the last node gives the head, which ends iteration.
 * insert_node, erase_node and clear keep those three links and _Mysize in step. Lookups start from
 * lower_bound_node, and enumerators walk from _Myhead._Left with next_node until they reach the
 * head.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualC.StlClr;
using Microsoft.VisualC.StlClr.Generic;
using STPlayer;

namespace cliext.impl {
	/// <summary>
	/// 字幕マップの木のノード
	/// </summary>
	internal class TreeNode : INode<GenericPair<uint, Subtitle_t>> {
		internal TreeNode _Left;
		internal TreeNode _Parent;
		internal TreeNode _Right;

		/// <summary>
		/// 木の先頭ノード (末尾の次)
		/// </summary>
		internal TreeNode _Head;

		/// <summary>
		/// 木 (先頭ノードのみ)
		/// </summary>
		internal object _Mycont;

		internal GenericPair<uint, Subtitle_t> _Value;

		/// <summary>
		/// 先頭ノードの生成
		/// </summary>
		public TreeNode(object _Cont) {
			// In an empty tree _Left and _Right point back at the head and _Parent (the root) is
			// null, so iteration from _Left stops at once.
			_Head = _Left = _Right = this;
			_Mycont = _Cont;
		}

		/// <summary>
		/// A new node has null children, and insert_node links it under its parent.
		/// </summary>
		public TreeNode(TreeNode _Headnode, TreeNode _Parentnode, GenericPair<uint, Subtitle_t> _Val) {
			_Head = _Headnode;
			_Parent = _Parentnode;
			_Value = _Val;
		}

		public bool is_head() {
			return this == _Head;
		}

		/// <summary>
		/// キー順で次のノード
		/// </summary>
		public TreeNode next_node() {
			// From the head the next node is the smallest one, so stepping past the end wraps to
			// the start.
			if (is_head()) {
				return _Left;
			}
			TreeNode node = this;
			// With a right subtree, the successor is that subtree's leftmost node. Otherwise climb
			// while coming from a right child. Example: keys 1, 2, 3 inserted in order form a
			// right chain, so from 3 the climb passes 2 and 1 and returns the head.
			if (node._Right != null) {
				for (node = node._Right; node._Left != null; node = node._Left) {
				}
				return node;
			}
			while (node._Parent != _Head && node == node._Parent._Right) {
				node = node._Parent;
			}
			return node._Parent;
		}

		/// <summary>
		/// キー順で前のノード
		/// </summary>
		public TreeNode prev_node() {
			// From the head the previous node is the largest one.
			if (is_head()) {
				return _Right;
			}
			TreeNode node = this;
			if (node._Left != null) {
				for (node = node._Left; node._Right != null; node = node._Right) {
				}
				return node;
			}
			while (node._Parent != _Head && node == node._Parent._Left) {
				node = node._Parent;
			}
			return node._Parent;
		}

		INode<GenericPair<uint, Subtitle_t>> INode<GenericPair<uint, Subtitle_t>>.next_node() {
			return next_node();
		}

		GenericPair<uint, Subtitle_t> INode<GenericPair<uint, Subtitle_t>>._Value {
			get {
				return _Value;
			}
		}
	}

	/// <summary>
	/// 字幕マップの木 (先頭ノードの _Parent が根、_Left が最初、_Right が最後のノード)
	/// </summary>
	internal class SubtitleTreeBase : SubtitleMapTraits, IDisposable, IEnumerable {
		internal TreeNode _Myhead;
		internal int _Mysize;

		public SubtitleTreeBase() {
			_Myhead = new TreeNode(this);
		}

		/// <summary>
		/// Inserting the source's pairs in ascending order makes the copy a right-leaning chain.
		/// The copy gets new pairs that refer to the same Subtitle_t objects.
		/// </summary>
		public SubtitleTreeBase(SubtitleTreeBase _Right) : base(_Right.comp) {
			_Myhead = new TreeNode(this);
			GenericPair<TreeNode, bool> result = null;
			for (TreeNode node = _Right._Myhead._Left; node != _Right._Myhead; node = node.next_node()) {
				insert_node(ref result, new GenericPair<uint, Subtitle_t>(node._Value.first, node._Value.second));
			}
		}

		/// <summary>
		/// 挿入 (キーが既にあればそのノードと false を返す)
		/// </summary>
		internal void insert_node(ref GenericPair<TreeNode, bool> _Result, GenericPair<uint, Subtitle_t> _Val) {
			// Goes left while the new key orders before the node. When it goes neither way the
			// keys are equal, and unless _Multi is set the tree is left unchanged. With _Multi an
			// equal key goes right, after the existing ones.
			TreeNode parent = _Myhead;
			bool addleft = true;
			for (TreeNode node = _Myhead._Parent; node != null; ) {
				parent = node;
				addleft = comp(_Val.first, node._Value.first);
				if (!addleft && !_Multi && !comp(node._Value.first, _Val.first)) {
					_Result = new GenericPair<TreeNode, bool>(node, false);
					return;
				}
				node = addleft ? node._Left : node._Right;
			}

			TreeNode newnode = new TreeNode(_Myhead, parent, _Val);
			if (parent == _Myhead) {
				_Myhead._Parent = newnode;
			} else if (addleft) {
				parent._Left = newnode;
			} else {
				parent._Right = newnode;
			}
			// First insert into an empty tree: the parent is the head, which is also
			// _Myhead._Left, so the new node becomes root, smallest and largest. Note that &&
			// binds tighter than || in the next test.
			if (addleft && parent == _Myhead._Left) {
				_Myhead._Left = newnode;
			}
			if (!addleft && parent == _Myhead._Right || parent == _Myhead) {
				_Myhead._Right = newnode;
			}
			++_Mysize;
			_Result = new GenericPair<TreeNode, bool>(newnode, true);
		}

		/// <summary>
		/// キー以上の最初のノード
		/// </summary>
		internal TreeNode lower_bound_node(uint _Keyval) {
			// Gives the head when every key orders before _Keyval. Example with keys 2, 5, 8: 5
			// gives node 5, 6 gives 8, and 9 gives the head.
			TreeNode where = _Myhead;
			for (TreeNode node = _Myhead._Parent; node != null; ) {
				if (comp(node._Value.first, _Keyval)) {
					node = node._Right;
				} else {
					where = node;
					node = node._Left;
				}
			}
			return where;
		}

		/// <summary>
		/// キーより大きい最初のノード
		/// </summary>
		internal TreeNode upper_bound_node(uint _Keyval) {
			// With keys 2, 5, 8, the key 5 gives 8 and the key 8 gives the head.
			TreeNode where = _Myhead;
			for (TreeNode node = _Myhead._Parent; node != null; ) {
				if (comp(_Keyval, node._Value.first)) {
					where = node;
					node = node._Left;
				} else {
					node = node._Right;
				}
			}
			return where;
		}

		public SubtitleTreeIterator find(uint _Keyval) {
			TreeNode where = lower_bound_node(_Keyval);
			// The first key not ordered before _Keyval is a match only if _Keyval also does not
			// order before it. Otherwise the head stands for not found.
			if (where == _Myhead || comp(_Keyval, where._Value.first)) {
				where = _Myhead;
			}
			return new SubtitleTreeIterator(where);
		}

		/// <summary>
		/// 削除 (次のノードを返す)
		/// </summary>
		internal TreeNode erase_node(TreeNode _Where) {
			// The successor and predecessor are taken before any link changes, since both walk the
			// parent links.
			TreeNode next = _Where.next_node();
			if (_Where == _Myhead._Right) {
				_Myhead._Right = _Where.prev_node();
			}
			if (_Where == _Myhead._Left) {
				_Myhead._Left = next;
			}

			// With at most one child, that child (possibly null) takes _Where's place.
			if (_Where._Left == null) {
				replace_node(_Where, _Where._Right);
			} else if (_Where._Right == null) {
				replace_node(_Where, _Where._Left);
			} else {
				// 次のノードは右部分木の最小で、左の子を持たない
				if (next._Parent != _Where) {
					replace_node(next, next._Right);
					next._Right = _Where._Right;
					next._Right._Parent = next;
				}
				replace_node(_Where, next);
				next._Left = _Where._Left;
				next._Left._Parent = next;
			}
			--_Mysize;
			// The head is returned when the last node was erased.
			return next;
		}

		/// <summary>
		/// 部分木の親からの付け替え
		/// </summary>
		private void replace_node(TreeNode _Old, TreeNode _New) {
			// A null _New just cuts _Old off from its parent. _Old's own links are left unchanged.
			if (_Old._Parent == _Myhead) {
				_Myhead._Parent = _New;
			} else if (_Old == _Old._Parent._Left) {
				_Old._Parent._Left = _New;
			} else {
				_Old._Parent._Right = _New;
			}
			if (_New != null) {
				_New._Parent = _Old._Parent;
			}
		}

		public void clear() {
			// Drops the root without visiting the nodes.
			_Myhead._Parent = null;
			_Myhead._Left = _Myhead._Right = _Myhead;
			_Mysize = 0;
		}

		public virtual object Clone() {
			return new SubtitleTreeBase(this);
		}

		public void Dispose() {
			clear();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			// Starts at the smallest node. TreeEnumerator stops when next_node reaches the head.
			return new TreeEnumerator<uint, GenericPair<uint, Subtitle_t>>(_Myhead._Left);
		}
	}

	/// <summary>
	/// 字幕マップのキーと値の列挙子
	/// </summary>
	internal class TreeKeyValueEnumerator : IEnumerator<KeyValuePair<uint, Subtitle_t>> {
		private readonly TreeEnumerator<uint, GenericPair<uint, Subtitle_t>> _Mypairs;

		public TreeKeyValueEnumerator(TreeNode _First) {
			_Mypairs = new TreeEnumerator<uint, GenericPair<uint, Subtitle_t>>(_First);
		}

		public KeyValuePair<uint, Subtitle_t> Current {
			get {
				// Each read builds a new KeyValuePair from the current pair.
				return new KeyValuePair<uint, Subtitle_t>(_Mypairs.Current.first, _Mypairs.Current.second);
			}
		}

		object IEnumerator.Current {
			get {
				return Current;
			}
		}

		public bool MoveNext() {
			return _Mypairs.MoveNext();
		}

		public void Reset() {
			_Mypairs.Reset();
		}

		public void Dispose() {
			_Mypairs.Dispose();
		}
	}
}
