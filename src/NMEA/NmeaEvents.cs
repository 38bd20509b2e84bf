using System;

namespace Velociped_GPSTool.NMEA {

	/// <summary>Delegate of the <code>GPSInfoReceived</code> event</summary>
	/// <param name="gpsInfo"></param>
	public delegate void GPSInfoReceived(string gpsInfo);
	
	/// <summary>Delegate of the <code>SatelliteReceived</code> event</summary>
	/// <param name="pseudoRandomCode"></param>
	/// <param name="elevation"></param>
	/// <param name="azimuth"></param>
	/// <param name="signalToNoiseRatio"></param>
	public delegate void SatelliteReceived(int pseudoRandomCode, int elevation, int azimuth, int signalToNoiseRatio);
	
	/// <summary>Delegate of the <code>BearingReceived</code> event</summary>
	/// <param name="bearing"></param>
	public delegate void BearingReceived(double bearing);
	
	/// <summary>Delegate of the <code>SpeedReceived</code> event</summary>
	/// <param name="speed"></param>
	public delegate void SpeedReceived(double speed);
	
	/// <summary>Delegate of the <code>DateTimeReceived</code> event</summary>
	/// <param name="dateTime"></param>
	public delegate void DateTimeReceived(DateTime dateTime);
	
	/// <summary>Delegate of the <code>FixObtained</code> event</summary>
	public delegate void FixObtained();
	
	/// <summary>Delegate of the <code>FixLost</code> event</summary>
	public delegate void FixLost();
	
	/// <summary>Delegate of the <code>PDOPReceived</code> event</summary>
	/// <param name="pdop"></param>
	public delegate void PDOPReceived(double pdop);
	
	/// <summary>Delegate of the <code>HDOPReceived</code> event</summary>
	/// <param name="hdop"></param>
	public delegate void HDOPReceived(double hdop);
	
	/// <summary>Delegate of the <code>VDOPReceived</code> event</summary>
	/// <param name="vdop"></param>
	public delegate void VDOPReceived(double vdop);
	
	/// <summary>Delegate of the <code>GPRMCReceived</code> event</summary>
	public delegate void GPRMCReceived(string gprmcString);
	
	/// <summary>Delegate of the <code>GPGSVReceived</code> event</summary>
	/// <param name="gpgsvString"></param>
	public delegate void GPGSVReceived(string gpgsvString);
	
	/// <summary>Delegate of the <code>GPGSAReceived</code> event</summary>
	/// <param name="gpgsaString"></param>
	public delegate void GPGSAReceived(string gpgsaString);
	
	/// <summary>Delegate of the <code>GPGGAReceived</code> event</summary>
	/// <param name="gpggaString"></param>
	public delegate void GPGGAReceived(string gpggaString);
	
	/// <summary>Quality of a GPS measurement</summary>
	public enum MeasurementQuality {
		/// <summary>
		/// RATED is reported for GGA fix code 6; NOT_SET marks a quality not yet received.
		/// </summary>
		INVALID, GPS, DGPS, RATED, NOT_SET
	}
	
	/// <summary>Delegate of the <code>MeasurementQualityReceived</code> event</summary>
	/// <param name="quality"></param>
	public delegate void MeasurementQualityReceived(MeasurementQuality quality);
	
	/// <summary>Delegate of the <code>FixedSatelliteReceived</code> event</summary>
	/// <param name="numberOfSatellites"></param>
	public delegate void FixedSatellitesReceived(int numberOfSatellites);
	
	/// <summary>Delegate of the <code>WGS84HeightReceived</code> event</summary>
	/// <param name="height"></param>
	public delegate void WGS84HeightReceived(double height);
	
	/// <summary>Delegate of the <code>GeoidReceived</code> event</summary>
	/// <param name="height"></param>
	public delegate void GeoidReceived(double height);
	
	/// <summary>Delegate of the <code>PositionReceived</code> event</summary>
	/// <param name="latitude"></param>
	/// <param name="longitude"></param>
	public delegate void PositionReceived(string latitude, string longitude);
}
