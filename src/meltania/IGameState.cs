namespace meltania
{
	/// <summary>
	/// i game state.
	/// </summary>
	public abstract class IGameState {
		/// <summary>
		/// Enter this instance.
		/// load data
		/// init view
		/// each time only once
		/// </summary>
		public abstract void enter ();
		
		/// <summary>
		/// Leave this instance.
		/// save data
		/// each time only once
		/// </summary>
		public abstract void leave ();
		
		/// <summary>
		/// Update the specified _time.
		/// </summary>
		/// <param name='_time'>
		/// _time.
		/// </param>
		public abstract void update (float _time);

		/// <summary>
		/// Called to draw the state; may be empty.
		/// </summary>
		public abstract void render();
	}

}
