/*
 * Wraps one tree node as a value-type bidirectional iterator over the subtitle map's GenericPair
 * entries. next and prev move this iterator in place through next_node and prev_node, while
 * operator ++ moves and returns a copy. Equality compares nodes only after both sides report the
 * same non-null container, read from the node's head. Otherwise it throws ArgumentException, so a
 * default iterator cannot be compared.
 */
using System;
using Microsoft.VisualC.StlClr;
using Microsoft.VisualC.StlClr.Generic;
using cliext.impl;
using STPlayer;

namespace cliext {
	/// <summary>
	/// 字幕マップの双方向イテレータ
	/// </summary>
	internal struct SubtitleTreeIterator : IBidirectionalIterator<GenericPair<uint, Subtitle_t>> {
		/// <summary>
		/// 指しているノード
		/// </summary>
		internal TreeNode _Mynode;

		public SubtitleTreeIterator(ContainerBidirectionalIterator<GenericPair<uint, Subtitle_t>> _Right) {
			_Mynode = (TreeNode)_Right.get_node();
		}

		public SubtitleTreeIterator(TreeNode _Node) {
			_Mynode = _Node;
		}

		public static implicit operator ContainerBidirectionalIterator<GenericPair<uint, Subtitle_t>>(SubtitleTreeIterator _Right) {
			return new ContainerBidirectionalIterator<GenericPair<uint, Subtitle_t>>(_Right._Mynode);
		}

		public int get_bias() {
			return 0;
		}

		public object get_node() {
			return _Mynode;
		}

		public bool valid() {
			return container() != null;
		}

		public object container() {
			if (_Mynode == null) {
				return null;
			}

			TreeNode head = _Mynode._Head;
			return head == null ? null : head._Mycont;
		}

		public void next() {
			_Mynode = _Mynode.next_node();
		}

		public bool equal_to(ref SubtitleTreeIterator _Right) {
			if (container() != null && container() == _Right.container()) {
				return _Mynode == _Right._Mynode;
			}
			throw new ArgumentException();
		}

		public bool equal_to(IInputIterator<GenericPair<uint, Subtitle_t>> _Right) {
			if (container() != null && container() == _Right.container()) {
				// get_bias here is always 0, so the other iterator must also report bias 0 to be
				// equal.
				return 0 == _Right.get_bias() && _Mynode == _Right.get_node();
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Both accessors return a reference to the node's stored pair, so assigning through either
		/// replaces the pair held in the tree.
		/// </summary>
		public ref GenericPair<uint, Subtitle_t> get_cref() {
			return ref _Mynode._Value;
		}

		public ref GenericPair<uint, Subtitle_t> get_ref() {
			return ref _Mynode._Value;
		}

		public void prev() {
			_Mynode = _Mynode.prev_node();
		}

		public static SubtitleTreeIterator operator ++(SubtitleTreeIterator _Left) {
			_Left._Mynode = _Left._Mynode.next_node();
			return _Left;
		}

		public static bool operator ==(SubtitleTreeIterator _Left, SubtitleTreeIterator _Right) {
			return _Left.equal_to(ref _Right);
		}

		public static bool operator !=(SubtitleTreeIterator _Left, SubtitleTreeIterator _Right) {
			return !_Left.equal_to(ref _Right);
		}
	}
}
