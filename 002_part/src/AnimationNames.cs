/*
 * Supplies the string names the game uses for animation labels and visual options, plus static
 * tables of two-string pairs such as {"shoeL", "trim"} or {"armUR", "sleeve"}. Each table is a
 * jagged String array assigned to a UnityScript.Lang.Array field, and its order is kept as
 * written. The const strings are compiled into every place that reads them. The static String
 * fields and the non-readonly tables are read at run time and can be reassigned.
 */
using System;
using UnityEngine;

[Serializable]
public partial class AnimationNames {
	public const string wait = "wait";
	public const string runLeft = "runLeft";
	public const string runRight = "runRight";
	public const string runForward = "runForward";
	public const string runBackward = "runBackward";
	public const string forehand = "forehand";
	public const string backhand = "backhand";
	public const string smash = "smash";
	/// <summary>
	/// A one-pair table, so callers walking it see exactly one entry.
	/// </summary>
	public static readonly UnityScript.Lang.Array hat = new String[][] {
			new String[] {
		"hat",
		"content"
		}
	};
	public static readonly UnityScript.Lang.Array hairFemale = new String[][] {
			new String[] {
		"hair",
		"content"
		}
	};
	/// <summary>
	/// Unlike hairFemale, this table has two pairs, with "mullet" listed after "hair".
	/// </summary>
	public static readonly UnityScript.Lang.Array hairMale = new String[][] {
			new String[] {
		"hair",
		"content"
		}
		, 
			new String[] {
		"mullet",
		"content"
		}
	};
	public const string prepareServe = "prepareServe";
	public const string prepareForehand = "prepareForehand";
	public const string prepareBackhand = "prepareBackhand";
	public const string prepareSmash = "prepareSmash";
	public const string toss = "toss";
	/// <summary>
	/// The value is "lost", not the field's name, and pointWon below is "won". Code that matches on
	/// these labels must use the values.
	/// </summary>
	public const string pointLost = "lost";
	public const string pointWon = "won";
	public const string matchLost = "matchLost";
	public const string matchWon = "matchWon";
	public const string runRightDiagonal = "runRightDiagonal";
	public const string runLeftDiagonal = "runLeftDiagonal";
	public const string ponytail = "ponytail";
	public const string @short = "short";
	public const string medium = "medium";
	public const string mullet = "mullet";
	public const string spiky = "spiky";
	public const string curly = "curly";
	public const string bald = "bald";
	public const string bun = "bun";
	public const string plait = "plait";
	public const string big = "big";
	public const string cap = "cap";
	public const string visor = "visor";
	public const string band = "band";
	public const string none = "none";
	/// <summary>
	/// The highlight and lowlight tables name the same first string and differ in the second:
	/// "highlight"/"lowlight" for the racquet, "base"/"trim" for each shoe.
	/// </summary>
	public static readonly UnityScript.Lang.Array racquetHighlight = new String[][] {
			new String[] {
		"racket",
		"highlight"
		}
	};
	public static readonly UnityScript.Lang.Array racquetLowlight = new String[][] {
			new String[] {
		"racket",
		"lowlight"
		}
	};
	public static readonly UnityScript.Lang.Array shoeLHighlight = new String[][] {
			new String[] {
		"shoeL",
		"base"
		}
	};
	public static readonly UnityScript.Lang.Array shoeLLowlight = new String[][] {
			new String[] {
		"shoeL",
		"trim"
		}
	};
	public static readonly UnityScript.Lang.Array shoeRHighlight = new String[][] {
			new String[] {
		"shoeR",
		"base"
		}
	};
	public static readonly UnityScript.Lang.Array shoeRLowlight = new String[][] {
			new String[] {
		"shoeR",
		"trim"
		}
	};
	/// <summary>
	/// Thirteen pairs, every one ending in "content" except head ("face") and neck ("neck").
	/// </summary>
	public static readonly UnityScript.Lang.Array skinFemale = new String[][] {
			new String[] {
		"body",
		"content"
		}
		, 
			new String[] {
		"head",
		"face"
		}
		, 
			new String[] {
		"neck",
		"neck"
		}
		, 
			new String[] {
		"armUR",
		"content"
		}
		, 
			new String[] {
		"armLR",
		"content"
		}
		, 
			new String[] {
		"armUL",
		"content"
		}
		, 
			new String[] {
		"armLL",
		"content"
		}
		, 
			new String[] {
		"handL",
		"content"
		}
		, 
			new String[] {
		"handR",
		"content"
		}
		, 
			new String[] {
		"legTopL",
		"content"
		}
		, 
			new String[] {
		"legBottomL",
		"content"
		}
		, 
			new String[] {
		"legTopR",
		"content"
		}
		, 
			new String[] {
		"legBottomR",
		"content"
		}
	};
	/// <summary>
	/// Not readonly, so it can be replaced at run time. It has fourteen pairs: it adds "vneck", and
	/// the upper arms and upper legs pair with "armSkin" and "skin" instead of "content".
	/// </summary>
	public static UnityScript.Lang.Array skinMale = new String[][] {
			new String[] {
		"body",
		"content"
		}
		, 
			new String[] {
		"head",
		"face"
		}
		, 
			new String[] {
		"neck",
		"neck"
		}
		, 
			new String[] {
		"vneck",
		"content"
		}
		, 
			new String[] {
		"armUR",
		"armSkin"
		}
		, 
			new String[] {
		"armLR",
		"content"
		}
		, 
			new String[] {
		"armUL",
		"armSkin"
		}
		, 
			new String[] {
		"armLL",
		"content"
		}
		, 
			new String[] {
		"handL",
		"content"
		}
		, 
			new String[] {
		"handR",
		"content"
		}
		, 
			new String[] {
		"legTopL",
		"skin"
		}
		, 
			new String[] {
		"legBottomL",
		"content"
		}
		, 
			new String[] {
		"legTopR",
		"skin"
		}
		, 
			new String[] {
		"legBottomR",
		"content"
		}
	};
	/// <summary>
	/// This table and the three after it are static but not readonly, unlike the tables above, so
	/// any code can reassign them.
	/// </summary>
	public static UnityScript.Lang.Array kitFemale = new String[][] {
			new String[] {
		"shirt",
		"content"
		}
		, 
			new String[] {
		"dressA",
		"content"
		}
		, 
			new String[] {
		"dressB",
		"content"
		}
		, 
			new String[] {
		"dressC",
		"content"
		}
	};
	/// <summary>
	/// A single pair, read separately from kitFemale.
	/// </summary>
	public static UnityScript.Lang.Array kit2Female = new String[][] {
			new String[] {
		"dressDetail",
		"content"
		}
	};
	/// <summary>
	/// The two sleeve pairs name the same upper-arm parts that skinMale pairs with "armSkin".
	/// </summary>
	public static UnityScript.Lang.Array kitMale = new String[][] {
			new String[] {
		"shirt",
		"content"
		}
		, 
			new String[] {
		"armUR",
		"sleeve"
		}
		, 
			new String[] {
		"armUL",
		"sleeve"
		}
	};
	/// <summary>
	/// The leg pairs use "shortsleg" on the same upper-leg parts that skinMale pairs with "skin".
	/// </summary>
	public static UnityScript.Lang.Array kit2Male = new String[][] {
			new String[] {
		"shorts",
		"content"
		}
		, 
			new String[] {
		"legTopL",
		"shortsleg"
		}
		, 
			new String[] {
		"legTopR",
		"shortsleg"
		}
	};
	public static String serveOnly = "serveOnly";
    public static String @long = "long";
}
