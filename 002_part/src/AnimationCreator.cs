/*
 * Turns player animations stored as symbols in an SWF into per-action frame sequences that match
 * one player's look. createAnimations walks the fixed action list and asks getAnimation for the
 * symbol that fits the court side, gender, handedness, backhand style and celebration level. It
 * then hands each clip to convertClipToBitmaps, which steps through every frame. On each frame
 * that method recolours hair, skin, kit, racquet and shoes through configureAnimation and
 * colourClips, then scales and positions the clip and records a timed frame with its offset. The
 * results come back in a Hashtable keyed by action name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

using pumpkin.swf;

[System.Serializable]


public class AnimationCreator
{
    
	private string animationsPath = "flas/stplayersandshoes.swf";
	/// <summary>
	/// Set by the constructor to the SWF path plus a colon; getAnimation appends a symbol name to
	/// it to form each clip's full symbol path.
	/// </summary>
	private string animationsSymbolPath;
	/// <summary>
	/// Actions that createAnimations builds, in this order; each is a key of the returned Hashtable
	/// and needs a case in every switch of getAnimation, which yields null for a name it does not
	/// handle.
	/// </summary>
	private Array names = new Array(
		"wait",
		"runLeft",
		"runRight",
		"runForward",
		"runBackward",
		"forehand",
		"backhand",
		"smash",
		"prepareServe",
		"prepareForehand",
		"prepareBackhand",
		"prepareSmash",
		"toss",
		"won",
		"lost",
		"matchWon",
		"matchLost",
		"runRightDiagonal",
		"runLeftDiagonal"
	);
	
	
	/// <summary>
	/// Frames per second used to turn frame numbers into times: at 30, frame 31 starts at 1.0
	/// second and a 45-frame clip lasts 1.5 seconds.
	/// </summary>
	private double frameRate = 30;
	
	// scale
	private double scaleNear = .298f * (2 + float.Parse(ScreenSize.scale.ToString())/(ScreenSize.scale > 0.5f ? (ScreenSize.scale >= 2? 3.5f : 2) : 1));
	/// <summary>
	/// Like scaleNear above, this is a base factor times 2 plus the screen scale (parsed back from
	/// its string form) divided by 1 up to 0.5, by 2 above 0.5 and by 3.5 from 2 up. At screen
	/// scale 1 the bracket is 2.5, giving 0.63 here and 0.745 for the near player; at scale 2 it is
	/// about 2.571, giving about 0.648 here.
	/// </summary>
	private double scaleFar = .252f * (2 + float.Parse(ScreenSize.scale.ToString())/(ScreenSize.scale > 0.5f ? (ScreenSize.scale >= 2? 3.5f : 2) : 1));
	
	
	public pumpkin.display.MovieClip movieClip = new pumpkin.display.MovieClip();
	
	public TextureManager textureManager = new TextureManager();


	public AnimationCreator()
	{
		// With the colon already in place, getAnimation only has to append the symbol name.
		animationsSymbolPath = animationsPath + ":";
	}

	/// <summary>
	/// Builds one BitmapFrames per entry of names and returns them keyed by action name. courtSide
	/// 1 selects the far-court symbols and scaleFar; any other value selects near-court symbols and
	/// scaleNear. celebrationLevel only matters for matchWon and matchLost, where 2 picks the major
	/// variants. Every call builds new clips through getAnimation.
	/// </summary>
	public virtual Hashtable createAnimations( PlayerConfig config,  Racquet racquet,  int courtSide,  int celebrationLevel)
	{
		Hashtable bitmapFramesByAction = new Hashtable();
		for (int i = 0; i < names.length; i++)
		{
			string name = (string)names[i];
			
			
			pumpkin.display.MovieClip animation = getAnimation(config, courtSide, name, celebrationLevel);
			
			// This test has to agree with getAnimation: side 1 means far symbols and the smaller
			// scaleFar.
			bitmapFramesByAction[name] = convertClipToBitmaps(animation, config, racquet, courtSide != 1? scaleNear : scaleFar);
		}
		return bitmapFramesByAction;
	}

	/// <summary>
	/// Samples every frame of clip into a BitmapFrames. Each frame is recoloured and given a scale
	/// matrix, and its record keeps the start time plus the scaled left and top of its bounds, so
	/// frames with differing extents keep their placement. The clip itself is attached to the
	/// result, left on its last frame.
	/// </summary>
	private BitmapFrames convertClipToBitmaps( pumpkin.display.MovieClip clip,  PlayerConfig config,  Racquet racquet, double scale)
	{
		pumpkin.geom.Matrix dm = new pumpkin.geom.Matrix((float) scale, 0, 0, (float) scale, 0, 0);
		// Left-handed players are drawn mirrored: a negative horizontal scale flips the clip
		// around its own origin. getAnimation separately swaps the left and right run symbols for
		// such players.
		if (config.leftHanded)
		{
			dm.a = (float) -scale;

		}

		pumpkin.geom.Rectangle bounds = null;
		int width,  height;
		double left,  top,  prevLeft,  prevTop;
		BitmapFrame frame = null;
		List<BitmapFrame> frames = new  List<BitmapFrame>();
		uint length = (uint)clip.totalFrames;
		// Frames are numbered from 1, so the loop runs from 1 to totalFrames inclusive; a clip
		// with no frames yields an empty list and zero duration.
		for (int i = 1; i <= (int)length; i++)
		{
			clip.gotoAndStop(i);

			// configureAnimation looks the named children up afresh, so calling it after each jump
			// covers whatever children the current frame holds.
			configureAnimation(clip, config, racquet);
			bounds = clip.getBounds(clip);
			// Adding 1 before truncating to int rounds fractional sizes up, e.g. 120.4 wide at
			// scale 0.5 gives 60.2 + 1, which becomes 61.
			width = (int)(bounds.width * scale + 1);
			height = (int)(bounds.height * scale + 1);
			// After mirroring, the right edge of the bounds becomes the leftmost point, hence
			// -right. At scale 0.5 with bounds from -20 to 30, left is -10 for a right-handed
			// player and -15 for a left-handed one.
			left = (!config.leftHanded? bounds.left : -bounds.right) * scale;
			top = bounds.top * scale;
			// Translating by -left and -top moves the scaled bounds' top-left corner to the
			// origin; in the example above tx becomes 10 or 15, and the offset itself is stored in
			// the BitmapFrame.
			dm.tx = (float) -left;
			dm.ty = (float) -top;
			
			clip.setMatrix(dm);
			
			clip.x = 0;
			clip.y = 0;

			// Times start at zero: frame 1 begins at 0 and frame i at (i - 1) / frameRate seconds.
			frame = new BitmapFrame((i - 1) / frameRate, clip.getCurrentFrame(), left, top);
			
			frames.Add(frame);
			prevLeft = left;
			prevTop = top;
		}
		// Duration is frame count over frameRate, e.g. 45 frames give 1.5 seconds, so the last
		// frame starts one interval before the end.
		BitmapFrames bitmapFrames = new BitmapFrames(frames, (int) length / frameRate);
		bitmapFrames.movieClip = clip;
		
		return bitmapFrames;
	}
	
	/// <summary>
	/// Applies the player's appearance to the clip's current frame. hair and mullet jump to the
	/// frame named by hairStyle, and hat to the one named by headGear; any of them absent on this
	/// frame is skipped. Colour paths come from AnimationNames and are split by gender for hair,
	/// skin and kit. Racquet colours come from racquet, and both shoes share the same high and low
	/// colours.
	/// </summary>
	private void configureAnimation( pumpkin.display.MovieClip clip,  PlayerConfig config,  Racquet racquet)
	{
		
		pumpkin.display.MovieClip hair = clip.getChildByName("hair") as pumpkin.display.MovieClip;
		if (hair != null) hair.gotoAndStop(config.hairStyle);
		pumpkin.display.MovieClip mullet = clip.getChildByName("mullet") as pumpkin.display.MovieClip;
		if (mullet != null) mullet.gotoAndStop(config.hairStyle);
		pumpkin.display.MovieClip hat = clip.getChildByName("hat") as pumpkin.display.MovieClip;
		if (hat != null) hat.gotoAndStop(config.headGear);
		
		// When headGear is "none" the hat paths are left uncoloured, whatever hatColour holds.
		if (config.headGear != "none") colourClips(clip, AnimationNames.hat, config.hatColour);
		

		if (config.female)
		{
			colourClips(clip, AnimationNames.hairFemale, config.hairColour);
			colourClips(clip, AnimationNames.skinFemale, config.skinColour);
			colourClips(clip, AnimationNames.kitFemale, config.kitColour);
			colourClips(clip, AnimationNames.kit2Female, config.kitSecondaryColour);
		}
		else
		{
			colourClips(clip, AnimationNames.hairMale, config.hairColour);
			colourClips(clip, AnimationNames.skinMale, config.skinColour);
			colourClips(clip, AnimationNames.kitMale, config.kitColour);
			colourClips(clip, AnimationNames.kit2Male, config.kitSecondaryColour);
		}

		colourClips(clip, AnimationNames.racquetHighlight, racquet.highlightColour);
		colourClips(clip, AnimationNames.racquetLowlight, racquet.lowlightColour);
		colourClips(clip, AnimationNames.shoeLHighlight, config.shoeHighColour);
		colourClips(clip, AnimationNames.shoeLLowlight, config.shoeLowColour);
		colourClips(clip, AnimationNames.shoeRHighlight, config.shoeHighColour);
		colourClips(clip, AnimationNames.shoeRLowlight, config.shoeLowColour);
	}

	/// <summary>
	/// Each entry of children is a two-item Array: the name of a direct child of root, then the
	/// name of a clip inside that child. Only the second-level clip gets colour as its
	/// colorTransform. If either level is missing, the entry is skipped without error; for shoeL
	/// and shoeR paths, a debug line also names the symbol, the path and which level was absent.
	/// </summary>
	private void colourClips( pumpkin.display.MovieClip root,  Array children,  Color colour)
	{
		for (int i = 0; i < children.length; i++)
		{
			Array childPath = (Array)children[i];
			pumpkin.display.MovieClip child = root.getChildByName((string)childPath[0]) as pumpkin.display.MovieClip;
			
			if((string)childPath[0] == "shoeL" || (string)childPath[0] == "shoeR"){
				if(child == null){
					UnityEngine.Debug.Log(root.getSymbolName() + " first => " +childPath[0] + " => " +childPath[1]);
				}
			}
			
			if (child != null)
			{
				pumpkin.display.MovieClip subchild = child.getChildByName((string)childPath[1]) as pumpkin.display.MovieClip;
				if((string)childPath[0] == "shoeL" || (string)childPath[0] == "shoeR"){
					if(subchild == null){
						UnityEngine.Debug.Log(root.getSymbolName() + " second => " +childPath[0] + " => " +childPath[1]);
					}
				}
			
				if (subchild != null)
				{
				
					subchild.colorTransform = colour;

					
				}
			}
		}
	}

	/// <summary>
	/// Maps an action name to a new clip built from an SWF symbol. courtSide 1 uses Far symbols and
	/// any other value uses Near. Left-handed players get the left and right runs and the two
	/// diagonals swapped, matching the mirroring in convertClipToBitmaps. twoHandedBackhand selects
	/// the variants ending in 2 for backhand and prepareBackhand. For matchWon and matchLost,
	/// celebrationLevel 2 gives Major and any other value gives Minor.
	/// </summary>
	private pumpkin.display.MovieClip getAnimation(PlayerConfig config, int courtSide, string name, int celebrationLevel)
	{
		if (courtSide == 1)
		{
			if (config.female)
			{
				switch (name)
				{
					case "wait":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleFarWait");

					case "runLeft":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.leftHanded ? "FemaleFarRunLeft" : "FemaleFarRunRight"));

					case "runRight":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.leftHanded ? "FemaleFarRunRight" : "FemaleFarRunLeft"));

					case "runForward":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleFarRunForward");

					case "runBackward":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleFarRunBackward");

					case "forehand":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleFarForehand");

					case "backhand":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.twoHandedBackhand ? "FemaleFarBackhand1" : "FemaleFarBackhand2"));

					case "smash":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleFarSmash");

					case "prepareServe":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleFarPrepareServe");

					case "prepareForehand":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleFarPrepareForehand");

					case "prepareBackhand":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.twoHandedBackhand ? "FemaleFarPrepareBackhand1" : "FemaleFarPrepareBackhand2"));

					case "prepareSmash":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleFarPrepareSmash");

					case "toss":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleFarToss");

					case "won":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleFarWon");

					case "lost":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleFarLost");

					case "matchWon":
						return celebrationLevel == 2 ? new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleFarWonMajor") : new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleFarWonMinor");
						
					case "matchLost":
						return celebrationLevel == 2 ? new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleFarLostMajor") : new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleFarLostMinor");

					case "runRightDiagonal":
						// Far-court diagonals use the 135 and 225 symbols, and the pair is swapped
						// for left-handed players just like the straight runs.
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.leftHanded ? "FemaleFarRun135" : "FemaleFarRun225"));

					case "runLeftDiagonal":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.leftHanded ? "FemaleFarRun225" : "FemaleFarRun135"));
				}
			}
			else
			{
				switch (name)
				{
					case "wait":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleFarWait");

					case "runLeft":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.leftHanded ? "MaleFarRunLeft" : "MaleFarRunRight"));

					case "runRight":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.leftHanded ? "MaleFarRunRight" : "MaleFarRunLeft"));

					case "runForward":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleFarRunForward");

					case "runBackward":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleFarRunBackward");

					case "forehand":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleFarForehand");

					case "backhand":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.twoHandedBackhand ? "MaleFarBackhand1" : "MaleFarBackhand2"));

					case "smash":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleFarSmash");

					case "prepareServe":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleFarPrepareServe");

					case "prepareForehand":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleFarPrepareForehand");

					case "prepareBackhand":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.twoHandedBackhand ? "MaleFarPrepareBackhand1" : "MaleFarPrepareBackhand2"));

					case "prepareSmash":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleFarPrepareSmash");

					case "toss":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleFarToss");

					case "won":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleFarWon");

					case "lost":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleFarLost");

					case "matchWon":
						return celebrationLevel == 2 ? new pumpkin.display.MovieClip(animationsSymbolPath + "MaleFarWonMajor") : new pumpkin.display.MovieClip(animationsSymbolPath + "MaleFarWonMinor");
						
					case "matchLost":
						return celebrationLevel == 2 ? new pumpkin.display.MovieClip(animationsSymbolPath + "MaleFarLostMajor") : new pumpkin.display.MovieClip(animationsSymbolPath + "MaleFarLostMinor");

					case "runRightDiagonal":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.leftHanded ? "MaleFarRun135" : "MaleFarRun225"));

					case "runLeftDiagonal":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.leftHanded ? "MaleFarRun225" : "MaleFarRun135"));
				}
			}
		}
		else
		{
			if (config.female)
			{
				switch (name)
				{
					case "wait":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleNearWait");

					case "runLeft":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.leftHanded ? "FemaleNearRunLeft" : "FemaleNearRunRight"));

					case "runRight":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.leftHanded ? "FemaleNearRunRight" : "FemaleNearRunLeft"));

					case "runForward":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleNearRunForward");

					case "runBackward":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleNearRunBackward");

					case "forehand":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleNearForehand");

					case "backhand":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.twoHandedBackhand ? "FemaleNearBackhand1" : "FemaleNearBackhand2"));

					case "smash":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleNearSmash");

					case "prepareServe":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleNearPrepareServe");

					case "prepareForehand":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleNearPrepareForehand");

					case "prepareBackhand":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.twoHandedBackhand ? "FemaleNearPrepareBackhand1" : "FemaleNearPrepareBackhand2"));

					case "prepareSmash":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleNearPrepareSmash");

					case "toss":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleNearToss");

					case "won":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleNearWon");

					case "lost":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleNearLost");

					case "matchWon":
						return celebrationLevel == 2 ? new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleNearWonMajor") : new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleNearWonMinor");

					case "matchLost":
						return celebrationLevel == 2 ? new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleNearLostMajor") : new pumpkin.display.MovieClip(animationsSymbolPath + "FemaleNearLostMinor");

					case "runRightDiagonal":
						// Near-court diagonals use the 315 and 45 symbols instead of the far
						// court's 135 and 225.
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.leftHanded ? "FemaleNearRun315" : "FemaleNearRun45"));

					case "runLeftDiagonal":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.leftHanded ? "FemaleNearRun45" : "FemaleNearRun315"));
				}
			}
			else
			{
				switch (name)
				{
					case "wait":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleNearWait");

					case "runLeft":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.leftHanded ? "MaleNearRunLeft" : "MaleNearRunRight"));

					case "runRight":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.leftHanded ? "MaleNearRunRight" : "MaleNearRunLeft"));

					case "runForward":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleNearRunForward");

					case "runBackward":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleNearRunBackward");

					case "forehand":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleNearForehand");

					case "backhand":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.twoHandedBackhand ? "MaleNearBackhand1" : "MaleNearBackhand2"));

					case "smash":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleNearSmash");

					case "prepareServe":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleNearPrepareServe");

					case "prepareForehand":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleNearPrepareForehand");

					case "prepareBackhand":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.twoHandedBackhand ? "MaleNearPrepareBackhand1" : "MaleNearPrepareBackhand2"));

					case "prepareSmash":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleNearPrepareSmash");

					case "toss":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleNearToss");

					case "won":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleNearWon");

					case "lost":
						return new pumpkin.display.MovieClip(animationsSymbolPath + "MaleNearLost");

					case "matchWon":
						return celebrationLevel == 2 ? new pumpkin.display.MovieClip(animationsSymbolPath + "MaleNearWonMajor") : new pumpkin.display.MovieClip(animationsSymbolPath + "MaleNearWonMinor");

					case "matchLost":
						return celebrationLevel == 2 ? new pumpkin.display.MovieClip(animationsSymbolPath + "MaleNearLostMajor") : new pumpkin.display.MovieClip(animationsSymbolPath + "MaleNearLostMinor");

					case "runRightDiagonal":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.leftHanded ? "MaleNearRun315" : "MaleNearRun45"));

					case "runLeftDiagonal":
						return new pumpkin.display.MovieClip(animationsSymbolPath + (!config.leftHanded ? "MaleNearRun45" : "MaleNearRun315"));
				}
			}
		}
		// Reached only when name matches no case in the chosen switch.
		return null;
	}
}
