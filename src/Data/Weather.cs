/*
 * Six weather values, each a distinct bit, so bitwise OR can combine them.
 */
namespace Velociped_GPSTool.Data {
	public enum Weather {
		SUNNY = 1 << 0,
		RAINY = 1 << 1,
		CLOUDY = 1 << 2,
		WARM = 1 << 3,
		CHILLY = 1 << 4,
		COLD = 1 << 5
	}
}
