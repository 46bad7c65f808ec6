using System.Collections.Generic;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class OperatorManagerTests
    {
        [Fact]
        public void OperatorsOfAQuestionTypeComeWithTheirText()
        {
            // The Operator rows are seeded in db/tables.sql: type 1 (textbox) has "=" first.
            Operator found = new OperatorManager().OperatorGet(
                new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("QuestionTypeId", 1) }).First();

            Assert.Equal("=", found.OperatorText);
            Assert.Equal(1, found.QuestionTypeID);
        }
    }
}
