namespace PrinoVex.Archiving.Engine
{
    /// <summary>
    /// How a Filter compares its field with its value in a where clause (prepareFilter).
    /// </summary>
    public enum Operator
    {
        Equal,
        NOTEQUALTO,
        GREATERTHAN,
        GREATERTHANEQUALTO,
        LESSTHAN,
        LESSTHANEQUALTO
    }

    /// <summary>
    /// One condition "FieldName Operator Value" of a where clause; the lists of fields to insert
    /// or update are Filter arrays too, whose Operator is not used.
    /// </summary>
    public class Filter
    {
        public string FieldName;
        public Operator Operator;
        public object Value;
    }
}
