/*
 * Shows a downloaded image on a SpriteRenderer. Until the download arrives it can show a
 * silhouette texture from Resources, and it dispatches onLoaded once the real image is set.
 */
using System;

using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[Serializable]
[ExecuteInEditMode]
public class SmartSprite : MonoBehaviour
{

    private AsyncActivityIndicator asyncActivityIndicator;

    private SpriteRenderer spriteRenderer;

    private bool isTextureSet;

    private Texture2D texture;
    
    private string imageURL;

  public Vector2 anchorPoint;

  public readonly Signal0 onLoaded;

  public SmartSprite()
  {
    anchorPoint = Vector2.one * 0.5f;
    onLoaded = new Signal0();
  }

  public virtual void Awake()
  {
    spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
  }

  public virtual void load(string imageURL, string silhouetteId)
  {
    SmartSprite _this = this;
    // A new URL, or a first one, clears isTextureSet so the silhouette can show again; reloading
    // the same URL keeps the current image.
    if (string.IsNullOrEmpty(this.imageURL) || this.imageURL != imageURL) isTextureSet = false;
    this.imageURL = imageURL;
    ((SignalBase)ImageDownloader.onImageLoaded).add(onImageLoaded);
    ImageDownloader.loadImage(imageURL);
    // If the downloader reports the image before loadImage returns, isTextureSet is already true
    // and the silhouette is skipped.
    if (!isTextureSet && !string.IsNullOrEmpty(silhouetteId))
    {
      texture = (Texture2D)Resources.Load("Textures/" + tk2dSystem.CurrentPlatform + "/" + silhouetteId, typeof(Texture2D));
      spriteRenderer.sprite = _this.createSprite(texture);
    }
  }

  public virtual void onImageLoaded(string imageId, Texture2D texture)
  {
    SmartSprite _this = this;
    // Every SmartSprite receives every loaded image from the static signal; this id check ignores
    // images meant for other URLs.
    if (ImageDownloader.imageId(imageURL) == imageId)
    {
      isTextureSet = true;
      ((SignalBase)ImageDownloader.onImageLoaded).remove(onImageLoaded);
      this.texture = texture;
      spriteRenderer.sprite = _this.createSprite(texture);
      onLoaded.dispatch();
    }
  }

  private Sprite createSprite(Texture2D texture)
  {
    float num = 20f;
    // Sets pixels per unit to 20, or to 40 on the "4x" platform; an 80-pixel-wide texture is 4
    // units wide at 20 and 2 units wide at 40.
    if (tk2dSystem.CurrentPlatform == "4x") num = 40f;
    return Sprite.Create(texture, new Rect((float) 0, (float) 0, (float) texture.width, (float) texture.height), anchorPoint, num);
  }

  public virtual void OnDestroy()
  {
    ((SignalBase)ImageDownloader.onImageLoaded).remove(onImageLoaded);
    ((SignalBase)onLoaded).removeAll();
  }
}
