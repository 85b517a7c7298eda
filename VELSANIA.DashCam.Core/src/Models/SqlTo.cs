/*
 * Models a list of SQL items, each tied to a table and column, with an integer type.
 */
namespace VELSANIA.DashCam.Core.Models {
    public class SqlToModel {
        public List<SqlItemToModel> item { set; get; }
    }

    public class SqlItemToModel {
        public string TableName { set; get; }
        public string ColumnName { set; get; }
        public string Sql { set; get; }

        public int Type { set; get; }
    }
}
