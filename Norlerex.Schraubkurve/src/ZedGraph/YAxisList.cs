using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;


namespace ZedGraph
{
	/// <summary>
	/// Class that holds a list of <see cref="YAxis"/> objects. The <see cref="YAxis"/> 
	/// objects are generally associated with a <see cref="GraphPane.YAxisList"/>.
	/// </summary>
	[Serializable()]
	[ExcludeFromCodeCoverage()]
	public class YAxisList : List<YAxis>, ICloneable
	{
		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public YAxisList() : base()
		{
		}


		/// <summary>
		/// The Copy Constructor
		/// </summary>
		/// <param name="rhs">The <see cref="YAxisList"/>
		/// object from which to copy</param>
		public YAxisList(YAxisList rhs)
			: base()
		{
			// Each axis is cloned, so the new list and rhs never share axis objects.
			foreach (YAxis yAxis in rhs)
				this.Add(yAxis.Clone());
		}


		/// <summary>
		/// Implement the <see cref="ICloneable" /> interface in a typesafe manner by just
		/// calling the typed version of <see cref="Clone" />
		/// </summary>
		/// <returns>A deep copy of this object</returns>
		object ICloneable.Clone()
		{
			// The explicit interface form forwards to the typed Clone, so both give the same deep
			// copy.
			return this.Clone();
		}

		/// <summary>
		/// Typesafe, deep-copy clone method.
		/// </summary>
		/// <returns>A new, independent copy of this class</returns>
		public YAxisList Clone()
		{
			return new YAxisList(this);
		}
		#endregion

		#region Indexers

		/// <summary>
		/// Indexer to access the specified <see cref="YAxis"/> object by its ordinal position
		/// in the list.
		/// </summary>
		/// <value>The <see cref="YAxis"/> object at the specified index.</value>
		public YAxis this[int index]
		{
			// Hides the base indexer: an index below 0 or at or past Count yields null rather than
			// an exception. Assignment by index is not possible through this type.
			get { return (index >= 0 && index < Count) ? base[index] : null; }
		}

		

		/// <summary>
		/// Indexer to access the specified <see cref="YAxis"/> object by the
		/// <see cref="Axis.Title"/> property of the <see cref="YAxis"/> object.
		/// </summary>
		/// <param name="title">The <see cref="Axis.Title"/> value of the
		/// <see cref="YAxis"/> object to be accessed.</param>
		/// <remarks>This method is not case sensitive</remarks>
		/// <value>The <see cref="YAxis"/> object with the specified
		/// <see cref="Axis.Title"/> value.</value>
		public YAxis this[string title]
		{
			get
			{
				int index = this.IndexOf(title);
				// IndexOf returns either -1 or a valid position, so no range error can occur here.
				return index >= 0 ? this[index] : null;
			}
		}
		#endregion

		#region Methods

		

		/// <summary>
		/// Indexer to return the ordinal position of the <see cref="YAxis"/> object
		/// with the specified <see cref="Axis.Title"/> value.
		/// </summary>
		/// <param name="title">The <see cref="YAxis"/> may not be null</param>
		/// <value>The ordinal position of the <see cref="YAxis"/> item, or -1 if there
		/// is no item with the specified <see cref="Axis.Title"/> value</value>
		/// <remarks>This method is not case sensitive</remarks>
		public int IndexOf(string title)
		{
			int index = 0;
			foreach (YAxis item in this)
			{
				// Case-insensitive; the search stops at the first axis whose title matches, so
				// later duplicates are never returned.
				if (string.Compare(item.Title._text, title, true) == 0)
					return index;

				index++;
			}

			return -1;
		}

		/// <summary>
		/// Indexer to return the ordinal position of the <see cref="YAxis"/> object with
		/// the specified <see cref="Axis.Tag"/> tag value.
		/// </summary>
		/// <remarks>This method is not case sensitive</remarks>
		/// <param name="tagStr">The <see cref="Axis.Tag"/> tag value (a string) for which to search</param>
		/// <value>The ordinal position of the <see cref="YAxis"/> object, or -1 if there
		/// is no item with the specified <see cref="Axis.Tag"/> value</value>
		public int IndexOfTag(string tagStr)
		{
			int index = 0;
			foreach (YAxis item in this)
			{
				// A non-string Tag is skipped before the cast, so the cast cannot fail.
				if (item.Tag is string && string.Compare((string)item.Tag, tagStr, true) == 0)
					return index;

				index++;
			}

			return -1;
		}

        /// <summary>
        /// Provide the ability to add a new <see cref="YAxis" /> to the current
        /// <see cref="YAxisList"/> collection
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        public int Add(string title)
        {
            YAxis yAxis = new YAxis(title);
            Add(yAxis);
            // The axis was appended, so its position is the last one.
            return this.Count - 1;
        }
		#endregion

    }
}
