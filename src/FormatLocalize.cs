/*
 * Fills localized text templates with named parameters: Get looks up a key through Localization,
 * and ApplyParams replaces each [%name] marker with the matching dictionary value.
 */
using UnityEngine;
using System.Collections.Generic;

public class FormatLocalize
{
    private Dictionary<string, string> m_Params = new Dictionary<string, string>();
    public Dictionary<string, string> param
    {
        get { return m_Params; }
        set
        {
            if (m_Params != value)
                m_Params = value;
        }
    }
    public void Set(Dictionary<string, string> param)
    {
        m_Params = param;
    }
    string ApplyParams(string formatText)
    {
        string text = formatText;
        if (m_Params != null)
        {
            foreach (KeyValuePair<string, string> keyvalue in m_Params)
            {
                // For example, with n mapped to 5, "Win [%n] coins" becomes "Win 5 coins"; markers
                // with no entry stay as written.
                text = text.Replace(string.Format("[%{0}]", keyvalue.Key), keyvalue.Value);
            }
        }
        return text;
    }
    /// <summary>
    ///  Get formatted content with certain key.
    /// </summary>
    /// <param name="key"> localization key</param>
    /// <returns>formatted content</returns>
    public string Get(string key)
    {
        if (!string.IsNullOrEmpty(key))
        {
            string baseValue = Localization.Get(key);
            return ApplyParams(baseValue);
        }
        // A null or empty key gives null without a lookup.
        return null;
    }
}
