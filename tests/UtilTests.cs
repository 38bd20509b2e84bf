/*
 * Checks the shared logger and the geographic and numeric helpers with fixed inputs whose results
 * can be worked out by hand.
 */
using System;
using System.IO;
using Velociped_GPSTool.Util;
using Xunit;

namespace Velociped_GPSTool.Tests {
	public class UtilTests {
		
		[Fact]
		public void LoggerWritesToLogFileInPersonalFolder() {
			// A fresh Guid makes the message unique, so lines left in the appended log file from
			// earlier runs cannot match it.
			string message = "test message " + Guid.NewGuid();
			Assert.Same(LoggerUtil.Singleton, LoggerUtil.Singleton);
			LoggerUtil.Singleton.LogInfo(message);
			string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "log.txt");
			Assert.Contains(message + Environment.NewLine, File.ReadAllText(path));
		}
		
		[Fact]
		public void DistanceOfOneDegreeOnEquator() {
			// Points one degree apart on the equator are M_PER_DEGREE metres apart, to six decimal
			// places.
			Assert.Equal(GeoMathUtil.M_PER_DEGREE, GeoMathUtil.distance(0, 0, 0, 1), 6);
		}
		
		[Fact]
		public void RealDistanceAddsAltitudeDifference() {
			// 0.0001 degrees on the equator and a height of 15 metres
			double ground = GeoMathUtil.distance(0, 0, 0, 0.0001);
			// Altitudes 10 and 25 differ by 15, and 15 squared is 225, so the real distance is the
			// hypotenuse over the ground distance.
			Assert.Equal(Math.Sqrt(ground * ground + 225), GeoMathUtil.realDistance(0, 0, 10, 0, 0.0001, 25), 9);
		}
		
		[Fact]
		public void CourseDegreesMapsOntoZeroTo360() {
			Assert.Equal(90, GeoMathUtil.courseDegrees(0, 0, 0, 1), 9);
			// A westward course of -90 is mapped to 270.
			Assert.Equal(270, GeoMathUtil.courseDegrees(0, 0, 0, -1), 9);
		}
		
		[Fact]
		public void CourseRadiansFromThePoles() {
			// Here the latitude is given in radians. From the north pole every course is π, due
			// south, and from the south pole it is 0.
			Assert.Equal(Math.PI, GeoMathUtil.courseRadians(Math.PI / 2, 0, 0, 1));
			Assert.Equal(0, GeoMathUtil.courseRadians(-Math.PI / 2, 0, 0, 1));
		}
		
		[Fact]
		public void ApproximatelyEqualAtAndPastItsBound() {
			// The bound is inclusive. The default tolerance lies between 1e-11 and 1e-9.
			Assert.True(GeoMathUtil.approximatelyEqual(1, 1.5, 0.5));
			Assert.False(GeoMathUtil.approximatelyEqual(1, 1.5000001, 0.5));
			Assert.True(GeoMathUtil.approximatelyEqual(1, 1 + 1e-11));
			Assert.False(GeoMathUtil.approximatelyEqual(1, 1 + 1e-9));
		}
		
		[Fact]
		public void ConvertsBetweenDegreesAndRadians() {
			Assert.Equal(180, MathUtil.ToDegrees(Math.PI));
			Assert.Equal(Math.PI, MathUtil.ToRadians(180));
		}
		
		[Fact]
		public void StrToByteArrayGivesOneByteACharacter() {
			// é has no single-byte ASCII form and becomes 63, the question mark, so each character
			// gives exactly one byte.
			Assert.Equal(new byte[] { 65, 63, 98 }, StringUtil.StrToByteArray("A\u00e9b"));
		}
	}
}
