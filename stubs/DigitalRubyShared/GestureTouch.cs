// Stand-in for DigitalRubyShared's (the Fingers gesture asset's) GestureTouch: one finger on the screen.
namespace DigitalRubyShared
{
    /// <summary>A finger down, in screen pixels, with where it was the frame before.</summary>
    public struct GestureTouch
    {
        public GestureTouch(int id, float x, float y, float previousX, float previousY)
        {
            Id = id; X = x; Y = y; PreviousX = previousX; PreviousY = previousY;
        }

        /// <summary>The finger's id (Touch.fingerId).</summary>
        public int Id { get; }
        public float X { get; }
        public float Y { get; }
        public float PreviousX { get; }
        public float PreviousY { get; }
    }
}
