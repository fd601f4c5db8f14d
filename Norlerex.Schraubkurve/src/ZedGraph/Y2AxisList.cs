using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace ZedGraph
{
	/// <summary>
	/// Class that holds a list of <see cref="Y2Axis"/> objects. The <see cref="Y2Axis"/> objects are
	/// generally associated with a <see cref="GraphPane.Y2AxisList"/>.
	/// </summary>
	[Serializable()]
	[ExcludeFromCodeCoverage()]
	public class Y2AxisList : List<Y2Axis>, ICloneable
	{
		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public Y2AxisList() : base()
		{
		}

		/// <summary>
		/// The Copy Constructor
		/// </summary>
		/// <param name="rhs">The <see cref="Y2AxisList"/>
		/// object from which to copy</param>
		public Y2AxisList(Y2AxisList rhs)
			: base()
		{
			// Each axis is cloned, so the copy shares no axis objects with rhs and changing one
			// list's axes leaves the other unchanged.
			foreach (Y2Axis y2 in rhs)
				this.Add(y2.Clone());
		}

		/// <summary>
		/// Implement the <see cref="ICloneable" /> interface in a typesafe manner by just
		/// calling the typed version of <see cref="Clone" />
		/// </summary>
		/// <returns>A deep copy of this object</returns>
		object ICloneable.Clone()
		{
			// Only reached through an ICloneable reference; it returns the same deep copy as the
			// typed Clone.
			return this.Clone();
		}

		/// <summary>
		/// Typesafe, deep-copy clone method.
		/// </summary>
		/// <returns>A new, independent copy of this class</returns>
		public Y2AxisList Clone()
		{
			return new Y2AxisList(this);
		}
		#endregion

		#region Indexers

		/// <summary>
		/// Indexer to access the specified <see cref="Y2Axis"/> object by its ordinal position
		/// in the list.
		/// </summary>
		/// <value>The <see cref="Y2Axis"/> object at the specified index.</value>
		public Y2Axis this[int index]
		{
			// This indexer hides the List indexer and returns null for an out-of-range index
			// instead of throwing. It has no setter, so assigning by index needs a List<Y2Axis>
			// reference.
			get { return (index >= 0 && index < Count) ? base[index] : null; }
		}

		/// <summary>
		/// Indexer to access the specified <see cref="Y2Axis"/> object by the
		/// <see cref="Axis.Title"/> property of the <see cref="Y2Axis"/> object.
		/// </summary>
		/// <param name="title">The <see cref="Axis.Title"/> value of the
		/// <see cref="Y2Axis"/> object to be accessed.</param>
		/// <remarks>This method is not case sensitive</remarks>
		/// <value>The <see cref="Y2Axis"/> object with the specified
		/// <see cref="Axis.Title"/> value, or null if there is no axis with that value</value>
		public Y2Axis this[string title]
		{
			get
			{
				int index = this.IndexOf(title);
				// The index came from IndexOf, so it is in range here; an unmatched title gives
				// null.
				return index >= 0 ? this[index] : null;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Indexer to return the ordinal position of the <see cref="Y2Axis"/> object with
		/// the specified <see cref="Axis.Title"/> value.
		/// </summary>
		/// <param name="title">The <see cref="YAxis"/> may not be null</param>
		/// <value>The ordinal position of the <see cref="YAxis"/> item, or -1 if there
		/// is no item with the specified <see cref="Axis.Title"/> value</value>
		/// <remarks>This method is not case sensitive</remarks>
		public int IndexOf(string title)
		{
			int index = 0;
			foreach (Y2Axis item in this)
			{
				// The comparison ignores case and the first match wins, so of two axes with equal
				// titles only the earlier one can be found by title.
				if (string.Compare(item.Title._text, title, true) == 0)
					return index;

				index++;
			}

			return -1;
		}

		/// <summary>
		/// Indexer to return the ordinal position of the <see cref="Y2Axis"/> object with
		/// the specified <see cref="Axis.Tag"/> tag value.
		/// </summary>
		/// <remarks>This method is not case sensitive</remarks>
		/// <param name="tagStr">The <see cref="Y2Axis.Tag"/> tag value (a string) for which to search</param>
		/// <value>The ordinal position of the <see cref="Y2Axis"/> object, or -1 if there
		/// is no item with the specified <see cref="Y2Axis.Tag"/> value</value>
		public int IndexOfTag(string tagStr)
		{
			int index = 0;
			foreach (Y2Axis item in this)
			{
				// Only string tags are compared; an axis whose Tag holds any other type never
				// matches.
				if (item.Tag is string && string.Compare((string)item.Tag, tagStr, true) == 0)
					return index;

				index++;
			}

			return -1;
		}

        /// <summary>
        /// Provide the ability to add a new <see cref="Y2Axis" /> to the current
        /// <see cref="Y2AxisList"/> collection
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        public int Add(string title)
        {
            Y2Axis yAxis = new Y2Axis(title);
            Add(yAxis);
            // Add appends, so the new axis is always last and its index is Count - 1.
            return this.Count - 1;
        }
		#endregion

    }
}
