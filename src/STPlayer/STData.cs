/*
 * Declares empty marker classes for iterator, container, allocator and comparer categories, a
 * holder for an IComparer, and the player's plain data types. STData keeps a subtitle file path
 * and font settings behind pass-through properties, and Subtitle_t is one cue with its start time,
 * end time and text. SubtitleKeyCompare.less supplies the ascending order for unsigned subtitle
 * keys. None of these types check or convert the values they are given.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using STPlayer;

using cliext;
using cliext.impl;
using Microsoft.VisualC.StlClr;

namespace cliext
{
    /// <summary>
    /// Holds no state, so instances differ only by their type.
    /// </summary>
    class ForwardIteratorTag
    {


        
        public ForwardIteratorTag()
        {
        }
    }

}
namespace cliext
{
    class BidirectionalIteratorTag
    {
        
        

        
        public BidirectionalIteratorTag()
        {
        }
    } 
}
namespace cliext
{
    class RandomAccessIteratorTag
    {
        public RandomAccessIteratorTag()
    {
    }
    }
}
namespace cliext
{
    class ContainerIteratorTag
    {
        
        public ContainerIteratorTag()
    {
    }
    } 
}
namespace cliext
{
    class AllocatorTag
    {
              
        public AllocatorTag()
        {
        }
    } 
}
namespace cliext
{
    class ComparerTag
    {
        
        

        
        public ComparerTag()
    {
    }
    } 
 }
namespace cliext
{
    internal class input_iterator_tag
    {
        /// <summary>
        /// The copy constructor ignores its argument because the tag has no fields to copy.
        /// </summary>
        public input_iterator_tag(input_iterator_tag other)
        {
        }
        public input_iterator_tag()
        {
        }
    }
    internal class output_iterator_tag
    {
        public output_iterator_tag(output_iterator_tag other)
        {
        }
        public output_iterator_tag()
        {
        }
    }
    internal class _Int_iterator_tag
    {
        public _Int_iterator_tag(_Int_iterator_tag other)
        {
        }
        public _Int_iterator_tag()
        {
        }
    }
}
namespace cliext
{
    internal class ComparerHolder
    {
        /// <summary>
        /// Kept exactly as given, and null is accepted because the constructor does not check it.
        /// </summary>
        internal System.Collections.IComparer _Mycomp;

        public ComparerHolder(System.Collections.IComparer _Comp)
        {	// construct from comparator
            _Mycomp = _Comp;
        }
    }
}

namespace STPlayer
{
    public class STData
    {
        private string _srtPath;
        private string _fontName;
        /// <summary>
        /// Stored as an int with no range check, so any value the caller sets is kept.
        /// </summary>
        private int _fontStyle;
        private float _fontSize;
        /// <summary>
        /// The color is kept as a string, and its format is not checked here.
        /// </summary>
        private string _fontColor;
        public string srtPath
        {
            get
            {
                return _srtPath;
            }
            set
            {
                _srtPath = value;
            }
        }

        public string fontName
        {
            get
            {
                return _fontName;
            }
            set
            {
                _fontName = value;
            }
        }

        public int fontStyle
        {
            get
            {
                return _fontStyle;
            }
            set
            {
                _fontStyle = value;
            }
        }
        public float fontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                _fontSize = value;
            }
        }
        public string fontColor
        {
            get
            {
                return _fontColor;
            }
            set
            {
                _fontColor = value;
            }
        }
        public STData()
        {
        }
    }
    public class Subtitle_t
    {
        /// <summary>
        /// Both times are held as boxed System.ValueType, so readers must cast to the concrete type
        /// that was stored, and either time stays null until it is set.
        /// </summary>
        public System.ValueType starttime;
        public System.ValueType endtime;
        public String subtitle;
        public Subtitle_t() { }
    }
}
namespace cliext
{
	/// <summary>
	/// 字幕マップのキー比較
	/// </summary>
	internal static class SubtitleKeyCompare {
		/// <summary>
		/// 左のキーが右より小さいか
		/// </summary>
		internal static bool less(uint _Left, uint _Right) {
			// Strict less-than on unsigned keys: less(3, 5) is true and less(5, 5) is false, so
			// equal keys count as equivalent and keys sort in ascending order.
			return _Left < _Right;
		}
	}
}
