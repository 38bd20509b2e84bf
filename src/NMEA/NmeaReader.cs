using System.IO;

namespace Velociped_GPSTool.NMEA {
	/// <summary>
	/// Sends every line of a file, unchanged and in order, to the subscribers of _gpsInfoReceived.
	/// </summary>
	public class NmeaReader {
		
		public event GPSInfoReceived _gpsInfoReceived;
		
		/// <summary>
		/// Reads a specified file and inform all interested classes.
		/// The file has to be provided as NMEA files
		/// </summary>
		/// <param name="filePath"></param>
		public void Process(string filePath) {
			
			// open the file containing the data that you want to read; it is closed even when a
			// subscriber throws
			using TextReader reader = new StreamReader(filePath);

    		// a loop that reads the file's data one line at a time
   			string line = reader.ReadLine();
    		while (line != null) {
        		if (_gpsInfoReceived != null) _gpsInfoReceived(line);
        		line = reader.ReadLine();
    		}
		}
	}
}
