/*
 * Works like SImage but for a RawImage and a TextureObject, with no screen scaling. Setting a name
 * starts a load through IconManager and Update assigns the texture once it reports loaded. Unlike
 * SImage, SetSpriteName does not skip an unchanged name, so each call destroys the current texture
 * object and asks for it again.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/SRawImage"), RequireComponent(typeof(RawImage))]
public class SRawImage : MonoBehaviour
{
    private RawImage image;

    private TextureObject textureObject;

    private string assetName;

    private bool isApplied;

    private Texture baseTexture;

    void Awake()
    {
        image = transform.GetComponent<RawImage>();
        // Restored when the name is cleared; a null texture also hides the RawImage.
        baseTexture = image.texture;
        if (baseTexture == null)
            image.enabled = false;
    }

    void Update()
    {
        if (isApplied)
            return;

        // Polled every frame until the texture object finishes loading, then assigned only once.
        if (textureObject != null && textureObject.isLoaded)
        {
            image.enabled = true;
            image.texture = textureObject.texture;
            isApplied = true;
        }
    }

    public string textureName { get { return assetName; } }

    //首先第一次设置就会自动查询是否有缓存，如果有缓存就不会从加载
    public void SetSpriteName(string assetName)
    {
        this.assetName = assetName;
        isApplied = false;
        Initial();
    }

    void Initial()
    {
        if (string.IsNullOrEmpty(assetName))
        {
            if (image == null)
                return;

            image.texture = baseTexture;

            if (baseTexture == null)
                image.enabled = false;

            if (textureObject != null)
            {
                textureObject.Destroy();
                textureObject = null;
            }
        }
        else
        {
            if (textureObject != null)
                textureObject.Destroy();
            // Textures are requested through IconManager.GetSprite using TextureObject as the type
            // argument.
            textureObject = IconManager.GetSprite<TextureObject>(assetName);
            textureObject.LoadAsset();
        }
    }

    void OnDestroy()
    {
        if (textureObject != null)
        {
            textureObject.Destroy();
            textureObject = null;
        }
    }
}
