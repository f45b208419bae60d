/*
 * A name and value pair that holds one comma-separated field of a serial line.
 */
namespace RS232
{
    public class DataField
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public DataField()
            : this("", "")
        {

        }
        public DataField(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
