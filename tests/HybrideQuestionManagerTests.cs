/*
 * Inserts a hybrid question with a unique text and expression and checks that HybrideQuestionGet,
 * filtered by ID, maps both columns onto the returned entity.
 */
using System.Collections.Generic;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class HybrideQuestionManagerTests
    {
        [Fact]
        public void AHybridQuestionComesWithItsTextAndExpression()
        {
            // Making the expression unique as well means a match proves both columns were read
            // from this row.
            string text = Db.Unique("H"), expression = "(Q1 = A$" + Db.Unique("A") + ")";
            int hybrid = Db.Insert("INSERT INTO HybrideQuestion (QuestionText, ExpressionIdText) VALUES (@p0, @p1)", text, expression);

            HybrideQuestion found = new HybrideQuestionManager().HybrideQuestionGet(
                new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("ID", hybrid) }).Single();

            Assert.Equal(text, found.QuestionText);
            Assert.Equal(expression, found.ExpressionIdText);
        }
    }
}
