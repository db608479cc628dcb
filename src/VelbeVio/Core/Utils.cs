/*
 * Supplies the Resources path prefix that EvviRelLocale puts before locale file names.
 */
namespace VelbeVio.Core {
public class Utils {
	public Utils () {
	}

	public static string GetDefaultDir(){
		return "Strings/";
	}
}
}
