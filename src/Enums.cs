namespace Audio
{
    public enum Grade
    {
        AlphaUpper = 0, AlphaLower = 1,
        BetaUpper = 2, BetaLower = 3,
        GammaUpper = 6, GammaLower = 7,
        DeltaUpper = 17, DeltaLower = 20,
        EpsilonUpper = 49, EpsilonLower = 64,
        ZetaUpper = 80, ZetaLower = 85
    }

    public enum ChannelMode
    {
        Excitation1 = 0, Excitation2, Excitation3, Excitation4, Excitation5, Excitation6, Excitation7, Excitation8, MONO, POLY
    }

    public enum CaseMode
    {
        UpperCase, LowerCase = 1
    }

    public enum Alignment
    {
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
        RouteBeta
    }
}
