using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using Sprite = pumpkin.display.Sprite;
using UnityEngine;
using Xunit;

// Plug-in stand-ins (dev C): 2D Toolkit, uniSWF, Text Box, BlurEffect. Engine state is static, so these share the "Engine" collection.
[Collection("Engine")]
public class PluginsTests
{
	[Fact]
	public void SpriteKeepsNameIdColourAndScaleWithoutAssets()
	{
		Host.Reset();
		GameObject go = new GameObject("sprite");
		tk2dSprite s = go.AddComponent<tk2dSprite>();
		Assert.NotNull(go.GetComponent<MeshRenderer>());
		// No collection set: a blank one, which has no sprites.
		Assert.Equal(-1, s.Collection.GetSpriteIdByName("any", -1));
		Assert.Empty(s.Collection.inst.spriteDefinitions);
		Assert.NotNull(s.renderer);
		// A collection from Resources is blank: the name is kept all the same.
		tk2dSpriteCollectionData blank = Resources.Load("SpriteCollections/None", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		Assert.NotNull(blank);
		Assert.False(s.SetSprite(blank, "button_up"));
		Assert.Same(blank, s.Collection);
		Assert.Equal("button_up", s.CurrentSprite.name);
		Assert.Equal(-1, s.Collection.GetSpriteIdByName("button_up", -1));
		s.SetSprite("button_down");
		Assert.Equal("button_down", s.GetCurrentSpriteDef().name);
		s.spriteId = 1;
		Assert.Equal(1, s.spriteId);
		s.color = new Color(0.1f, 0.2f, 0.3f, 0.4f);
		Assert.Equal(new Color(0.1f, 0.2f, 0.3f, 0.4f), s.color);
		s.scale = new Vector3(2f, 3f, 1f);
		Assert.Equal(3f, s.scale.y);
		s.Build();
		Assert.Equal(0f, s.GetBounds().size.x);
	}

	[Fact]
	public void SpriteFindsNamesInACollection()
	{
		Host.Reset();
		tk2dSpriteCollectionData c = new GameObject("collection").AddComponent<tk2dSpriteCollectionData>();
		tk2dSpriteDefinition a = new tk2dSpriteDefinition { name = "a" };
		tk2dSpriteDefinition b = new tk2dSpriteDefinition { name = "b" };
		c.spriteDefinitions = new[] { a, b };
		Assert.Same(c, c.inst);
		Assert.Equal(1, c.GetSpriteIdByName("b", -1));
		tk2dSprite s = new GameObject("s").AddComponent<tk2dSprite>();
		s.Collection = c;
		Assert.True(s.SetSprite("b"));
		Assert.Equal(1, s.spriteId);
		Assert.Same(b, s.CurrentSprite);
		Assert.True(s.SetSprite(0));
		Assert.Same(a, s.CurrentSprite);
		// A copy keeps the sprite, and later changes stay apart.
		tk2dSprite copy = UnityEngine.Object.Instantiate(s);
		copy.SetSprite("x");
		Assert.Same(a, s.CurrentSprite);
		Assert.Equal("x", copy.CurrentSprite.name);
		c.UnloadTextures();
		c.ResetPlatformData();
	}

	[Fact]
	public void TextMeshKeepsTextAndWrapsByWidth()
	{
		Host.Reset();
		tk2dTextMesh t = new GameObject("text").AddComponent<tk2dTextMesh>();
		Assert.Equal("", t.text);
		t.text = "hello";
		t.text += " world";
		Assert.Equal("hello world", t.text);
		t.color = new Color(1f, 0f, 0f, 0.5f);
		Assert.Equal(0.5f, t.color.a);
		Assert.Equal("one two three", t.FormatText("one two three"));
		t.wordWrapWidth = 8 * 20;
		Assert.Equal("one two\nthree", t.FormatText("one two three"));
		Assert.Equal("abcdefgh\nij", t.FormatText("abcdefghij"));
		Bounds b = t.GetEstimatedMeshBoundsForString("one two three");
		Assert.Equal(7f, b.max.x, 3);
		Assert.True(b.extents.y > 0f);
		Assert.True(t.GetEstimatedMeshBoundsForString("a").size.x < t.GetEstimatedMeshBoundsForString("abc").size.x);
	}

	int clicks;
	void Clicked() { clicks++; }

	[Fact]
	public void UIItemDelegatesAreInvokedByTheCaller()
	{
		Host.Reset();
		tk2dUIItem item = new GameObject("button").AddComponent<tk2dUIItem>();
		clicks = 0;
		item.OnClick = (Action)Delegate.Combine(item.OnClick, new Action(Clicked));
		item.OnClick += Clicked;
		item.OnClick();
		Assert.Equal(2, clicks);
		item.OnClick -= new Action(Clicked);
		item.OnClick();
		Assert.Equal(3, clicks);
		bool down = false, up = false, release = false;
		item.OnDown += () => down = true;
		item.OnUp += () => up = true;
		item.OnRelease += () => release = true;
		Input.touches = new Touch[0];
		Input.mousePosition = new Vector3(10f, 20f, 0f);
		Assert.Equal(20f, item.Touch.position.y);
		Touch t = new Touch();
		t.position = new Vector2(30f, 40f);
		Input.touches = new[] { t };
		Assert.Equal(40f, item.Touch.position.y);
		Input.touches = new Touch[0];
		Input.mousePosition = new Vector3(0f, 0f, 0f);
		item.OnDown();
		item.OnUp();
		item.OnRelease();
		Assert.True(down && up && release);
		item.isHoverEnabled = true;
		Assert.True(item.isHoverEnabled);
	}

	[Fact]
	public void ScrollableAreaScrollsItsContentToItems()
	{
		Host.Reset();
		GameObject go = new GameObject("scroller");
		tk2dUIScrollableArea area = go.AddComponent<tk2dUIScrollableArea>();
		GameObject content = area.contentContainer;
		Assert.NotNull(content);
		Assert.Same(go.transform, content.transform.parent);
		Assert.Same(content, area.contentContainer);
		Assert.False(area.isXAxis);
		List<int> seen = new List<int>();
		area.OnScroll += a => seen.Add(a.CurrentItem);
		area.ContentLength = 100f;
		area.VisibleAreaLength = 20f;
		area.ItemLength = 20f;
		area.oLength = 5;
		area.snappingEnabled = true;
		Assert.Equal(100f, area.MeasureContentLength());
		area.ScrollInstantlyToItemAt(2);
		Assert.Equal(2, area.CurrentItem);
		Assert.Equal(40f, content.transform.localPosition.y);
		area.StartCoroutine(area.ScrollToItemAt(4));
		Assert.Equal(4, area.CurrentItem);
		Assert.Equal(80f, content.transform.localPosition.y);
		Assert.Equal(new List<int> { 2, 4 }, seen);
		area.isSwipeScrollingInProgress = true;
		Assert.True(area.isSwipeScrollingInProgress);
		area.CurrentItem = 0;
		area.scrollAxes = tk2dUIScrollableArea.Axes.XAxis;
		Assert.True(area.isXAxis);
		area.AutoScrollToPosition(20f, tk2dUIScrollableArea.Axes.XAxis, 0.5f);
		Assert.Equal(-20f, content.transform.localPosition.x);
		Assert.Equal(1, area.CurrentItem);
	}

	[Fact]
	public void InputsTogglesBarsAndMenusKeepTheirValues()
	{
		Host.Reset();
		GameObject go = new GameObject("ui");
		tk2dUITextInput input = go.AddComponent<tk2dUITextInput>();
		input.Text = "me@example.invalid";
		Assert.Equal("me@example.invalid", input.Text);
		input.emptyDisplayText = "email";
		input.emptyDisplayLabel.text = input.emptyDisplayText;
		Assert.Equal("email", input.emptyDisplayLabel.text);

		tk2dUIProgressBar bar = go.AddComponent<tk2dUIProgressBar>();
		bar.Value = 0.25f;
		Assert.Equal(0.25f, bar.Value);
		bar.Value = 2f;
		Assert.Equal(1f, bar.Value);

		GameObject on = new GameObject("on"), off = new GameObject("off");
		tk2dUIToggleControl toggle = new GameObject("toggle").AddComponent<tk2dUIToggleControl>();
		toggle.onStateGO = on;
		toggle.offStateGO = off;
		toggle.IsOn = false;
		Assert.False(toggle.IsOn);
		Assert.False(on.activeSelf);
		Assert.True(off.activeSelf);
		toggle.IsOn = true;
		Assert.True(on.activeSelf);
		Assert.False(off.activeSelf);

		tk2dUIDropDownMenu menu = go.AddComponent<tk2dUIDropDownMenu>();
		menu.SelectedItem = "Court 1";
		Assert.Equal("Court 1", menu.SelectedItem);
	}

	[Fact]
	public void CameraSystemAndSpriteFromTexture()
	{
		Host.Reset();
		GameObject go = new GameObject("Main Camera");
		tk2dCamera cam = go.AddComponent<tk2dCamera>();
		Assert.Same(go.GetComponent<Camera>(), cam.ScreenCamera);
		Assert.NotNull(cam.ScreenCamera);
		Assert.Equal((float)Screen.width, cam.TargetResolution.x);
		float ppm = cam.CameraSettings.orthographicPixelsPerMeter;
		cam.ZoomFactor = 2f;
		cam.UpdateCameraMatrix();
		Rect r = cam.ScreenExtents;
		Assert.Equal(Screen.width / ppm / 2f, r.width, 3);
		Assert.Equal(-r.width / 2f, r.x, 3);

		tk2dCameraAnchor anchor = go.AddComponent<tk2dCameraAnchor>();
		anchor.AnchorCamera = cam.ScreenCamera;
		Assert.Same(cam.ScreenCamera, anchor.AnchorCamera);

		string old = tk2dSystem.CurrentPlatform;
		tk2dSystem.CurrentPlatform = "2x";
		Assert.Equal("2x", tk2dSystem.CurrentPlatform);
		tk2dSystem.CurrentPlatform = old;

		tk2dSpriteFromTexture pic = new GameObject("pic").AddComponent<tk2dSpriteFromTexture>();
		Texture2D tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
		pic.texture = tex;
		pic.spriteCollectionSize = tk2dSpriteCollectionSize.PixelsPerMeter(20);
		pic.ForceBuild();
		Assert.Same(tex, pic.texture);
		Assert.NotNull(pic.renderer);
	}

	[Fact]
	public void TextBoxAndBlurKeepTheirValues()
	{
		Host.Reset();
		GameObject go = new GameObject("label");
		CCText t = go.AddComponent<CCText>();
		Assert.Equal("", t.Text);
		t.Text = "Play";
		t.Color = new Color(t.Color.r, t.Color.g, t.Color.b, 0.5f);
		Assert.Equal("Play", t.Text);
		Assert.Equal(0.5f, t.Color.a);
		Assert.Same(t, go.GetComponentsInChildren<CCText>()[0]);
		BlurEffect blur = go.AddComponent<BlurEffect>();
		blur.iterations = 2;
		blur.blurSpread = 0.95f;
		blur.enabled = false;
		Assert.Equal(2, blur.iterations);
		Assert.Equal(0.95f, blur.blurSpread);
		Assert.False(blur.enabled);
	}

	[Fact]
	public void DisplayListAddsFindsReplacesAndRemoves()
	{
		Host.Reset();
		MovieClipBehaviour mcb = new GameObject("swf").AddComponent<MovieClipBehaviour>();
		Stage stage = mcb.stage;
		Assert.NotNull(stage);
		MovieClip clip = new MovieClip("flas/players.swf:MaleNearWait");
		Assert.Equal("MaleNearWait", clip.getSymbolName());
		clip.setSymbolName("MaleNearToss");
		Assert.Equal("MaleNearToss", clip.getSymbolName());
		Assert.Null(clip.stage);
		stage.addChild(clip);
		Assert.Equal(1, stage.numChildren);
		Assert.Same(clip, stage.getChildAt(stage.numChildren - 1));
		Assert.Same(stage, clip.stage);
		Assert.Same(stage, clip.parent);

		MovieClip head = new MovieClip { name = "head" };
		clip.addChild(head);
		Assert.Same(head, clip.getChildByName<MovieClip>("head"));
		Assert.Same(head, clip.getChildByName("head"));
		Assert.Null(clip.getChildByName<MovieClip>("hat"));
		Assert.Same(stage, head.stage);
		head.colorTransform = new Color(1f, 0f, 0f, 1f);
		Assert.Equal(new Color(1f, 0f, 0f, 1f), head.colorTransform);

		// Replace as the game's ReplaceDisplayObject does: same matrix, same index.
		head.setMatrix(new Matrix(2f, 0f, 0f, 2f, 5f, 6f));
		Assert.Equal(5f, head.x);
		MovieClip hat = new MovieClip { name = "hat" };
		clip.addChildAt(hat, 0);
		hat.setMatrix(head.getMatrix());
		clip.addChildAt(new MovieClip(), clip.getChildIndex(head));
		Assert.Equal(2, clip.getChildIndex(head));
		clip.removeChild(head);
		Assert.Null(head.parent);
		Assert.Equal(-1, clip.getChildIndex(head));
		Assert.Equal(6f, hat.y);
		Assert.Equal(2f, hat.getMatrix().a);

		Rectangle bounds = hat.getBounds(hat);
		Assert.Equal(0f, bounds.width);
		Assert.Equal(bounds.left, bounds.right);

		clip.gotoAndStop(5);
		Assert.Equal(clip.totalFrames, clip.getCurrentFrame());
		clip.gotoAndStop(-1);
		Assert.Equal(1, clip.getCurrentFrame());
		clip.gotoAndStop("M1");
		clip.stopAll();
		pumpkin.swf.MovieClipPlayer.clearContextCache();

		stage.removeAllChildren();
		Assert.Equal(0, stage.numChildren);
		Assert.Null(clip.stage);
	}

	List<string> heard = new List<string>();
	void OnEnterFrame(CEvent e) { heard.Add("frame"); removeFrameListener(); }
	Sprite frameTarget;
	void removeFrameListener() { frameTarget.removeEventListener(CEvent.ENTER_FRAME, OnEnterFrame); }

	[Fact]
	public void ListenersReceiveEventsUntilCancelled()
	{
		Host.Reset();
		heard.Clear();
		Sprite parent = new Sprite();
		Sprite child = new Sprite();
		parent.addChild(child);
		parent.addEventListener(MouseEvent.CLICK, e => heard.Add("parent " + ((MouseEvent)e).stageX));
		child.addEventListener(MouseEvent.CLICK, e => heard.Add("child " + ((MouseEvent)e).stageY));
		child.dispatchEvent(new MouseEvent(MouseEvent.CLICK, 3f, 4f));
		Assert.Equal(new List<string> { "child 4", "parent 3" }, heard);

		heard.Clear();
		child.addEventListener(MouseEvent.CLICK, e => e.cancel());
		child.addEventListener(MouseEvent.CLICK, e => heard.Add("late"));
		child.dispatchEvent(new MouseEvent(MouseEvent.CLICK, 0f, 0f));
		Assert.Equal(new List<string> { "child 0" }, heard);

		// ENTER_FRAME reaches what is on a MovieClipBehaviour's stage, once a frame; a listener may remove itself.
		heard.Clear();
		MovieClipBehaviour mcb = new GameObject("swf").AddComponent<InteractiveMovieClipBehaviour>();
		frameTarget = new Sprite();
		mcb.stage.addChild(frameTarget);
		frameTarget.addEventListener(CEvent.ENTER_FRAME, OnEnterFrame);
		frameTarget.addEventListener(CEvent.ENTER_FRAME, OnEnterFrame);
		Host.Step();
		Host.Step();
		Assert.Equal(new List<string> { "frame" }, heard);

		// A copy gets its own stage.
		MovieClipBehaviour copy = UnityEngine.Object.Instantiate(mcb);
		Assert.NotSame(mcb.stage, copy.stage);
		Assert.Equal(0, copy.stage.numChildren);
	}
}
