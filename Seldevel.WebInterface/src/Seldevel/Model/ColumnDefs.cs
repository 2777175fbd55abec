using Seldevel.Model;

namespace Seldevel.Model
{
    // The kinds of grid column; a grid tells the client which kind each column is.

    public class PlainColumnDef : ColumnDef
    {
    }

    public class TimeColumnDef : ColumnDef
    {
    }

    public class StatusColumnDef : ColumnDef
    {
    }

    public class LinkColumnDef : ColumnDef
    {
    }

    public class SparklineColumnDef : ColumnDef
    {
    }

    public class BarColumnDef : ColumnDef
    {
    }
}
