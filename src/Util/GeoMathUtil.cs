using System;

namespace Velociped_GPSTool.Util {
	
	public class GeoMathUtil {
		
		/// <summary>
		/// Equatorial radius in meters, used for every degree-to-meter conversion below.
		/// </summary>
		public static readonly double RADIUS_EQUATOR = 6378137.0;
		public static readonly double CIRCUMFERENCE_EQUATOR = RADIUS_EQUATOR*2*Math.PI;
		/// <summary>
		/// About 111319.5 meters per degree along a great circle of the equator.
		/// </summary>
		public static readonly double M_PER_DEGREE = CIRCUMFERENCE_EQUATOR/360;
		public static readonly double M_PER_RADIAN = CIRCUMFERENCE_EQUATOR/(2*Math.PI);
		
		/// <summary>The precision</summary>
    	public static readonly double EPSILON = 1e-15;
    	/// <summary>
    	/// Tolerance used by the two-argument approximatelyEqual.
    	/// </summary>
    	public static readonly double EQUAL_EPSILON = 1e-10;
		
  		/// <summary>
    	/// Returns the distance in meters calculated from to another location.
    	/// </summary>
    	/// <param name="latitude1">The latitude about point 1</param>
    	/// <param name="longitude1">The longitude about point 1</param>
    	/// <param name="latitude2">The latitude about point 2</param>
    	/// <param name="longitude2">The longitude about point 2</param>
    	/// <returns></returns>
    	public static double distance(double latitude1, double longitude1, double latitude2, double longitude2)
    	{
        	// Treats the earth as a sphere of RADIUS_EQUATOR, so one degree of arc is always
        	// M_PER_DEGREE meters.
        	double degrees = distanceDegrees(latitude1, longitude1, latitude2, longitude2);
        	return degrees*M_PER_DEGREE;
    	}
    	
    	/// <summary>
    	/// A simple calculation based of the Pythagorean theorem.
    	/// </summary>
    	/// <param name="latitude1">The latitude about point 1</param>
    	/// <param name="longitude1">The longitude about point 1</param>
    	/// <param name="altitude1">The altitude about point 1</param>
    	/// <param name="latitude2">The latitude about point 2</param>
    	/// <param name="longitude2">The longitude about point 2</param>
    	/// <param name="altitude2">The altitude about point 2</param>
    	/// <returns></returns>
    	public static double realDistance(double latitude1, double longitude1, double altitude1, double latitude2,double longitude2, double altitude2) {
        	// The ground distance and the altitude difference are the two legs; altitudes must be
        	// in meters for the sum to make sense.
        	double dis = distance(latitude1, longitude1, latitude2, longitude2);
        	double hDif = altitude1 - altitude2;
 
        	double h1 = Math.Pow(dis,2);
        	double h2 = Math.Pow(hDif,2);
        	double rDis = h1 + h2 ;
        	return Math.Sqrt(rDis);
    	}
    	
    	/// <summary>
    	/// Inputs and result are in degrees; the result is the central angle, between 0 and 180.
    	/// </summary>
    	public static double distanceDegrees(double latitude1, double longitude1, double latitude2, double longitude2)
    	{
        	double radians = distanceRadians(MathUtil.ToRadians(latitude1), MathUtil.ToRadians(longitude1), MathUtil.ToRadians(latitude2), MathUtil.ToRadians(longitude2));
        	return MathUtil.ToDegrees(radians);
    	}
    	
    	/// <summary>
    	/// Haversine form in radians, which stays accurate for the short distances between track
    	/// points.
    	/// </summary>
    	public static double distanceRadians(double latitude1, double longitude1, double latitude2, double longitude2)
    	{	
        	//see http://mathforum.org/library/drmath/view/51879.html
        	double a = Math.Sin((latitude2 - latitude1)/2);
        	double b = Math.Sin((longitude2 - longitude1)/2);
        	// Rounding can push d slightly above 1 for near-antipodal points, and then Asin
        	// returns NaN.
        	double d = Math.Sqrt(a*a + Math.Cos(latitude2)*Math.Cos(latitude1)*b*b);
        	return 2 * Math.Asin(d);
    	}
    	
    	/// <summary>
    	/// Atan2 returns -180 to 180; this maps the course onto 0 to 360, for example -90 becomes
    	/// 270.
    	/// </summary>
    	public static double courseDegrees(double latitude1, double longitude1, double latitude2, double longitude2)
    	{
        	double degrees = MathUtil.ToDegrees(courseRadians(MathUtil.ToRadians(latitude1), MathUtil.ToRadians(longitude1), MathUtil.ToRadians(latitude2), MathUtil.ToRadians(longitude2)));
        	
        	if (degrees < 0) return 360 + degrees;
        	return degrees;
    	}
    	
    	public static double courseRadians(double latitude1, double longitude1, double latitude2, double longitude2)
    	{
        	// At a pole the cosine is zero and every direction is the same meridian, so Atan2
        	// cannot give a course.
        	if (Math.Abs(Math.Cos(latitude1)) < EPSILON)
        	{
            	if (latitude1 > 0)
                	return Math.PI; //Starting at the north pole, so the course is pi
            	else
                	return 0; //Starting at the south pole, so the course is 0
        	}
        	double a = longitude2 - longitude1; //Difference in longitude
        	double b = Math.Cos(latitude2);
        	// Initial great-circle course measured from north, in the range -pi to pi.
        	return Math.Atan2(b*Math.Sin(a), Math.Cos(latitude1)*Math.Sin(latitude2) - Math.Sin(latitude1)*b*Math.Cos(a));
    	}
    	
    	public static bool approximatelyEqual(double a, double b)
    	{
  			return approximatelyEqual(a, b, EQUAL_EPSILON);
    	}
    	
    	/// <summary>
    	/// The bound is absolute, not relative, so it suits values near the scale of the epsilon.
    	/// </summary>
    	public static bool approximatelyEqual(double a, double b, double epsilon)
    	{
        	return Math.Abs(a - b) <= epsilon;
    	}
	}
}
