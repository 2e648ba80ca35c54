/*
 * Defines the leaf node of the SimpleJSON tree, which keeps each scalar as a string, and a static
 * JSON entry point that forwards to JSONNode.Parse. The numeric and bool constructors store
 * through the inherited As setters. Both ToString overloads wrap the escaped string in quotes and
 * ignore the prefix, so numbers also come out as JSON strings.
 */
namespace SimpleJSON
{
    public class JSONData : JSONNode
    {
        #region common interface

        private string m_Data;

        public JSONData(string aData)
        {
            m_Data = aData;
        }
        public JSONData(float aData)
        {
            AsFloat = aData;
        }
        public JSONData(double aData)
        {
            AsDouble = aData;
        }
        public JSONData(bool aData)
        {
            AsBool = aData;
        }
        public JSONData(int aData)
        {
            AsInt = aData;
        }

        public override string Value
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        public override string ToString()
        {
            return "\"" + Escape(m_Data) + "\"";
        }
        public override string ToString(string aPrefix)
        {
            return "\"" + Escape(m_Data) + "\"";
        }

        #endregion common interface

        #region serialization

        /// <summary>
        /// Picks the first binary tag whose round trip reproduces the stored text: the value is
        /// read as int, float, double and bool in turn and written into a fresh node, and the first
        /// type whose text equals m_Data is written as that tag plus its binary value; if none
        /// match, the raw string is written under the Value tag. For example, "42" round-trips as
        /// an int and is written as the IntValue tag followed by four bytes.
        /// </summary>
        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            var tmp = new JSONData("");

            tmp.AsInt = AsInt;
            if (tmp.m_Data == this.m_Data)
            {
                aWriter.Write((byte)JSONBinaryTag.IntValue);
                aWriter.Write(AsInt);
                return;
            }
            tmp.AsFloat = AsFloat;
            if (tmp.m_Data == this.m_Data)
            {
                aWriter.Write((byte)JSONBinaryTag.FloatValue);
                aWriter.Write(AsFloat);
                return;
            }
            tmp.AsDouble = AsDouble;
            if (tmp.m_Data == this.m_Data)
            {
                aWriter.Write((byte)JSONBinaryTag.DoubleValue);
                aWriter.Write(AsDouble);
                return;
            }
            tmp.AsBool = AsBool;
            if (tmp.m_Data == this.m_Data)
            {
                aWriter.Write((byte)JSONBinaryTag.BoolValue);
                aWriter.Write(AsBool);
                return;
            }

            // write m_Data as default
            aWriter.Write((byte)JSONBinaryTag.Value);
            aWriter.Write(this.m_Data);
        }

        #endregion serialization

    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }

}
