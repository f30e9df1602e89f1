/*
 * Applies a player's appearance config to a menu character clip. Hair and hat children of "head"
 * get a frame and a tint, up to three skin clips get the skin tint, and the shirt and shorts get
 * the kit colours. Each child is optional and skipped when missing. Without a "head" child,
 * though, the method returns early and nothing changes, including skin and kit.
 */
using pumpkin.display;

public static class ConfigureMenuCharacter
{
	public static void configureMenuCharacter(MovieClip clip, CommonPlayerConfig config)
	{
		MovieClip head = clip.getChildByName<MovieClip>("head");
		if (head == null)
		{
			return;
		}
		MovieClip hairClip = head.getChildByName<MovieClip>("hair");
		if (hairClip != null)
		{
			hairClip.gotoAndStop(config.hairStyle);
			hairClip.colorTransform = config.hairColour;
		}
		// Each shade layer goes to the same frame as its base clip but gets no tint.
		if (head.getChildByName<MovieClip>("hairShade") != null)
		{
			head.getChildByName<MovieClip>("hairShade").gotoAndStop(config.hairStyle);
		}
		MovieClip hatClip = head.getChildByName<MovieClip>("hat");
		if (hatClip != null)
		{
			hatClip.gotoAndStop(config.headGear);
			hatClip.colorTransform = config.hatColour;
		}
		if (head.getChildByName<MovieClip>("hatShade") != null)
		{
			head.getChildByName<MovieClip>("hatShade").gotoAndStop(config.headGear);
		}
		MovieClip skinClip = clip.getChildByName<MovieClip>("skin");
		if (skinClip != null)
		{
			skinClip.colorTransform = config.skinColour;
		}
		MovieClip skinClip2 = clip.getChildByName<MovieClip>("skin2");
		if (skinClip2 != null)
		{
			skinClip2.colorTransform = config.skinColour;
		}
		MovieClip skinClip3 = clip.getChildByName<MovieClip>("skin3");
		if (skinClip3 != null)
		{
			skinClip3.colorTransform = config.skinColour;
		}
		MovieClip kitClip = clip.getChildByName<MovieClip>("shirt");
		if (kitClip != null)
		{
			kitClip.colorTransform = config.kitColour;
		}
		MovieClip shortsClip = clip.getChildByName<MovieClip>("shorts");
		if (shortsClip != null)
		{
			// Shorts take the secondary kit colour, while the shirt takes the primary.
			shortsClip.colorTransform = config.kitSecondaryColour;
		}
	}
}
