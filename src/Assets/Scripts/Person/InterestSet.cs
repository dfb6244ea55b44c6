/// <summary>
/// Two small value pairs: InterestSet ties an interest to an integer weight, and NooYorkMoments
/// ties a person name to a shared interest.
/// </summary>
public struct InterestSet
{
    public Interests PersonInterest;
	public int InterestValue;

	public InterestSet(Interests interest, int val)
    {
        PersonInterest = interest;
		InterestValue = val;
    }
}

public struct NooYorkMoments
{
    public string PersonName;
    public Interests SharedInterest;

    public NooYorkMoments(string ps, Interests si)
    {
        PersonName = ps;
        SharedInterest = si;
    }
}
