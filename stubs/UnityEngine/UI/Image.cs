// Stand-in for Unity's UI (not the real package): Image.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        private float fill = 1f;

        public Sprite sprite { get; set; }

        /// <summary>How much of the image is shown, kept between 0 and 1.</summary>
        public float fillAmount
        {
            get => fill;
            set => fill = System.Math.Clamp(value, 0f, 1f);
        }

        /// <summary>
        /// Sizes the rectangle to the sprite's pixel size. The stand-in sprites carry no pixel size,
        /// so the rectangle keeps its size.
        /// </summary>
        public void SetNativeSize() { }
    }
}
