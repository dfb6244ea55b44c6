/// <summary>
/// Play counters sent by AnalyticManager and saved with the game.
/// </summary>
public class AnalyticCard
{
    public int UniqueVisits;
    public int Dogs_Known;
    public int RegularEarned;
    public int GoldEarned;
    public int VisitsToday;
    public int Purchases;
    public int OwnedItems;
    public bool ParkOwned;
    public bool SubwayOwned;
}
