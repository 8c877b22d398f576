/*
 * Named Unity layer numbers for physics and rendering.
 */
using Vellatix;

namespace Vellatix.Dirt
{
    /// <summary>
    /// Layer indices.
    /// </summary>
    public static class Layer
    {
        /// <summary>
        /// Values start at 8, the first layer Unity leaves free for user layers.
        /// </summary>
        public const int Bike = 8;
        public const int Wheel = 9;
        public const int Rider = 10;
        public const int Floor = 11;
        public const int IgnorePlayer = 12;
        public const int Target = 15;
        public const int Detector = 16;
    }
}
