/*
 * Declares named integer constants for wave format tags, channel modes, letter case, alignment,
 * direction and routing.
 */
namespace Audio
{
    public enum WaveFormatTag
    {
        /// <summary>
        /// Values are explicit and not contiguous, so casting an unlisted integer gives an unnamed
        /// value.
        /// </summary>
        Unknown = 0, Pcm = 1,
        Adpcm = 2, IeeeFloat = 3,
        ALaw = 6, MuLaw = 7,
        ImaAdpcm = 17, G723Adpcm = 20,
        Gsm610 = 49, G721Adpcm = 64,
        Mpeg = 80, MpegLayer3 = 85
    }

    public enum ChannelMode
    {
        /// <summary>
        /// MONO is 8 and POLY is 9.
        /// </summary>
        Excitation1 = 0, Excitation2, Excitation3, Excitation4, Excitation5, Excitation6, Excitation7, Excitation8, MONO, POLY
    }

    public enum CaseMode
    {
        UpperCase, LowerCase = 1
    }

    public enum Alignment
    {
        /// <summary>
        /// LEFT3 is 8, CENTER 11, RIGHT3 14.
        /// </summary>
        MULTI1 = 0, MULTI2, MULTI3, MULTI4, MULTI5, MULTI6, MULTI7, MULTI8, LEFT3, LEFT2, LEFT1, CENTER, RIGHT1, RIGHT2, RIGHT3
    }

    public enum Direction
    {
        Forward = 0, Backward
    }

    public enum Route
    {
        RouteUpper = 0,
        RouteLower = 1,
        /// <summary>
        /// Implicitly 2.
        /// </summary>
        RouteBeta
    }
}
