namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model {
	/// <summary>
	/// Restricts the user inputs to different allowed value ranges
	/// </summary>
	public enum BaseUnit {
		/// <summary>
		/// Not defined
		/// </summary>
		None = 0 ,

		/// <summary>
		/// User has to put in time values that gets diplayed in seconds
		/// </summary>
		Time = 1 ,

		/// <summary>
		/// User has to put in torque values that gets diplayed in Nm
		/// </summary>
		Torque = 2 ,

		/// <summary>
		/// User has to put in speed values that gets diplayed in U/min
		/// </summary>
		Speed = 3 ,

		/// <summary>
		/// User has to put in angle values that gets displayed in °
		/// </summary>
		Angle = 4 ,

		/// <summary>
		/// User has to put in acceleration ramp values that gets diplayed in ms
		/// </summary>
		AccelerationRamp = 5 ,

		/// <summary>
		/// User has to put in value in as procentile
		/// </summary>
		Percentage = 6 ,

		/// <summary>
		/// User has to put in value in mm/µm
		/// </summary>
		Length = 7
		}
	}
