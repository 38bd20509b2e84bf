/*
 * Six condition values, each a distinct bit, combinable with bitwise OR.
 */
namespace Velociped_GPSTool.Data {
	public enum Condition {
		FIT = 1 << 0,
		MOTIVATED = 1 << 1,
		FRESH = 1 << 2,
		EXHAUSTED = 1 << 3,
		SPIRITLESS = 1 << 4,
		TIRED = 1 << 5
	}
}
