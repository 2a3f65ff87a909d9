// pairs a girl identifier with her list of topics

public struct TopicGirlTopics
{
    /// <summary>
    /// A plain int rather than an enum; topics stays null in a default struct.
    /// </summary>
    public int grillID;
    public Topic[] topics;
}
