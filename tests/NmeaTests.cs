/*
 * Tests the NMEA chain from file to measurement point. Each test writes its sentences to a
 * temporary file and runs NmeaReader over it. The reader passes every line to NmeaInterpreter, and
 * only the sentence kinds switched on by its Enabled flags raise notifiers. GPSProcessor listens
 * to the interpreter and gathers one RMC, GGA and GSA cycle into a single PointMeasurement.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Velociped_GPSTool.NMEA;
using Xunit;

namespace Velociped_GPSTool.Tests {
	public class NmeaTests {
		
		private const string RMC = "$GPRMC,123519.250,A,4807.038,N,01131.000,E,022.4,084.4,230415,003.1,W*7D";
		private const string RMC_LOST = "$GPRMC,123520.000,V,4807.038,N,01131.000,E,022.4,084.4,230415,003.1,W*67";
		private const string GGA = "$GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*47";
		private const string GSA = "$GPGSA,A,3,04,05,,09,12,,,24,,,,,2.5,1.3,2.1*39";
		
		private static readonly DateTime RMC_TIME = new DateTime(2015, 4, 23, 12, 35, 19, 250, DateTimeKind.Utc).ToLocalTime();
		
		/// <summary>
		/// NmeaReader.Process takes a file path, not lines, so the sentences go through a temporary
		/// file; the finally block deletes it even when a handler throws.
		/// </summary>
		private static void process(NmeaReader reader, params string[] lines) {
			string path = Path.GetTempFileName();
			File.WriteAllLines(path, lines);
			try {
				reader.Process(path);
			} finally {
				File.Delete(path);
			}
		}
		
		[Fact]
		public void ReaderHandsOnEveryLineInOrder() {
			NmeaReader reader = new NmeaReader();
			List<string> lines = new List<string>();
			// The raw line event passes on every line unfiltered, including the empty line and the
			// text that is not NMEA.
			reader._gpsInfoReceived += line => lines.Add(line);
			process(reader, RMC, "", " any text ", GGA);
			Assert.Equal(new string[] { RMC, "", " any text ", GGA }, lines);
		}
		
		[Fact]
		public void InterpretsRMC() {
			NmeaReader reader = new NmeaReader();
			NmeaInterpreter interpreter = new NmeaInterpreter(reader);
			interpreter.GPRMCEnabled = true;
			List<string> positions = new List<string>();
			List<DateTime> times = new List<DateTime>();
			List<double> speeds = new List<double>();
			List<double> courses = new List<double>();
			List<string> fixes = new List<string>();
			interpreter.PositionNotifier += (lat, lon) => positions.Add(lat + " " + lon);
			interpreter.DateTimeNotifier += time => times.Add(time);
			interpreter.SpeedNotifier += speed => speeds.Add(speed);
			interpreter.BearingNotifier += course => courses.Add(course);
			interpreter.FixObtainNotifier += () => fixes.Add("obtained");
			interpreter.FixLostNotifier += () => fixes.Add("lost");
			process(reader, RMC, RMC_LOST);
			// Latitude 4807.038 and longitude 01131.000 become degrees and minutes with a
			// hemisphere letter, and the longitude keeps three degree digits.
			Assert.Equal("48°07.038N 011°31.000E", positions[0]);
			// The time comes from fields 123519.250 and 230415 and is read as UTC; RMC_TIME
			// converts it to local time, so the test passes in any time zone.
			Assert.Equal(RMC_TIME, times[0]);
			Assert.Equal(new DateTime(2015, 4, 23, 12, 35, 20, DateTimeKind.Utc).ToLocalTime(), times[1]);
			// 22.4 knots in the sentence times 1.852 gives 41.4848, so speed is reported in km/h.
			Assert.Equal(41.4848, speeds[0], 9);
			// The status V in RMC_LOST still raises the bearing and the time; it turns the first
			// "obtained" into "lost".
			Assert.Equal(new double[] { 84.4, 84.4 }, courses);
			Assert.Equal(new string[] { "obtained", "lost" }, fixes);
		}
		
		[Fact]
		public void InterpretsGGA() {
			NmeaReader reader = new NmeaReader();
			NmeaInterpreter interpreter = new NmeaInterpreter(reader);
			interpreter.GPGGAEnabled = true;
			List<MeasurementQuality> qualities = new List<MeasurementQuality>();
			List<string> values = new List<string>();
			interpreter.PositionNotifier += (lat, lon) => values.Add(lat + " " + lon);
			interpreter.MeasurementQualityNotifier += quality => qualities.Add(quality);
			interpreter.FixedSatellitesNotifier += number => values.Add("satellites " + number);
			interpreter.HDOPNotifier += hdop => values.Add("hdop " + hdop.ToString(CultureInfo.InvariantCulture));
			interpreter.GeoidHeightNotifier += height => values.Add("height " + height.ToString(CultureInfo.InvariantCulture));
			interpreter.WGS84Notififer += height => values.Add("wgs84 " + height.ToString(CultureInfo.InvariantCulture));
			process(reader, GGA,
				"$GPGGA,123519,4807.038,N,01131.000,E,2,08,0.9,545.4,M,46.9,M,,*44",
				"$GPGGA,123519,4807.038,N,01131.000,E,6,08,0.9,545.4,M,46.9,M,,*40",
				"$GPGGA,123519,4807.038,N,01131.000,E,0,08,0.9,545.4,M,46.9,M,,*46");
			// The fix quality digits 1, 2, 6 and 0 map in that order to GPS, DGPS, RATED and
			// INVALID.
			Assert.Equal(new MeasurementQuality[] { MeasurementQuality.GPS, MeasurementQuality.DGPS, MeasurementQuality.RATED, MeasurementQuality.INVALID }, qualities);
			// Only the first five values are checked, because each of the other GGA lines adds
			// another set. wgs84 is 545.4 plus the geoid separation 46.9, which gives 592.3.
			Assert.Equal(new string[] { "48°07.038N 011°31.000E", "satellites 8", "hdop 0.9", "height 545.4", "wgs84 592.3" }, values.GetRange(0, 5));
		}
		
		[Fact]
		public void InterpretsGSAAndGSV() {
			NmeaReader reader = new NmeaReader();
			NmeaInterpreter interpreter = new NmeaInterpreter(reader);
			interpreter.GPGSAEnabled = true;
			interpreter.GPGSVEnabled = true;
			List<double> dops = new List<double>();
			List<string> satellites = new List<string>();
			interpreter.PDOPNotifier += pdop => dops.Add(pdop);
			interpreter.HDOPNotifier += hdop => dops.Add(hdop);
			interpreter.VDOPNotifier += vdop => dops.Add(vdop);
			interpreter.SatelliteNotifier += (code, elevation, azimuth, ratio) => satellites.Add(code + "/" + elevation + "/" + azimuth + "/" + ratio);
			process(reader, GSA,
				"$GPGSV,2,1,08,01,40,083,46,02,17,308,41,12,07,344,39,14,22,228,45*75",
				"$GPGSV,2,2,06,15,10,050,30,16,55,120,42*7E");
			// GSA raises PDOP, HDOP and VDOP in that order from the last three fields.
			Assert.Equal(new double[] { 2.5, 1.3, 2.1 }, dops);
			// Leading zeros are dropped, so 083 becomes 83 and 07 becomes 7. The second GSV
			// sentence holds only two satellites, so six are reported in all.
			Assert.Equal(new string[] { "1/40/83/46", "2/17/308/41", "12/7/344/39", "14/22/228/45", "15/10/50/30", "16/55/120/42" }, satellites);
		}
		
		[Fact]
		public void WrongChecksumEmptyLineAndDisabledKindRaiseNothing() {
			NmeaReader reader = new NmeaReader();
			NmeaInterpreter interpreter = new NmeaInterpreter(reader);
			interpreter.GPRMCEnabled = true;
			List<string> sentences = new List<string>();
			interpreter.GPRMCNotifier += sentence => sentences.Add(sentence);
			interpreter.GPGGANotifier += sentence => sentences.Add(sentence);
			// A changed checksum, an empty line and a GGA line while GGA is disabled must each be
			// ignored, and none of them may throw.
			process(reader, RMC.Replace("*7D", "*7E"), "", GGA);
			Assert.Empty(sentences);
		}
		
		[Fact]
		public void ReadsNumbersWithPointUnderGermanCulture() {
			CultureInfo culture = CultureInfo.CurrentCulture;
			// German culture uses a comma as the decimal separator, so this shows that numbers are
			// parsed with a point whatever the current culture.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try {
				NmeaReader reader = new NmeaReader();
				NmeaInterpreter interpreter = new NmeaInterpreter(reader);
				interpreter.GPRMCEnabled = true;
				interpreter.GPGSAEnabled = true;
				List<double> values = new List<double>();
				// Empty handlers are attached to every other notifier that RMC and GSA raise here,
				// so only speed and PDOP are recorded.
				interpreter.PositionNotifier += (lat, lon) => {};
				interpreter.DateTimeNotifier += time => {};
				interpreter.SpeedNotifier += speed => values.Add(speed);
				interpreter.PDOPNotifier += pdop => values.Add(pdop);
				interpreter.HDOPNotifier += hdop => {};
				interpreter.VDOPNotifier += vdop => {};
				process(reader, RMC, GSA);
				Assert.Equal(41.4848, values[0], 9);
				Assert.Equal(2.5, values[1]);
			} finally {
				CultureInfo.CurrentCulture = culture;
			}
		}
		
		[Fact]
		public void ProcessorGivesOnePointForOneCycle() {
			NmeaReader reader = new NmeaReader();
			GPSProcessor processor = new GPSProcessor(new NmeaInterpreter(reader));
			List<PointMeasurement> points = new List<PointMeasurement>();
			processor.GPSDataReceived += point => points.Add(point);
			process(reader, RMC, GGA, GSA);
			// RMC opens a point, GGA adds altitude and quality, and GSA completes it, so exactly
			// one point results.
			PointMeasurement measurement = Assert.Single(points);
			Assert.Equal(RMC_TIME, measurement.DateTime);
			Assert.Equal("48°07.038N", measurement.WayPoint.Latitude);
			Assert.Equal("011°31.000E", measurement.WayPoint.Longitude);
			// The altitude is a string, so the expected value is formatted in the current culture.
			Assert.Equal(545.4.ToString(), measurement.WayPoint.Altitude);
			Assert.Equal(41.4848, measurement.Speed, 9);
			Assert.Equal(MeasurementQuality.GPS, measurement.Quality);
			Assert.Equal(1.3, measurement.HDOP);
			Assert.Equal(2.1, measurement.VDOP);
			Assert.Equal(2.5, measurement.PDOP);
		}
		
		[Fact]
		public void ProcessorDropsPartlyFilledPointOnRMC() {
			NmeaReader reader = new NmeaReader();
			GPSProcessor processor = new GPSProcessor(new NmeaInterpreter(reader));
			List<PointMeasurement> points = new List<PointMeasurement>();
			processor.GPSDataReceived += point => points.Add(point);
			// The second RMC arrives before any GSA has completed the first point, so that point
			// is dropped and no point results.
			process(reader, RMC, GGA, RMC_LOST, GSA);
			Assert.Empty(points);
			Assert.Throws<ArgumentException>(() => new GPSProcessor(null));
		}
	}
}
