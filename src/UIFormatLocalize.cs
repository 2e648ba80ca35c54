/*
 * Localizes a label through FormatLocalize with a parameter dictionary, recomputing the text when
 * the key or dictionary is replaced.
 */
using UnityEngine;

public class UIFormatLocalize : UILocalize
{
    
    FormatLocalize
        m_FormatLocalize = new FormatLocalize();

    public System.Collections.Generic.Dictionary<string,string> param
    {
        set
        {
            // This is a reference comparison: assigning the same dictionary after editing it does
            // not relocalize, but Set does.
            if (m_FormatLocalize.param != value)
            {
                m_FormatLocalize.param = value;
                OnLocalize();
            }
        }
        get
        {
            return m_FormatLocalize.param;
        }
    }

    public void Set(string key, System.Collections.Generic.Dictionary<string,string> param)
    {
        this.key = key;
        m_FormatLocalize.Set(param);
        OnLocalize();
    }

    public override void OnLocalize()
    {
        // An empty key blanks the text instead of looking anything up.
        if (string.IsNullOrEmpty(key))
        {
            this.value = string.Empty;
        }
        if(!string.IsNullOrEmpty(key))
        {
            this.value = m_FormatLocalize.Get(key);
        }
    }
}
