using System;

namespace Velociped_GPSTool.Util {
	
	/// <summary>
	/// Mathematical utilities, which convert between degrees and radians
	/// </summary>
	public class MathUtil {
  
    	/// <summary>
    	/// Example: Math.PI gives 180.0.
    	/// </summary>
    	public static double ToDegrees(double angrad) {
        	return angrad * 180.0 / Math.PI;
    	}
  
    	public static double ToRadians(double angdeg) {
        	return angdeg / 180.0 * Math.PI;
    	}
	}
}
