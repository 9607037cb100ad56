// Stand-in for PowerPoint, the host that can't be had here: a presentation
// with only what the add-in reads of it, its slide size in points.
namespace PowerPoint
{
    public class Presentation
    {
        public float SlideWidth;
        public float SlideHeight;

        public Presentation(float slideWidth, float slideHeight)
        {
            SlideWidth = slideWidth;
            SlideHeight = slideHeight;
        }
    }
}
