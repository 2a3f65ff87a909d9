/*
 * Maps the topics XML into a tree: a root list of girl entries, each holding level batches of
 * topics, with topic fields read from XML attributes and isUnlocked set only at runtime.
 * GetUnlockedTopicsByUnlockVariable asks every girl entry for its topics, across all batches,
 * whose unlockVariable equals the key. It returns one TopicGirlTopics per girl with at least one
 * match.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRootAttribute("TopicsData")]
public class TopicsData
{
    [XmlElementAttribute("TopicGirl")]
    public List<TopicGirl> topicGirls;

    public List<TopicGirlTopics> GetUnlockedTopicsByUnlockVariable(string unlockVar)
    {
        List<TopicGirlTopics> myTopics = new List<TopicGirlTopics>();
        for (int i = 0; i < topicGirls.Count; i++)
        {
            List<Topic> unlockedb = topicGirls[i].GetTopicsUnlockedByVariable(unlockVar);
            // Girls without a match are left out, so the result can be empty but is never null.
            if (unlockedb.Count > 0)
            {
                TopicGirlTopics tgTopics;
                // The struct is filled field by field, so every field must be assigned before it
                // is added.
                tgTopics.grillID = topicGirls[i].id;
                tgTopics.topics = unlockedb.ToArray();
                myTopics.Add(tgTopics);
            }
        }
        return myTopics;
    }
}

[XmlTypeAttribute("TopicGirl")]
public class TopicGirl
{
    [XmlAttributeAttribute("id")]
    public int id;

    [XmlAttributeAttribute("name")]
    public string name;

    public List<Topic> GetTopicsUnlockedByVariable(string key)
    {
        List<Topic> topicsByKey = new List<Topic>();

        for (int i = 0; i < topicBatch.Count; i++)
        {
            List<Topic> topics = new List<Topic>();
            // Plain string equality: a null key matches topics whose unlockVariable attribute was
            // absent, since XmlSerializer leaves missing attributes null.
            topics = topicBatch[i].topics.FindAll(x => x.unlockVariable == key);

            if (topics.Count > 0)
                topicsByKey.AddRange(topics);
        }

        return topicsByKey;
    }

    [XmlElementAttribute("TopicBatch")]
    public List<TopicBatch> topicBatch = new List<TopicBatch>();
}

[XmlTypeAttribute("TopicBatch")]
public class TopicBatch
{
    [XmlAttributeAttribute("level")]
    public int level;

    [XmlElementAttribute("Topic")]
    public List<Topic> topics = new List<Topic>();
}

[XmlTypeAttribute("Topic")]
public class Topic
{
    [XmlAttributeAttribute("id")]
    public string id;

    [XmlAttributeAttribute("name")]
    public string name;

    [XmlAttributeAttribute("assetName")]
    public string assetName;

    [XmlAttributeAttribute("unlockVariable")]
    public string unlockVariable;

    [XmlAttributeAttribute("limitVariable")]
    public string limitVariable;

    // not from xml
    public bool isUnlocked = true;
}
