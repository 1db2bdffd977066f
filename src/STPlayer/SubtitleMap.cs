/*
 * Adds dictionary and collection interfaces to a SubtitleTreeBase map from uint cue index to
 * Subtitle_t. Its nodes run from _Myhead._Left through next_node back to the _Myhead sentinel.
 * SubtitleDictionary presents entries as KeyValuePair copies, and SubtitlePairCollection presents
 * the stored GenericPair objects themselves. SubtitleMap adds Clone through the chain of copy
 * constructors. Key operations use the base's lower_bound_node, upper_bound_node and find, while
 * pair lookup and pair removal scan every node.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualC.StlClr;
using STPlayer;

namespace cliext.impl {
	/// <summary>
	/// 字幕マップの辞書インタフェース実装
	/// </summary>
	internal class SubtitleDictionary : SubtitleTreeBase, IDictionary<uint, Subtitle_t> {
		public SubtitleDictionary(SubtitleDictionary _Right) : base(_Right) {
		}

		public SubtitleDictionary() {
		}

		/// <summary>
		/// Both accessors call insert_node with a pair built from the key alone and use the node it
		/// reports in result.first; the setter then overwrites that node's mapped value.
		/// </summary>
		public virtual Subtitle_t this[uint _Key] {
			get {
				GenericPair<TreeNode, bool> result = null;
				insert_node(ref result, new GenericPair<uint, Subtitle_t>(_Key));
				return result.first._Value.second;
			}
			set {
				GenericPair<TreeNode, bool> result = null;
				insert_node(ref result, new GenericPair<uint, Subtitle_t>(_Key));
				result.first._Value.second = value;
			}
		}

		int ICollection<KeyValuePair<uint, Subtitle_t>>.Count {
			get {
				return _Mysize;
			}
		}

		bool ICollection<KeyValuePair<uint, Subtitle_t>>.IsReadOnly {
			get {
				return false;
			}
		}

		/// <summary>
		/// Steps backwards from the head sentinel, filling the last slot first. With _Mysize 3 and
		/// _First 2, slots 4, 3 and 2 get the last, middle and first node, matching forward order.
		/// </summary>
		void ICollection<KeyValuePair<uint, Subtitle_t>>.CopyTo(KeyValuePair<uint, Subtitle_t>[] _Dest, int _First) {
			TreeNode node = _Myhead;
			for (int idx = _Mysize - 1; idx >= 0; --idx) {
				node = node.prev_node();
				_Dest[idx + _First] = new KeyValuePair<uint, Subtitle_t>(node._Value.first, node._Value.second);
			}
		}

		IEnumerator<KeyValuePair<uint, Subtitle_t>> IEnumerable<KeyValuePair<uint, Subtitle_t>>.GetEnumerator() {
			return new TreeKeyValueEnumerator(_Myhead._Left);
		}

		/// <summary>
		/// The mapped value goes into the inserted pair; result is not examined, so the caller
		/// learns nothing about whether the key already existed.
		/// </summary>
		void IDictionary<uint, Subtitle_t>.Add(uint _Keyval, Subtitle_t _Mappedval) {
			GenericPair<TreeNode, bool> result = null;
			insert_node(ref result, new GenericPair<uint, Subtitle_t>(_Keyval, _Mappedval));
		}

		void ICollection<KeyValuePair<uint, Subtitle_t>>.Add(KeyValuePair<uint, Subtitle_t> _Kvpair) {
			GenericPair<TreeNode, bool> result = null;
			insert_node(ref result, new GenericPair<uint, Subtitle_t>(_Kvpair.Key, _Kvpair.Value));
		}

		void ICollection<KeyValuePair<uint, Subtitle_t>>.Clear() {
			clear();
		}

		/// <summary>
		/// Compares whole pairs with GenericPair.Equals, visiting nodes one by one from the first.
		/// </summary>
		bool ICollection<KeyValuePair<uint, Subtitle_t>>.Contains(KeyValuePair<uint, Subtitle_t> _Kvpair) {
			GenericPair<uint, Subtitle_t> pair = new GenericPair<uint, Subtitle_t>(_Kvpair.Key, _Kvpair.Value);
			for (TreeNode node = _Myhead._Left; node != _Myhead; node = node.next_node()) {
				if (pair.Equals(node._Value)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Erases every node in the lower-to-upper-bound range of the key and reports whether the
		/// range held any node.
		/// </summary>
		bool IDictionary<uint, Subtitle_t>.Remove(uint _Keyval) {
			TreeNode first = lower_bound_node(_Keyval);
			TreeNode last = upper_bound_node(_Keyval);
			int count = 0;
			while (first != last) {
				first = erase_node(first);
				++count;
			}
			return count != 0;
		}

		/// <summary>
		/// Erases only the first node whose key and value both match, then stops.
		/// </summary>
		bool ICollection<KeyValuePair<uint, Subtitle_t>>.Remove(KeyValuePair<uint, Subtitle_t> _Kvpair) {
			for (TreeNode node = _Myhead._Left; node != _Myhead; node = node.next_node()) {
				if (_Kvpair.Key.Equals(node._Value.first) && _Kvpair.Value.Equals(node._Value.second)) {
					erase_node(node);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Builds a new List on each call, so the result is a snapshot that does not follow later
		/// changes to the map.
		/// </summary>
		ICollection<uint> IDictionary<uint, Subtitle_t>.Keys {
			get {
				List<uint> keys = new List<uint>();
				SubtitleTreeIterator end = new SubtitleTreeIterator(_Myhead);
				SubtitleTreeIterator it = new SubtitleTreeIterator(_Myhead._Left);
				while (!it.equal_to(ref end)) {
					keys.Add(it._Mynode._Value.first);
					it.next();
				}
				return keys;
			}
		}

		ICollection<Subtitle_t> IDictionary<uint, Subtitle_t>.Values {
			get {
				List<Subtitle_t> values = new List<Subtitle_t>();
				SubtitleTreeIterator end = new SubtitleTreeIterator(_Myhead);
				SubtitleTreeIterator it = new SubtitleTreeIterator(_Myhead._Left);
				while (!it.equal_to(ref end)) {
					values.Add(it._Mynode._Value.second);
					it.next();
				}
				return values;
			}
		}

		/// <summary>
		/// Counts the bounded range only to learn whether it is empty.
		/// </summary>
		bool IDictionary<uint, Subtitle_t>.ContainsKey(uint _Keyval) {
			TreeNode first = lower_bound_node(_Keyval);
			TreeNode last = upper_bound_node(_Keyval);
			int count = 0;
			while (first != last) {
				++count;
				first = first.next_node();
			}
			return count != 0;
		}

		/// <summary>
		/// find yields the head sentinel when the key is absent; that case returns
		/// default(Subtitle_t) and false.
		/// </summary>
		bool IDictionary<uint, Subtitle_t>.TryGetValue(uint _Keyval, out Subtitle_t _Mappedval) {
			SubtitleTreeIterator found = find(_Keyval);
			SubtitleTreeIterator end = new SubtitleTreeIterator(_Myhead);
			if (found.equal_to(ref end)) {
				_Mappedval = default(Subtitle_t);
				return false;
			}
			_Mappedval = found._Mynode._Value.second;
			return true;
		}
	}

	/// <summary>
	/// 字幕マップのペアコレクション実装
	/// </summary>
	internal class SubtitlePairCollection : SubtitleDictionary, ICollection<GenericPair<uint, Subtitle_t>>, IEnumerable<GenericPair<uint, Subtitle_t>> {
		public SubtitlePairCollection(SubtitlePairCollection _Right) : base(_Right) {
		}

		public SubtitlePairCollection() {
		}

		int ICollection<GenericPair<uint, Subtitle_t>>.Count {
			get {
				return _Mysize;
			}
		}

		bool ICollection<GenericPair<uint, Subtitle_t>>.IsReadOnly {
			get {
				return false;
			}
		}

		/// <summary>
		/// Same backward fill as the KeyValuePair CopyTo, but stores references to the tree's own
		/// GenericPair objects.
		/// </summary>
		void ICollection<GenericPair<uint, Subtitle_t>>.CopyTo(GenericPair<uint, Subtitle_t>[] _Dest, int _First) {
			TreeNode node = _Myhead;
			for (int idx = _Mysize - 1; idx >= 0; --idx) {
				node = node.prev_node();
				_Dest[idx + _First] = node._Value;
			}
		}

		IEnumerator<GenericPair<uint, Subtitle_t>> IEnumerable<GenericPair<uint, Subtitle_t>>.GetEnumerator() {
			// Starts at the leftmost node, so enumeration follows next_node order up to the
			// sentinel.
			return new TreeEnumerator<uint, GenericPair<uint, Subtitle_t>>(_Myhead._Left);
		}

		void ICollection<GenericPair<uint, Subtitle_t>>.Add(GenericPair<uint, Subtitle_t> _Val) {
			GenericPair<TreeNode, bool> result = null;
			insert_node(ref result, _Val);
		}

		void ICollection<GenericPair<uint, Subtitle_t>>.Clear() {
			clear();
		}

		bool ICollection<GenericPair<uint, Subtitle_t>>.Contains(GenericPair<uint, Subtitle_t> _Val) {
			for (TreeNode node = _Myhead._Left; node != _Myhead; node = node.next_node()) {
				if (_Val.Equals(node._Value)) {
					return true;
				}
			}
			return false;
		}

		bool ICollection<GenericPair<uint, Subtitle_t>>.Remove(GenericPair<uint, Subtitle_t> _Val) {
			for (TreeNode node = _Myhead._Left; node != _Myhead; node = node.next_node()) {
				if (_Val.first.Equals(node._Value.first) && _Val.second.Equals(node._Value.second)) {
					erase_node(node);
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// 字幕マップの実装
	/// </summary>
	internal class SubtitlePairMap : SubtitlePairCollection {
		public SubtitlePairMap(SubtitlePairMap _Right) : base(_Right) {
		}

		public SubtitlePairMap() {
		}
	}
}

namespace cliext {
	/// <summary>
	/// インデックスをキーとする字幕マップ
	/// </summary>
	internal class SubtitleMap : cliext.impl.SubtitlePairMap {
		public SubtitleMap(SubtitleMap _Right) : base(_Right) {
		}

		public SubtitleMap() {
		}

		/// <summary>
		/// Copies through the constructor chain down to SubtitleTreeBase(_Right).
		/// </summary>
		public override object Clone() {
			return new SubtitleMap(this);
		}
	}
}
