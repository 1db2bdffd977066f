/*
 * Gives the ordering traits for a map from unsigned keys to Subtitle_t cues. The key comparator
 * defaults to SubtitleKeyCompare.less, and the value comparator orders pairs by their first member
 * through that same delegate. FalseType and TrueType expose fixed static flags.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using STPlayer;

using cliext;
using cliext.impl;
using Microsoft.VisualC.StlClr;

namespace cliext
{
    struct FalseType
    {
        public static bool value = false;
    }
}
namespace cliext
{
    struct TrueType
    {
        public static bool value = true;
    }
}
namespace cliext.impl
{
    class SubtitleMapTraits
    {
        
        internal bool _Multi;
        /// <summary>
        /// Uses the caller's predicate in place of the default. It is not checked for null, so a
        /// null predicate fails only when a comparison runs.
        /// </summary>
        public SubtitleMapTraits(BinaryDelegate<uint, uint, bool> _Pred)
        {
		comp = _Pred;
		_Multi = false;	// not multi-key by default
	    }
        public SubtitleMapTraits()
        {
            comp = new BinaryDelegate<uint, uint, bool>(SubtitleKeyCompare.less);
            _Multi = false;
        }
        public BinaryDelegate<uint, uint, bool> key_comp()
        {
            return (comp);
        }
        public BinaryDelegate<GenericPair<uint, STPlayer.Subtitle_t>, GenericPair<uint, STPlayer.Subtitle_t>, bool> value_comp()
        {
            // Returns a new delegate on each call, bound to this instance, so it follows any later
            // change to comp.
            return (new BinaryDelegate<GenericPair<uint, STPlayer.Subtitle_t>, GenericPair<uint, STPlayer.Subtitle_t>, bool>(_Value_compare));
        }
        public static uint get_key(ref GenericPair<uint, STPlayer.Subtitle_t> _Val)
        {
            return (_Val.first);
        }
        public static void unmake_value(ref GenericPair<uint, STPlayer.Subtitle_t> _Val)
        {
    
        }
        /// <summary>
        /// Compares keys only: the pairs (2, a) and (2, b) are equivalent, because comp(2, 2) is
        /// false in both directions under the default.
        /// </summary>
        internal bool _Value_compare(GenericPair<uint, STPlayer.Subtitle_t> _Left, GenericPair<uint, STPlayer.Subtitle_t> _Right)
            {
		return (comp(_Left.first, _Right.first));
		}
        internal BinaryDelegate<uint, uint, bool> comp;// comparator to order keys
    }
}
