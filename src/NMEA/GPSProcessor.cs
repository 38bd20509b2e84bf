/*
 * Gathers the values an NmeaInterpreter reports through separate events into one PointMeasurement
 * and raises GPSDataReceived once every field is set. The constructor enables the GPRMC, GPGGA and
 * GPGSA sentences and hooks a setter to each value event. Unset fields hold sentinels: null
 * strings, -1, NOT_SET and a one-tick DateTime. Each GPRMC sentence and each fired measurement
 * reset all fields, so a measurement only combines values reported after the latest reset.
 */
using System;

namespace Velociped_GPSTool.NMEA {
	/// <summary>
	/// One fix assembled from several sentences; as a struct it is copied when passed to
	/// GPSDataReceived handlers.
	/// </summary>
	public struct PointMeasurement {
		public DateTime DateTime;
		public WayPoint WayPoint;
		public double Speed;
		public MeasurementQuality Quality;
		public double HDOP;
		public double VDOP;
		public double PDOP;
		
		public override string ToString() {
			return String.Format("### Measurement Point: Date/Time={0} WayPoint({1} {2} {3}), Speed={4}, Quality={5}, Horizontal dilution={6}, Vertical dilution={7}, Position dilution={8}", this.DateTime, this.WayPoint.Latitude, this.WayPoint.Longitude, this.WayPoint.Altitude, this.Speed, this.Quality, this.HDOP, this.VDOP, this.PDOP);
		}
	}

	public class GPSProcessor {
		
		/// <summary>
		/// Marks an unset time; parsed sentence times, built from years 2000 and later, never equal
		/// it.
		/// </summary>
		private static readonly DateTime DATETIME_NOT_SET = new DateTime(1);	
			
		/// <summary> Event that gets fired when new data is available. </summary>
		public event GPSDataReceived GPSDataReceived;

		/// <summary>
		/// Measurement being filled; the setters write its fields in place until it is fired or
		/// reset.
		/// </summary>
		private PointMeasurement pointMeasurement;

		/// <summary> Constructor </summary>
		/// <param name="interpreter">The interpreter parsing the NMEA sentences.</param>
		public GPSProcessor(NmeaInterpreter interpreter) {
			if (interpreter == null) throw new ArgumentException("No undefined values are allowed.");
			
			initPointMeasurement();
			interpreter.GPRMCEnabled = true;
			interpreter.GPGGAEnabled = true;
			interpreter.GPGSAEnabled = true;
			addDelegates(interpreter);
		}
		
		private void addDelegates(NmeaInterpreter interpreter) {
			interpreter.HDOPNotifier += new HDOPReceived(setHDOP);
			interpreter.VDOPNotifier += new VDOPReceived(setVDOP);
			interpreter.PDOPNotifier += new PDOPReceived(setPDOP);
			interpreter.SpeedNotifier += new SpeedReceived(setSpeed);
			interpreter.MeasurementQualityNotifier += new MeasurementQualityReceived(setQuality);
			interpreter.DateTimeNotifier += new DateTimeReceived(setDateTime);
			interpreter.PositionNotifier += new PositionReceived(setPosition);
			// Altitude comes from the geoid height event.
			interpreter.GeoidHeightNotifier += new GeoidReceived(setAltitude);
			// A GPRMC sentence starts a new measurement; the interpreter raises this event before
			// that sentence's own values, so those values survive the reset.
			interpreter.GPRMCNotifier += new GPRMCReceived(newMeasurementBegins);
		}

		private void newMeasurementBegins(string GPRMC) {
			initPointMeasurement();	
		}

		private void initPointMeasurement() {
			pointMeasurement = new PointMeasurement();
			WayPoint newWayPoint = new WayPoint();
			newWayPoint.Altitude = null;
			newWayPoint.Latitude = null;
			newWayPoint.Longitude = null;
			pointMeasurement.WayPoint = newWayPoint;
			
			pointMeasurement.DateTime = DATETIME_NOT_SET;
			pointMeasurement.HDOP = -1;
			pointMeasurement.VDOP = -1;
			pointMeasurement.PDOP = -1;
			pointMeasurement.Quality = MeasurementQuality.NOT_SET;
			pointMeasurement.Speed = -1;
		}

		private void isPointMeasurementComplete() {
			bool firedEvent = false;
			
			// A reported value of exactly -1 looks the same as unset and keeps the measurement
			// incomplete.
			if(pointMeasurement.WayPoint.Altitude != null &&
				pointMeasurement.WayPoint.Latitude != null &&
				pointMeasurement.WayPoint.Longitude != null &&
				pointMeasurement.DateTime != DATETIME_NOT_SET &&
				pointMeasurement.HDOP != -1 &&
				pointMeasurement.VDOP != -1 && 
				pointMeasurement.PDOP != -1 &&
				pointMeasurement.Quality != MeasurementQuality.NOT_SET &&
				pointMeasurement.Speed != -1) {
					GPSDataReceived(pointMeasurement);
					firedEvent = true;
			}
			
			if(firedEvent) {
				// Reset so the next measurement needs all fields again; handlers already hold
				// their own copy.
				initPointMeasurement();
			}
		}

		private void setPosition(string latitude, string longitude) {
			setLongitude(longitude);
			setLatitude(latitude);
			isPointMeasurementComplete();
		}

		private void setLongitude(string longitude) {
			pointMeasurement.WayPoint.Longitude = longitude;
		}

		private void setLatitude(string latitude) {
			pointMeasurement.WayPoint.Latitude = latitude;
		}

		/// <summary>
		/// There is no completeness check here, so an altitude completes a measurement only when a
		/// later setter runs; the double is turned into a string with the current culture's decimal
		/// separator.
		/// </summary>
		private void setAltitude(double altitude) {
			pointMeasurement.WayPoint.Altitude = altitude + "";
		}

		private void setDateTime(DateTime dateTime) {
			pointMeasurement.DateTime = dateTime;
			isPointMeasurementComplete();
		}

		private void setSpeed(double speed) {
			pointMeasurement.Speed = speed;
			isPointMeasurementComplete();
		}

		private void setQuality(MeasurementQuality quality) {
			pointMeasurement.Quality = quality;
			isPointMeasurementComplete();
		}
		
		private void setPDOP(double pdop) {
			pointMeasurement.PDOP = pdop;
			isPointMeasurementComplete();
		}

		private void setHDOP(double hdop) {
			pointMeasurement.HDOP = hdop;
			isPointMeasurementComplete();
		}

		private void setVDOP(double vdop) {
			pointMeasurement.VDOP = vdop;
			isPointMeasurementComplete();
		}
	}
}
