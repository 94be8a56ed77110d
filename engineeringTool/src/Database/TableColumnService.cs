/*
 * Groups enums whose members name the columns of the configuration URL, object icon and user
 * tables that TableService creates, in column order.
 */
namespace engineeringTool.Database
{
    public class TableColumnService
    {

        public enum ColumnConfigurationURL
        {
            URL,
            TYPE
        }

        public enum ColumnObjectIcon
        {
            ICONID,
            NAME
        }

        public enum ColumnUsers
        {
            USERID,
            FRISTNAME,
            LASTNAME,
            TOKEN,
            EMAIL,
            STATUS,
            USERIMAGE
        }

    }
}
