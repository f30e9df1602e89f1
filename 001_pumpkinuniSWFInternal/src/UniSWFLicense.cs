/*
 * Reports a fixed non-Pro license state and holds a Pro-required message.
 */
using UnityEngine;

namespace pumpkin.uniSWFInternal
{
	public class UniSWFLicense 
	{
		public static string PRO_WARNING_STR = "uniSWF Pro required";
		
		public static bool isPro() {
			// Hard-coded, so every caller checking for Pro gets false.
			return false;
		}
		

	}
}
