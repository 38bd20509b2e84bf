using Velociped_GPSTool.NMEA;
using Velociped_GPSTool.Util;

namespace Velociped_GPSTool.Example {
	
	/// <summary>
	/// Reads the NMEA file named by the first argument and logs each complete point.
	/// </summary>
	public class Program {
		
		public static void Main(string[] args) {
			NmeaReader reader = new NmeaReader();
			GPSProcessor processor = new GPSProcessor(new NmeaInterpreter(reader));
			processor.GPSDataReceived += new GPSDataReceived(logPoint);
			reader.Process(args[0]);
		}
		
		private static void logPoint(PointMeasurement point) {
			LoggerUtil.Singleton.LogInfo(point.ToString());
		}
	}
}
