/*
 * Inserts one operator under a question type of its own and checks that OperatorGet, filtered by
 * QuestionTypeId, returns just that operator with its ID, text and type mapped.
 */
using System;
using System.Collections.Generic;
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
            // A question type number of its own, so that no other row is listed.
            int type = new Random().Next(1000000, int.MaxValue);
            string text = Db.Unique("Op");
            int id = Db.Insert("INSERT INTO Operator (OperatorText, QuestionTypeID) VALUES (@p0, @p1)", text, type);

            Operator found = Assert.Single(new OperatorManager().OperatorGet(
                new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("QuestionTypeId", type) }));

            // Comparing object arrays checks all three fields in one assertion.
            Assert.Equal(new object[] { id, text, type }, new object[] { found.ID, found.OperatorText, found.QuestionTypeID });
        }
    }
}
