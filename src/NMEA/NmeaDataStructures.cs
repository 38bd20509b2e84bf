namespace Velociped_GPSTool.NMEA {
	/// <summary> Event fired when GPS info about the new location is available. </summary>
	/// <param name="pointMeasurement">The new location.</param>
	public delegate void GPSDataReceived(PointMeasurement pointMeasurement);

	/// <summary> Struct containing the information about a geographical location. </summary>
	
	public struct WayPoint {
		/// <summary>
		/// Held as text, for example "48°07.038N", not as decimal degrees.
		/// </summary>
		public string Latitude;
		public string Longitude;
		/// <summary>
		/// The geoid height from GGA, turned into text with the current culture.
		/// </summary>
		public string Altitude;
	}
}
