/*
 * Shows a sprite, loaded by name through IconManager, on the sibling Image component.
 * SetSpriteName stores the name and asks for a new sprite object, then Update checks it every
 * frame until it reports loaded, assigns its sprite once and may stretch the image to cover the
 * screen. An empty name puts back the sprite the Image had at Awake and releases the loaded
 * object. A sprite object gets Destroy called when it is replaced, cleared or when this component
 * is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/SImage"), RequireComponent(typeof(Image))]
public class SImage : MonoBehaviour
{
    private Image image;

    private SpriteObject spriteObject;

    private string assetName;

    /// <summary>
    /// Set once the loaded sprite has been assigned so Update stops polling; cleared by each new
    /// name.
    /// </summary>
    private bool isApplied;

    /// <summary>
    /// Captured in Awake and restored whenever the name is set to null or empty.
    /// </summary>
    private Sprite baseSprite;

    public bool maskScale;

    void Awake()
    {
        image = transform.GetComponent<Image>();
        baseSprite = image.sprite;
        // With no sprite the Image stays hidden until a load finishes, since an Image without a
        // sprite draws a plain rectangle.
        if (baseSprite == null)
            image.enabled = false;
    }

    void Update()
    {
        if (isApplied)
            return;

        if (spriteObject != null && spriteObject.isLoaded)
        {
            image.enabled = true;
            image.sprite = spriteObject.sprite;
            isApplied = true;

            MaskScale();
        }
    }

    public string spriteName { get { return assetName; } }

    //首先第一次设置就会自动查询是否有缓存，如果有缓存就不会从加载
    public void SetSpriteName(string assetName)
    {
        // A repeated name returns here, so the current sprite object is kept instead of being
        // destroyed and requested again.
        if (this.assetName == assetName)
        {
            return;
        }

        this.assetName = assetName;
        isApplied = false;
        Initial();
    }

    void Initial()
    {
        if (string.IsNullOrEmpty(assetName))
        {
            // image is only assigned in Awake; before that there is nothing to restore.
            if (image == null)
                return;

            image.sprite = baseSprite;
            if (baseSprite == null)
                image.enabled = false;

            if (spriteObject != null)
            {
                spriteObject.Destroy();
                spriteObject = null;
            }
        }
        else
        {
            // The old object is released before the new request replaces the reference.
            if (spriteObject != null)
                spriteObject.Destroy();
            spriteObject = IconManager.GetSprite<SpriteObject>(assetName);
            spriteObject.LoadAsset();
        }
    }

    void OnDestroy()
    {
        if (spriteObject != null)
        {
            spriteObject.Destroy();
            spriteObject = null;
        }
    }

    void MaskScale()
    {
        // Only runs when maskScale is set, and only after a sprite has been applied, because
        // preferredWidth and preferredHeight come from that sprite.
        if (!maskScale)
            return;

        image.preserveAspect = true;
        RectTransform rect = (RectTransform)transform;
        // Stretches the rect to fill its parent before scaling, so the scale is measured from a
        // full-size rect.
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;
        float maskWidth = image.preferredWidth;
        float maskHeight = image.preferredHeight;
        float screenRatio = screenWidth / screenHeight;
        float maskRatio = maskWidth / maskHeight;
        // E.g. 1920x1080 screen with a square mask: ratio 1.78 > 1, scale multiplied by 1920/1080
        // = 1.78. The scale starts from one, so each applied sprite gives the same result.
        if (screenRatio > maskRatio)
        {
            rect.localScale = Vector3.one * screenWidth / (maskRatio * screenHeight);
        }
        else
        {
            // E.g. a 1080x1920 portrait screen with a square mask: 0.5625 is not above 1, so scale
            // is 1920 / (1080 / 1) = 1.78 and the height fills the screen.
            rect.localScale = Vector3.one * (screenHeight / (screenWidth / maskRatio));
        }
    }
}
