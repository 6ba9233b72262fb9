// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic, Text, Image and RawImage (engine stand-in):
// state holders; StandIn.Player.Describe shows a Text's text and an Image's or RawImage's art name.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public virtual Material material { get; set; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic
    {
        /// <summary>Nothing is drawn, so the material is used as given.</summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";

        public override string StandInDescribe() { return "Text \"" + text + "\""; }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public bool preserveAspect { get; set; }
        /// <summary>No art is drawn, so an image has no size of its own.</summary>
        public float preferredWidth { get { return 0f; } }
        public float preferredHeight { get { return 0f; } }

        public override string StandInDescribe() { return sprite == null ? null : "Image " + sprite.name; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }

        public override string StandInDescribe() { return texture == null ? null : "RawImage " + texture.name; }
    }
}
