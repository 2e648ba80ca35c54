/*
 * Describes skill configuration read through XmlSerializer: a skills root holds skill_group
 * elements, each with an unlock condition, per-level skill entries and prices. Lookups go from
 * SkillDataXml's string indexer to a group, then from GetSkillData to one level entry. Both return
 * null when the list was absent from the XML or nothing matches.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("skills")]
public class SkillDataXml
{
    [XmlElement("skill_group")]
    public List<SkillGroup> groups { get; set; }

    /// <summary>
    /// Ids match by exact string equality, so "1" and "01" are different groups, and the first
    /// match wins if ids repeat.
    /// </summary>
    public SkillGroup this[string id]
    {
        get
        {
            SkillGroup group = null;

            if (groups != null)
            {
                group = groups.Find(item => item.id == id);
            }

            return group;
        }
    }
}

public class SkillGroup : InputCollectionXml
{
    [XmlAttribute("id")]
    public string id { get; set; }

    [XmlAttribute("max")]
    public string maxLevel { get; set;}

    [XmlElement("condition")]
    public Condition condition { get; set; }

    [XmlElement("skill")]
    public List<SkillData> skillDatas { get; set; }

    [XmlElement("price1")]
    public int price1 { get; set; }

    [XmlElement("price5")]
    public int price5 { get; set; }

    [XmlElement("price10")]
    public int price10 { get; set; }

    [XmlElement("type")]
    public string type { get; set; }

    /// <summary>
    /// Level is kept as text, so GetSkillData("0") finds level="0" but not level="00".
    /// </summary>
    public SkillData GetSkillData(string level)
    {
        SkillData skillData = null;

        if (skillDatas != null)
        {
            skillData = skillDatas.Find(item => item.level == level);
        }

        return skillData;
    }
}

/// <summary>
/// Uses public fields rather than properties; XmlSerializer fills both, and a missing element
/// leaves the value at 0.
/// </summary>
public class Condition
{
    [XmlElement("level")]
    public int level;

    [XmlElement("star")]
    public int star;
}

public class SkillData
{
    [XmlAttribute("level")]
    public string level { get; set; }

    [XmlElement("use_price")]
    public int usePrice { get; set; }

    [XmlElement("use_effect")]
    public float useEffect {get; set;}

    [XmlElement("use_cool")]
    public float useCool {get; set;}

    [XmlElement("upgrade_price")]
    public int upgrade_price { get; set; }
}
