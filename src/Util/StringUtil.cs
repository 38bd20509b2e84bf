/*
 * Converts a string to ASCII bytes; non-ASCII characters become '?'.
 */
using System.Text;

namespace Velociped_GPSTool.Util {
	public class StringUtil {
		
		public static byte[] StrToByteArray(string str) {
            ASCIIEncoding encoding = new ASCIIEncoding(); 
            return encoding.GetBytes(str);
        }
	}
}
