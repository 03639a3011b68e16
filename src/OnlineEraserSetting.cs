using System.Linq;

/// <summary>The pens of the legacy 12-per-page list of OnlineSelect: one entry per pen number.</summary>
public static class OnlineEraserSetting
{
    public static readonly int[] EraserTable = Enumerable.Range(0, GameDataParams.GetBallNum()).ToArray();
}
