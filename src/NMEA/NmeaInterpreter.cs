using System;
using System.Globalization;

namespace Velociped_GPSTool.NMEA {
	
	/// <summary>
	/// Validates NMEA 0183 lines and raises typed events for the sentence kinds that are enabled;
	/// all kinds are off by default.
	/// </summary>
	public class NmeaInterpreter {
		
		/// <summary>
		/// Splitting on '*' as well puts the checksum in the last word, so field indexes follow the
		/// standard numbering.
		/// </summary>
		private static char[] wordSplitter = new char[] {',','*'};
		
		private static string startGPRMC = "$GPRMC";
		private static string startGPGSV = "$GPGSV";
		private static string startGPGGA = "$GPGGA";
		private static string startGPGSA = "$GPGSA";
		
		private bool _gprmcEnabled = false;
		private bool _gpgsvEnabled = false;
		private bool _gpgsaEnabled = false;
		private bool _gpggaEnabled = false;
		
		private bool _generateGPSData = false;
		
		public event SatelliteReceived SatelliteNotifier;
		public event BearingReceived BearingNotifier;
		public event DateTimeReceived DateTimeNotifier;
		public event SpeedReceived SpeedNotifier;
		public event FixObtained FixObtainNotifier;
		public event FixLost FixLostNotifier;
		public event PDOPReceived PDOPNotifier;
		public event HDOPReceived HDOPNotifier;
		public event VDOPReceived VDOPNotifier;
		public event GPRMCReceived GPRMCNotifier;
		public event GPGSVReceived GPGSVNotifier;
		public event GPGSAReceived GPGSANotifier;
		public event GPGGAReceived GPGGANotifier;
		public event MeasurementQualityReceived MeasurementQualityNotifier;
		public event FixedSatellitesReceived FixedSatellitesNotifier;
		public event WGS84HeightReceived WGS84Notififer;
		public event GeoidReceived GeoidHeightNotifier;
		public event PositionReceived PositionNotifier;
		
		#region Activation of senetences
		
		public bool GPRMCEnabled {
			get {
				return _gprmcEnabled; 
			} set {
				lock (this) {
					_gprmcEnabled = value;
				}
			}
		}
		
		public bool GPGSVEnabled {
			get {
				return _gpgsvEnabled; 
			} set {
				lock (this) {
					_gpgsvEnabled = value;
				}
			}
		}
		
		public bool GPGSAEnabled {
			get {
				return _gpgsaEnabled; 
			} set {
				lock (this) {
					_gpgsaEnabled = value;
				}
			}
		}
		
		public bool GPGGAEnabled {
			get {
				return _gpggaEnabled; 
			} set {
				lock (this) {
					_gpggaEnabled = value;
				}
			}
		}
		#endregion
		
		public bool GenerateGPSData {
			get {
				return _generateGPSData; 
			} set {
				lock (this) {
					_generateGPSData = value;
				}
			}
		}
			
		/// <summary>
		/// Initializes the <code>NmeaInterpreter</code> with a specificed <code>NmeaReader</code>
		/// </summary>
		public NmeaInterpreter(NmeaReader reader) {
			// The interpreter only receives lines through this subscription, so the reader must be
			// the one that calls Process.
			reader._gpsInfoReceived += new GPSInfoReceived(parseGPSInfo);
		}
		
		/// <summary>Creates of each received string a data structure.</summary>
		/// <param name="infoString">The received string.</param>
		private void parseGPSInfo(string infoString) {
			// Empty lines are skipped before isValid, which would otherwise compare an empty tail
			// with a checksum.
			if(infoString == null || infoString == "")
				return;
			
			// only if the string is valid
			if (isValid(infoString)) {
				// only if the string is a supported sentence
				if (infoString.StartsWith(startGPRMC) || infoString.StartsWith(startGPGSV) || infoString.StartsWith(startGPGGA) || infoString.StartsWith(startGPGSA)) {
					
					// words[0] is the sentence tag, and words[i] is the i-th comma field.
					string[] words = getWords(infoString);
					
					// Only the first enabled, matching branch runs, and each line carries a single
					// tag.
					if (GPRMCEnabled && words[0] == startGPRMC) {
						parseGPRMC(words, infoString);
					} else if (GPGSVEnabled && words[0] == startGPGSV) {
						parseGPGSV(words, infoString);
					} else if (GPGSAEnabled && words[0] == startGPGSA) {
 						parseGPGSA(words, infoString);
 					} else if (GPGGAEnabled && words[0] == startGPGGA) {
 						parseGPGGA(words, infoString);
 					}
				}
			}	
		}
		
		/// <summary>Gets an array of words of a sentence</summary>
		/// <param name="sentence">A NMEA 0183 senetences.</param>
		/// <returns>An string array.</returns>
		private string[] getWords(string sentence) {
			return sentence.Split(wordSplitter);
		}
		
		#region Parsing of received strings
		
		/// <summary>Parses each $GPRMC string</summary>
		/// <param name="words">The array of words of the string.</param>
		private void parseGPRMC(string[] words, string infoString) {
			// Raised before any field events; GPSProcessor uses it to start a new measurement
			// point.
			if (GPRMCNotifier != null) GPRMCNotifier(infoString);
			
			// fill out the location informations
            if (words[3] != "" && words[4] != "" && words[5] != "" && words[6]!= "") {
            	// Fields 3 to 6 are latitude, N/S, longitude and E/W.
            	locationReceived(words[3], words[4], words[5], words[6]);
            }

            // fill out the datetime informations
            if (words[1] != "" && words[9] != "") {
            	timeReceived(words[1], words[9]);            
            }
            // fill out the speed
            if (words[7] != "") {
            	double speed = Convert.ToDouble(words[7], CultureInfo.InvariantCulture);
                // Knots to km/h, for example 10 knots gives 18.52.
                SpeedNotifier(speed * 1.852);
            }
            
			// fill out, if the measurements are valid
            if (words[2] != "") {
            	// Status 'A' marks valid data; any other letter is reported as a lost fix.
            	if (words[2] == "A") {
            		if (FixObtainNotifier != null) FixObtainNotifier();
            	} else {
            		if (FixLostNotifier != null)FixLostNotifier();
            	}
            }

            // fill out the bearings
            if (words[8] != "") {
            	if (BearingNotifier != null) BearingNotifier(Convert.ToDouble(words[8], CultureInfo.InvariantCulture));
            }
		}
		
		/// <summary>Parses each $GPGSV string</summary>
		/// <param name="words">The array of words of the string.</param>
		private void parseGPGSV(string[] words, string infoString) {
			if (GPGSVNotifier != null) GPGSVNotifier(infoString);
			
			// fill out the satellites
            for (int i = 1; i <= 4; i++) {
            	int pos = i * 4;
            	// The last sentence of a group may hold fewer satellites, so blocks running past
            	// the array end are skipped.
            	if(words.Length - 1 >= pos + 3) {
            		if (words[pos] != "" && words[pos+1] != "" && words[pos+2] != "" && words[pos+3] != "") {
            			int pseudorandomCode = Convert.ToInt32(words[pos]);
            			int elevation = Convert.ToInt32(words[pos+1]);
            			int azimuth = Convert.ToInt32(words[pos+2]);
            			int noiseRatio = Convert.ToInt32(words[pos+3]);
            			SatelliteNotifier(pseudorandomCode, elevation, azimuth, noiseRatio);
            		}
            	}
            }
		}
		
		private void parseGPGSA(string[] words, string infoString) {
			if (GPGSANotifier != null) GPGSANotifier(infoString);
			
			// fill out the dilutions of precision
            if (words[15] != "") {
            	// PDOP, HDOP and VDOP events are raised without null checks and throw when nothing
            	// is subscribed.
            	PDOPNotifier(Convert.ToDouble(words[15], CultureInfo.InvariantCulture));
            }
            if (words[16] != "") {
            	HDOPNotifier(Convert.ToDouble(words[16], CultureInfo.InvariantCulture));
            }
            if (words[17] != "") {
            	VDOPNotifier(Convert.ToDouble(words[17], CultureInfo.InvariantCulture));
            }
		}
		
		private void parseGPGGA(string[] words, string infoString) {
			if (GPGGANotifier != null) GPGGANotifier(infoString);
			
			// fill out the gps datas
            if (words[2] != "" && words[3] != "" && words[4] != "" && words[5] != "") {
            	locationReceived(words[2], words[3], words[4], words[5]);
            }
            
      		// fill out the gps data qualtiy
      		if (words[6] != "") {
      			// Fix codes other than 1, 2 and 6, including 0, are reported as INVALID.
      			MeasurementQuality mq = MeasurementQuality.INVALID;
      			if (words[6] == "1") {
      				mq = MeasurementQuality.GPS;
      			} else if (words[6] == "2") {
      				mq = MeasurementQuality.DGPS;
      			} else if (words[6] == "6") {
      				mq = MeasurementQuality.RATED;
      			}
      			// Raised without a null check, so a subscriber is required whenever GGA is
      			// enabled.
      			MeasurementQualityNotifier(mq);
            }
            
            // fill out the number of satellites
            if (words[7] != "") {
            	if (FixedSatellitesNotifier != null) FixedSatellitesNotifier(Convert.ToInt32(words[7]));
            }
            
            // fill out the horizontal dilution of precision
            if (words[8] != "") {
            	if (HDOPNotifier != null) HDOPNotifier(Convert.ToDouble(words[8], CultureInfo.InvariantCulture));
            }
            
            // fill out the geoid height
            if (words[9] != "") {
            	if (GeoidHeightNotifier != null) {
            		GeoidHeightNotifier(Convert.ToDouble(words[9], CultureInfo.InvariantCulture));
            	}
            }
            
            // fill out the WGS 84 height: the height above the geoid plus the geoid separation
            if (words[9] != "" && words[11] != "") {
            	if (WGS84Notififer != null) WGS84Notififer(Convert.ToDouble(words[9], CultureInfo.InvariantCulture) + Convert.ToDouble(words[11], CultureInfo.InvariantCulture));
            }
		}
		
		/// <summary>Parses the time hhmmss.sss from the $GPRMC </summary>
		/// <param name="word">The string with the time hhmmss.sss</param>
		private void timeReceived(string word) {
			// Expects hhmmss.sss; the first three digits after the point are the milliseconds.
			int hh = Convert.ToInt32(word.Substring(0,2));
			int mm = Convert.ToInt32(word.Substring(2,2));
			int ss = Convert.ToInt32(word.Substring(4,2));
			int sss = 0;
			if (word.Length > 7) {
				sss = Convert.ToInt32(word.Substring(7).PadRight(3, '0').Substring(0, 3));
			}
			// Takes today's date, because this form of the time carries no date.
			DateTime dateTime = new DateTime(DateTime.Today.Year,DateTime.Today.Month,DateTime.Today.Day,hh,mm,ss,sss);
			DateTimeNotifier(dateTime.ToLocalTime());
		}
		
		/// <summary>Parses the time hhmmss.sss and the date ddmmyy from the $GPRMC </summary>
		/// <param name="word">The string with the time hhmmss.sss</param>
		private void timeReceived(string word, string date) {
			int hh = Convert.ToInt32(word.Substring(0,2));
			int mm = Convert.ToInt32(word.Substring(2,2));
			int ss = Convert.ToInt32(word.Substring(4,2));
			int sss = 0;
			if (word.Length > 7) {
				sss = Convert.ToInt32(word.Substring(7).PadRight(3, '0').Substring(0, 3));
			}
			
			int day = Convert.ToInt32(date.Substring(0,2));
			int month = Convert.ToInt32(date.Substring(2,2));
			// Two-digit years are placed in 2000 to 2099, for example "230415" gives 23 April
			// 2015.
			int year = 2000 + Convert.ToInt32(date.Substring(4,2));
			// The time is built with an unspecified kind, so ToLocalTime treats it as UTC, which
			// NMEA times are, and turns it into local time.
			DateTime dateTime = new DateTime(year,month,day,hh,mm,ss,sss);
			DateTimeNotifier(dateTime.ToLocalTime());
		}
		
		/// <summary>
		/// Builds readable degree strings, for example "4807.038","N" gives "48°07.038N".
		/// </summary>
		private void locationReceived(string latitude, string northSouth, string longitude, string eastWest) {
			
			// lat
			System.Text.StringBuilder lat = new System.Text.StringBuilder();
			lat.Append(latitude.Substring(0,2));
			lat.Append("°");
			lat.Append(latitude.Substring(2));
			lat.Append(northSouth);
			
			// lon
			System.Text.StringBuilder lon = new System.Text.StringBuilder();
			// Longitude uses three degree digits, latitude two, as the NMEA fields do.
			lon.Append(longitude.Substring(0, 3));
			lon.Append("°");
			lon.Append(longitude.Substring(3));
			lon.Append(eastWest);
			
			PositionNotifier(lat.ToString(), lon.ToString() );
		}
		#endregion
		
		#region Validation of the sentences
		
		/// <summary>Checks if a specified sentence is valid.</summary>
		/// <param name="sentence">A NMEA 0183 senetences.</param>
		/// <returns>True if the sentence is valid.</returns>
		private bool isValid(string sentence) {
			// Sentences without '*' compare the whole line with the checksum and so fail.
			return sentence.Substring(sentence.IndexOf("*") + 1) == getChecksum(sentence);
		}
		
		/// <summary>Calculates the checkusm for a
		/// specified sentnece acc. to the NMEA 0183 standard</summary>
		/// <param name="sentence">A NMEA 0183 senetences</param>
		/// <returns>The checksum</returns>
		private string getChecksum(string sentence) {
			// XOR of every character between '$' and '*'; the first character is assigned rather
			// than XORed, which gives the same result.
			byte checksum = 0; 
            foreach (char character in sentence) {
				if (character == '*')
                    break;

                if (character != '$') {
                    if (checksum == 0) {
                        checksum = Convert.ToByte(character);
                    } else {
                        checksum = (byte)(checksum ^ Convert.ToByte(character));
                    }                    
                }
            }
            // Two upper-case hex digits, matching the form a sentence carries after '*'.
            return checksum.ToString("X2");
		}
		
		#endregion
	}
}
