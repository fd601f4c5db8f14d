using System;
using System.Collections.Generic;

namespace ZedGraph
{
	/// <summary>
	/// Class that holds a list of <see cref="ZoomState"/> objects for the purpose of
	/// implementing a "zoom stack".
	/// </summary>
	public class ZoomStateStack : List<ZoomState>, ICloneable
	{
		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public ZoomStateStack() : base()
		{
		}


		/// <summary>
		/// The Copy Constructor
		/// </summary>
		/// <param name="rhs">The <see cref="ZoomStateStack"/>
		/// object from which to copy</param>
		public ZoomStateStack(ZoomStateStack rhs)
			: base()
		{
			// Each state is copied with the ZoomState copy constructor, so popping or changing
			// states in one stack leaves the other untouched.
			foreach ( ZoomState state in rhs )
				this.Add( new ZoomState( state ) );
		}

		/// <summary>
		/// Implement the <see cref="ICloneable" /> interface in a typesafe manner by just
		/// calling the typed version of <see cref="Clone" />
		/// </summary>
		/// <returns>A deep copy of this object</returns>
		object ICloneable.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// Typesafe, deep-copy clone method.
		/// </summary>
		/// <returns>A new, independent copy of this class</returns>
		public ZoomStateStack Clone()
		{
			return new ZoomStateStack(this);
		}
		#endregion

		#region Methods

		/// <summary>
		/// Return true if the stack of <see cref="ZoomState"/> objects is empty
		/// </summary>
		public bool IsEmpty { get { return Count == 0; } }

		/// <summary>
		/// Push the current <see cref="ZoomState" /> onto the stack. Generally, this method
		/// is called just before changing the state, so you are remembering the old
		/// state.
		/// </summary>
		/// <param name="pane">the source <see cref="GraphPane"/> class instance</param>
		/// <param name="type"></param>
		/// <returns>sucess or failure</returns>
		public ZoomState Push( GraphPane pane, ZoomState.StateType type )
		{
			// Captures the pane's current settings, so this must run before the pane is changed
			// for the state to be restorable.
			ZoomState state = new ZoomState( pane, type );
			this.Add( state );
			return state;
		} 

        /// <summary>
		/// Push the specified <see cref="ZoomState" /> onto the stack. Generally, this method
        /// is called just before changing the state, so you are remembering the old
        /// state.
        /// </summary>
        /// <param name="state">the <see cref="ZoomState"/> object to push onto the stack</param>
        public ZoomState Push(ZoomState state)
        {
            // The given object itself is stored, not a copy; later changes to it also change this
            // stack entry.
            this.Add(state);
            return state; 
        }

		/// <summary>
		/// Pop the topmost <see cref="ZoomState"/> off the stack and
		/// apply its <see cref="ZoomState" /> settings to the specified
		/// <see cref="GraphPane" />
		/// </summary>
		/// <param name="pane">The <see cref="GraphPane" /> to which the state settings
		/// will be applied.</param>
		/// <returns>The <see cref="ZoomState" /> object that was popped from the stack,
		/// or null if the stack is empty.</returns>
		public ZoomState Pop( GraphPane pane )
		{
			if ( !IsEmpty )
			{
				// The top of the stack is the last list element, the most recently pushed state.
				ZoomState state = this[Count - 1];
				this.RemoveAt( Count - 1 );
				// The state is removed before it is applied, so the stack already has one entry
				// fewer when the pane changes. An empty stack leaves the pane untouched and gives
				// null.
				state.ApplyState( pane );

				return state;
			}

			return null;
		}

		/// <summary>
		/// Pop all the <see cref="ZoomState"/> objects off the stack so that it is
		/// EMPTY.  Apply the first <see cref="ZoomState" /> to the specified
		/// <see cref="GraphPane" />.
		/// </summary>
		/// <param name="pane">The <see cref="GraphPane" /> to which the state settings
		/// from the bottom of the stack will be applied.</param>
		/// <returns>The <see cref="ZoomState" /> object from the
		/// bottom of the stack, or null if the stack is empty.</returns>
		public ZoomState PopAll( GraphPane pane )
		{
			if ( !IsEmpty )
			{
				// The bottom entry is the oldest saved state; all later states are discarded and
				// only this one is applied.
				ZoomState state = this[0];
				this.Clear();
				state.ApplyState( pane );

				return state;
			}
			return null;
		}

		/// <summary>
		/// Accessor function to get the topmost <see cref="ZoomState"/> on the stack
		/// without modifying the stack.
		/// </summary>
		/// <returns>The topmost <see cref="ZoomState" /> on the stack. This state
		/// will still be on the stack after this method call.</returns>
		public ZoomState Top
		{
			get 
			{ 
				// Reading Top never removes the entry.
				if ( !IsEmpty ) 
					return this[Count - 1]; 
				else
					return null;
			}
		}
		#endregion
	}
}
