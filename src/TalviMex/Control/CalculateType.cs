namespace TalviMex.Control
{
    /// <summary>
    /// How a region's result was obtained: numerically (=) or symbolically (→).
    /// </summary>
    public enum CalculateType
    {
        Numeric,
        Symbolic
    }
}
