// Stand-in for SQLite.Net-PCL (not served here), handing on to the served sqlite-net-pcl.
// SQLite.Net-PCL's mapping attributes (Table, Column, PrimaryKey, AutoIncrement, Ignore, ...) are
// sqlite-net's own here: sqlite-net matches its attribute types exactly, so the projects that map
// tables import the SQLite namespace globally (<Using Include="SQLite" />) and these namespaces
// only keep the model's usings valid.
namespace SQLite.Net.Attributes
{
    internal static class AttributeNamespace { }
}

namespace SQLite.Net.Converters
{
    internal static class ConverterNamespace { }
}
