// Stand-in for DigitalRune's ResourcePool, written for this game.
namespace DigitalRune
{
    /// <summary>Global access to resource pools.</summary>
    public static class ResourcePool
    {
        /// <summary>Clears all pools. This replacement keeps no pools, so there is nothing to clear.</summary>
        public static void ClearAll()
        {
        }
    }
}
