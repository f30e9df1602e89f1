/*
 * Builds the court background for a venue. Standard venues come from a loaded court renderer
 * photographed by an off-screen blur camera, while custom venues load their end textures from an
 * asset bundle and blur them through the same camera. createDisplays starts the matching loader
 * and registers a callback. That callback fills the end and blur textures, builds the quads and
 * net, and reports through onDisplayCreated. Loader callbacks are wrapped in SignalCallback so
 * they can be removed later, and dispose detaches and unloads whichever loader the venue uses.
 */
using UnityEngine;
using System;
using Boo.Lang;
using System.IO;
using System.Diagnostics;

[System.Serializable]
public class CourtBackgroundCreator{
	public VenueConfig			venue;

	public Renderer				backgroundBitmap;
	/// <summary>
	/// blur1 and blur2 are quads of the blurred textures, grouped under blurDisplayObjects, which
	/// is left inactive once built.
	/// </summary>
	public GameObject 			blur1, blur2;
	public GameObject 			blurDisplayObjects;

	public GameObject			net;

	/// <summary>
	/// Cleared only when a custom bundle supplies its own net sprite; while true,
	/// createObjectHierarchy adds the default net sprite.
	/// </summary>
	bool						createNet = true;

	public Texture2D			end1Texture, end2Texture;
	public Texture2D			blur1Texture, blur2Texture;

	tk2dCamera					_blurCamera;
	/// <summary>
	/// Created on first use from the BlurCamera resource, with two blur iterations and a spread of
	/// 0.5 on the "2x" platform or 0.95 elsewhere. A destroyed Unity object tests as false, so
	/// reading this after createStandardCourt has destroyed the camera builds a fresh one.
	/// </summary>
	tk2dCamera blurCamera
	{
		get
		{
			if(!_blurCamera){
				GameObject blurCameraPrefab = (GameObject)Resources.Load("BlurCamera", typeof(GameObject));
				_blurCamera = ((GameObject)GameObject.Instantiate(blurCameraPrefab, new Vector3(500f, 0f, 0f), Quaternion.identity)).GetComponent<tk2dCamera>();

				BlurEffect blurEffect = _blurCamera.gameObject.GetComponent<BlurEffect>();
				blurEffect.iterations = 2;
				if(tk2dSystem.CurrentPlatform == "2x"){
					blurEffect.blurSpread = 0.5f;
				}
				else{
					blurEffect.blurSpread = 0.95f;
				}
			}
			return _blurCamera;
		}
	}

	/// <summary>
	/// Dispatched with true once the displays exist, or with false when a custom bundle failed to
	/// load.
	/// </summary>
	public readonly Signal1	onDisplayCreated = new Signal1(typeof(bool));

	/// <summary>
	/// Adapts a typed Action to ICallable by casting the first argument to T.
	/// </summary>
	class SignalCallback<T> : ICallable
	{
		readonly Action<T> action;

		public SignalCallback(Action<T> action)
		{
			this.action = action;
		}

		public object Call(object[] args)
		{
			action((T)args[0]);
			return null;
		}

		/// <summary>
		/// Delegates to the same method on the same instance compare equal, so a new wrapper
		/// matches the one given to add. The remove calls in this class build new wrappers and rely
		/// on this.
		/// </summary>
		public override bool Equals(object obj)
		{
			SignalCallback<T> other = obj as SignalCallback<T>;
			return other != null && action == other.action;
		}

		public override int GetHashCode()
		{
			return action.GetHashCode();
		}
	}

	public CourtBackgroundCreator(VenueConfig venue)
	{
		this.venue = venue;
	}
	
	/// <summary>
	/// The listener is added before load is called, so a load that finishes inside that call still
	/// reaches it.
	/// </summary>
	virtual public void createDisplays()
	{
		if(venue.isCustom){
			AssetBundleDownLoader.onBundleLoaded(venue.url).add(new SignalCallback<AssetBundle>(createCustomCourt));
			AssetBundleDownLoader.load(venue.url);
		}else{
			StandardCourtLoader.onLoaded.add(new SignalCallback<StandardCourtRenderer>(createStandardCourt));
			StandardCourtLoader.load();
		}
	}
	
	/// <summary>
	/// Takes four snapshots with one temporary render texture. With blur off it sets end1 to true
	/// and then false; with blur and the vignette on it repeats both settings. This gives
	/// end1Texture, end2Texture, blur1Texture and blur2Texture in that order.
	/// </summary>
	void createStandardCourt(StandardCourtRenderer courtRenderer)
	{
		StandardCourtLoader.onLoaded.remove(new SignalCallback<StandardCourtRenderer>(createStandardCourt));
		createNet = true;

		courtRenderer.venueConfig = venue;
		
		BlurEffect blurEffect = blurCamera.GetComponent<BlurEffect>();
		blurEffect.enabled = false;
		
		double renderTexWidth = blurCamera.TargetResolution.x;
		double renderTexHeight = blurCamera.TargetResolution.y;
		RenderTexture renderTex = RenderTexture.GetTemporary((int)renderTexWidth, (int)renderTexHeight, 0, RenderTextureFormat.Default);
		Camera cam = blurCamera.gameObject.GetComponent<Camera>();
		cam.targetTexture = renderTex;
		courtRenderer.end1 = true;

		Stopwatch sw = new Stopwatch();
		sw.Reset();
		sw.Start();
		end1Texture = snapShot(cam, ((Component)courtRenderer).gameObject, renderTex);
		sw.Stop();
		TimeSpan s = sw.Elapsed;
		courtRenderer.end1 = false;
		
		sw.Reset();
		sw.Start();
		end2Texture = snapShot(cam, ((Component)courtRenderer).gameObject, renderTex);
		sw.Stop();
		TimeSpan s1 = sw.Elapsed;
		
		blurEffect.enabled = true;
		courtRenderer.vignette.SetActive(true);
		courtRenderer.end1 = true;
		
		sw.Reset();
		sw.Start();
		blur1Texture = snapShot(cam, ((Component)courtRenderer).gameObject, renderTex);
		sw.Stop();
		TimeSpan s2 = sw.Elapsed;
		courtRenderer.end1 = false;
		
		sw.Reset();
		sw.Start();
		blur2Texture = snapShot(cam, ((Component)courtRenderer).gameObject, renderTex);
		sw.Stop();
		TimeSpan s3 = sw.Elapsed;
		
		App.Instance().log("snapshot1 : "+s.ToString());
		App.Instance().log("snapshot2 : "+s1.ToString());
		App.Instance().log("snapshot3 : "+s2.ToString());
		App.Instance().log("snapshot4 : "+s3.ToString());


		UnityEngine.Debug.Log("Time = snapshot1 : "+s.ToString()+", snapshot2 : "+s1.ToString()+", snapshot3 : "+s2.ToString()+", snapshot4 : "+s3.ToString());
		
		// Released only after every snapshot, since the camera's targetTexture points at it
		// throughout.
		RenderTexture.ReleaseTemporary(renderTex);
		StandardCourtLoader.unload();
		GameObject.Destroy(blurCamera.gameObject);

		createObjectHierarchy(end1Texture, end2Texture, blur1Texture, blur2Texture);
		onDisplayCreated.dispatch(true);
	}
	
	void createCustomCourt(AssetBundle bundle)
	{
		AssetBundleDownLoader.onBundleLoaded(venue.url).remove(new SignalCallback<AssetBundle>(createCustomCourt));
		
		// A null or destroyed bundle tests false; failure is reported with false and no displays
		// are built.
		if(!bundle){
			onDisplayCreated.dispatch(false);
		}else{
			string venueId = venue.getVenueIdFromUrl();
			// Asset names come from the venue id: an id of 12 gives court-12-end1 and
			// court-12-end2.
			end1Texture = (Texture2D)bundle.Load("court-"+venueId+"-end1", typeof(Texture2D));
			end2Texture = (Texture2D)bundle.Load("court-"+venueId+"-end2", typeof(Texture2D));
			blur1Texture = blurCourtEnd(end1Texture);
			blur2Texture = blurCourtEnd(end2Texture);
			blur1Texture = blurCourtEnd(end1Texture);
			blur2Texture = blurCourtEnd(end2Texture);
			
			// A bundled net sprite is used instead of the default one; clearing createNet stops
			// createObjectHierarchy from replacing net.
			if(bundle.Contains("net-"+venueId)){
				Texture2D netTexture = (Texture2D)bundle.Load("net-"+venueId, typeof(Texture2D));

				net				= new GameObject("NetSprite");
				SpriteRenderer sr	= net.AddComponent<SpriteRenderer>();
				sr.sprite 			= createSprite(netTexture, new Vector2(0.5f, 0.1f));

				createNet = false;
			}else{
				createNet = true;
			}

			createObjectHierarchy(end1Texture, end2Texture, blur1Texture, blur2Texture);
			onDisplayCreated.dispatch(true);
		}
	}
	
	/// <summary>
	/// Pixels per unit is 20, or 40 on the "4x" platform, so a texture with twice the pixels shows
	/// at the same world size; the sprite covers the whole texture.
	/// </summary>
	Sprite createSprite(Texture2D texture, Vector2 anchorPoint)
	{
		float ppm = 20f;	// pixels Per Meter
		if(tk2dSystem.CurrentPlatform == "4x"){
			ppm = 40f;
		}
		return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), anchorPoint, ppm);
	}
	
	/// <summary>
	/// Renders go into the camera's target texture, then copies the pixels into a new ARGB32
	/// Texture2D of that size.
	/// </summary>
	Texture2D snapShot(Camera cam, GameObject go, RenderTexture rt)
	{
		cam.gameObject.SetActive(true);
		// Moving the object onto the camera and then 50 units along world z places it at a fixed
		// offset from the camera, whatever its earlier position.
		go.transform.position = cam.transform.position;
		
		RenderTexture current;
		Texture2D image;
		
		go.transform.position = go.transform.position + new Vector3(0, 0, 50);
		cam.Render();
		
		// ReadPixels reads from RenderTexture.active, so the camera's target is made active and
		// the previous one is restored afterwards.
		current = RenderTexture.active;
		RenderTexture.active = cam.targetTexture;
		image = new Texture2D(cam.targetTexture.width, cam.targetTexture.height, TextureFormat.ARGB32, false);
		image.ReadPixels(new Rect(0, 0, cam.targetTexture.width, cam.targetTexture.height), 0, 0);
		// Apply uploads the read pixels so the texture can be drawn.
		image.Apply();
		
		RenderTexture.active = current;
		// The camera is switched off again so it renders only when called here.
		cam.gameObject.SetActive(false);
		
		return image;
	}

	/// <summary>
	/// All four textures must be non-null, since their names are set first.
	/// </summary>
	void createObjectHierarchy(Texture2D end1Texture, Texture2D end2Texture, Texture2D blur1Texture, Texture2D blur2Texture)
	{
		end1Texture.name 			= "end1Texture";
		end2Texture.name 			= "end2Texture";
		blur1Texture.name 			= "blur1Texture";
		blur2Texture.name 			= "blur2Texture";
		
		// The main court quad is scaled for standard venues, and unscaled (sized from its own
		// width) for custom ones.
		GameObject court 		= createCourtQuad(end1Texture, !venue.isCustom);
		court.name 				= "court";
		backgroundBitmap 		= court.renderer;
		
		blurDisplayObjects		= new GameObject("courtBlurDisplays");
		
		blur1					= createCourtQuad(blur1Texture, true);
		blur1.name				= "blur1";
		blur2					= createCourtQuad(blur2Texture, true);
		blur2.name				= "blur2";

		blur1.transform.parent								= blurDisplayObjects.transform;
		// The blur quads keep their x and y but are set to z 0 and z 1 respectively.
		blur1.transform.position							= new Vector3(blur1.transform.position.x, blur1.transform.position.y, 0);
		
		blur2.transform.parent 								= blurDisplayObjects.transform;
		blur2.transform.position 							= new Vector3(blur2.transform.position.x, blur2.transform.position.y, 1);
		
		if(createNet){
			net				= new GameObject("NetSprite");
			BitmapSprite.AddSprite("SpriteCollections/Engine", "the-net", net);
		}
		
		blurDisplayObjects.SetActive(false);
	}
	
	/// <summary>
	/// Renders a court end through the blur camera together with a vignette sprite, joined to the
	/// quad via STUtils.AddChild, and returns the snapshot.
	/// </summary>
	Texture2D blurCourtEnd(Texture2D tex)
	{
		GameObject quad				= createCourtQuad(tex, false);
		
		//get blurred texture from _blurCamera
		GameObject vignette			= new GameObject("vignette");
		BitmapSprite.AddSprite("SpriteCollections/Vignette", "vignette", vignette);
		STUtils.AddChild(vignette, quad);
		quad.transform.localPosition	= new Vector3(quad.transform.localPosition.x, quad.transform.localPosition.y, 0.1f);
		
		double renderTexWidth		= blurCamera.TargetResolution.x;
		double renderTexHeight		= blurCamera.TargetResolution.y;
		RenderTexture renderTex		= RenderTexture.GetTemporary((int)renderTexWidth, (int)renderTexHeight, 0, RenderTextureFormat.Default);
		Camera cam					= blurCamera.gameObject.GetComponent<Camera>();
		cam.targetTexture			= renderTex;
		Texture2D outputTexture		= snapShot(cam, vignette, renderTex);
		RenderTexture.ReleaseTemporary(renderTex);
		
		// DestroyImmediate removes the vignette at once rather than at frame end, so it cannot
		// show in another snapshot taken in the same frame.
		GameObject.DestroyImmediate(vignette);
		
		return outputTexture;
	}
	
	/// <summary>
	/// Sizes a quad so its world width is texture pixels over ppm. Unscaled, ppm is
	/// tex.width/nativeWidth times ScreenSize.ppm, so the width always comes out as
	/// nativeWidth/ScreenSize.ppm; a 2280-pixel and a 1140-pixel texture give the same size.
	/// Scaled, ppm is ScreenSize.scale times ScreenSize.ppm.
	/// </summary>
	GameObject createCourtQuad(Texture2D tex, bool isScaled)
	{
		double scale = 0;
		if(!isScaled){
			scale = tex.width/ScreenSize.nativeWidth;
		}else{
			scale = ScreenSize.scale;
		}
		float ppm = (float)(scale * ScreenSize.ppm);
		// create a background quad
		Shader shader 			= Shader.Find("tk2d/BlendVertexColorCustom");
		Vector2 size			= new Vector2(tex.width/ppm, tex.height/ppm);
		   
		GameObject quad 		= GameObject.CreatePrimitive(PrimitiveType.Quad);
		quad.transform.localScale		= size;
		quad.renderer.material.shader 	= shader;
		quad.renderer.material.mainTexture = tex;
		// The material colour's alpha is forced to 1, fully opaque.
		Color col						= quad.renderer.material.color;
		col.a 							= 1;
		quad.renderer.material.color	= col;

		return quad;
	}
	
	/// <summary>
	/// Detaches the callback and unloads whichever loader the venue uses; with no venue it does
	/// nothing.
	/// </summary>
	virtual public void dispose()
	{
		if(venue != null){
			if(venue.isCustom){
				AssetBundleDownLoader.onBundleLoaded(venue.url).remove(new SignalCallback<AssetBundle>(createCustomCourt));
				AssetBundleDownLoader.unload(venue.url);
			}else{
				StandardCourtLoader.onLoaded.remove(new SignalCallback<StandardCourtRenderer>(createStandardCourt));
				StandardCourtLoader.unload();
			}
		}
	}
}
