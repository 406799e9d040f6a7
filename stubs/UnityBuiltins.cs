// Replacement for UnityScript's built-in parseFloat/parseInt, for the argument types PlayCode
// passes: a number to float, and a double to int by truncation.
namespace UnityScript.Lang {

	public static class UnityBuiltins {
		public static float parseFloat(int value){
			return value;
		}

		public static int parseInt(double value){
			return (int)value;
		}
	}
}
