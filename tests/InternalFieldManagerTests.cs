/*
 * Inserts an internal field with a unique name and column and checks that InternalFieldsGet,
 * filtered by ID, returns it with FieldName and ColumnName mapped.
 */
using System.Collections.Generic;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class InternalFieldManagerTests
    {
        [Fact]
        public void AnInternalFieldComesWithItsNameAndColumn()
        {
            string name = Db.Unique("Field"), column = Db.Unique("Col");
            // QuestionTypeId 1 only fills the insert, since the lookup uses the ID alone.
            int field = Db.Insert("INSERT INTO InternalFields (QuestionTypeId, FieldName, ColumnName) VALUES (1, @p0, @p1)", name, column);

            InternalFields found = new InternalFieldManager().InternalFieldsGet(
                new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("ID", field) }).Single();

            Assert.Equal(name, found.FieldName);
            Assert.Equal(column, found.ColumnName);
        }
    }
}
