namespace BLEConsole.Extensions
{
    /// <summary>
    /// Extensions for primitives.
    /// </summary>
    /// <remarks>
    /// Prefer placing shared extensions here instead of cluttering other
    /// files and creating mixed responsibilities. The silly number of
    /// classes is for organizational purposes only, to make it convenient
    /// to locate as the shared extension library grows. It's just named
    /// separately so it's not put into the same logical class.
    /// </remarks>
    public static class PrimitiveExtensions
    {
        /// <summary>
        /// Returns a value indicated whether a bit is set to true.
        /// </summary>
        public static bool IsBitSet(this byte value, int position)
        {
            // The position is used as given. For the byte overload, positions 8 and above give
            // false, while for the int shift the count wraps mod 32.
            return 0 != (value & (1 << position));
        }

        /// <summary>
        /// Returns a value indicated whether a bit is set to true.
        /// </summary>
        public static bool IsBitSet(this ushort value, int position)
        {
            return 0 != (value & (1 << position));
        }
    }
}
