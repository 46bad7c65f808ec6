/*
 * Exercises QuestionManager end to end against the database. Questions are created through
 * QuestionSave by the shared NewQuestion helper, read back through the search, get, picker,
 * library and list methods, and changed through the delete and schema methods. A grid question is
 * built as a parent with IsGridType true plus sub-questions whose groupId points at it.
 * Sub-question choices are inserted with SQL so that they can carry a ParentAnswerChoice. Each
 * test makes fresh rows with names from Db.Unique and asserts on their IDs, so rows already in the
 * tables do not disturb the checks.
 */
using System.Collections.Generic;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class QuestionManagerTests
    {
        /// <summary>Saves a question with the given answer choice texts through QuestionSave.</summary>
        public static int NewQuestion(string name, byte typeId = 1, bool? isGrid = null, int? groupId = null, byte categoryId = 1, params string[] choices)
        {
            // Choices keep their argument order and get 1-based sequence numbers, so "Yes", "No"
            // become sequences 1 and 2. Because params comes last, a caller passing choices must
            // also give every optional argument positionally.
            var question = new Question
            {
                QuestionName = name, QuestionText = name + " text", QuestionTypeId = typeId, QuestionCategoryId = categoryId,
                IsGridType = isGrid, GroupId = groupId, IsActive = true,
                AnswerChoice = choices.Select((c, i) => new AnswerChoice { AnswerChoiceText = c, AnswerChoiceSequence = (short)(i + 1), IsActive = true }).ToList()
            };
            return new QuestionManager().QuestionSave(question);
        }

        [Fact]
        public void QuestionSaveStoresQuestionAndChoicesAndSearchReadsThemBack()
        {
            string name = Db.Unique("Q");
            int id = NewQuestion(name, 1, null, null, 1, "Yes", "No");
            Assert.True(id > 0);

            Question read = new QuestionManager().QuestionSearch(id, 0, 0, null, null).Single();
            Assert.Equal(name, read.QuestionName);
            Assert.Equal(new[] { "Yes", "No" }, read.AnswerChoice.Select(a => a.AnswerChoiceText));

            read.QuestionName = name + "b";
            read.AnswerChoice[0].AnswerChoiceText = "Yes!";
            // Saving a question that already has an ID updates it in place. The same ID comes
            // back, and the edited choice text replaces the old text rather than adding a third
            // choice.
            Assert.Equal(id, new QuestionManager().QuestionSave(read));
            Question again = new QuestionManager().QuestionGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@ID", id) }).Single();
            Assert.Equal(name + "b", again.QuestionName);
            Assert.Equal(new[] { "Yes!", "No" }, again.AnswerChoice.Select(a => a.AnswerChoiceText));

            // A null question is expected to return 0 rather than throw.
            Assert.Equal(0, new QuestionManager().QuestionSave(null));
        }

        [Fact]
        public void PickerListsAndCategoryListsFindTheQuestion()
        {
            string name = Db.Unique("Q");
            int id = NewQuestion(name);
            // Same setup but with category 4. The last asserts expect the external-sample list to
            // leave this question out while the full list keeps both.
            int internalId = NewQuestion(name + "i", 1, null, null, 4);
            var manager = new QuestionManager();

            // The text search also matches name + "i", so the result is narrowed by exact name
            // before the ID is read.
            Assert.Equal(id, manager.QuestionSearchByIdandTextGet(name, 1).Single(q => q.QuestionName == name).ID);
            // First relies on the exact match coming back ahead of the "i" variant.
            Assert.Equal(id, manager.QuestionQueryBuilderGet(0, name, null, 0).First().ID);
            Assert.Contains(manager.QuestionQueryBuilderGet(), q => q.ID == id && q.QuestionName == name);
            // A filter on the exact longer name yields only the category-4 question.
            Question built = manager.QuestionQueryBuilderGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@QuestionName", name + "i") }).Single();
            Assert.Equal(internalId, built.ID);

            // These list methods return a DataSet, and the ID column of its first table is read as
            // int.
            var all = manager.GetAllQuestions().Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => (int)r["ID"]).ToList();
            var external = manager.GetAllQuestionsExternalSample().Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => (int)r["ID"]).ToList();
            Assert.Contains(id, all);
            Assert.Contains(internalId, all);
            Assert.Contains(id, external);
            Assert.DoesNotContain(internalId, external);
        }

        [Fact]
        public void PanelistAssociatedChecksAllowDeleteOnlyWhenNobodyAnswered()
        {
            // Type 13 with IsGridType true forms the grid parent. Its choices "Col1" and "Col2"
            // are the columns that sub-question choices hang from.
            int group = NewQuestion(Db.Unique("G"), 13, true, null, 1, "Col1", "Col2");
            var parentChoices = new QuestionManager().QuestionSearch(group, 0, 0, null, null).Single().AnswerChoice;
            int sub = NewQuestion(Db.Unique("S"), 13, null, group);
            // NewQuestion cannot set ParentAnswerChoice, so the sub-question's choice is inserted
            // directly and linked to the first parent column.
            int subChoice = Db.Insert("INSERT INTO AnswerChoice (QuestionId, AnswerChoiceText, ParentAnswerChoice) VALUES (@p0, 'c', @p1)", sub, parentChoices[0].ID);
            var manager = new QuestionManager();

            // With no profiling answers yet, every check returns true, meaning the question or
            // choice may still be deleted.
            Assert.True(manager.IsQuestionPanelistAssociated(group));
            Assert.True(manager.IsAnswerChoicePanelistAssociated(group, parentChoices[0].ID));
            Assert.True(manager.IsQuestionPanelistAssociatedGridType(group));
            Assert.True(manager.IsAnswerChoicePanelistAssociatedForGridType(group, parentChoices[0].ID));

            // The group's answer is stored as comma-joined choice IDs, e.g. "12,13", so both
            // parent choices count as answered.
            Db.Insert("INSERT INTO PanelistProfilingData (PanelistId, QuestionId, Answer) VALUES (1, @p0, @p1)", group, parentChoices[0].ID + "," + parentChoices[1].ID);
            Db.Insert("INSERT INTO PanelistProfilingData (PanelistId, QuestionId, Answer) VALUES (1, @p0, @p1)", sub, subChoice.ToString());
            Assert.False(manager.IsQuestionPanelistAssociated(group));
            Assert.False(manager.IsAnswerChoicePanelistAssociated(group, parentChoices[1].ID));
            Assert.False(manager.IsQuestionPanelistAssociatedGridType(group));
            // The grid-type choice check follows sub-question answers through ParentAnswerChoice.
            // The sub-question answered a choice under column 0, so column 0 is blocked. Column 1
            // stays deletable even though it is listed in the group's own answer.
            Assert.False(manager.IsAnswerChoicePanelistAssociatedForGridType(group, parentChoices[0].ID));
            Assert.True(manager.IsAnswerChoicePanelistAssociatedForGridType(group, parentChoices[1].ID));
        }

        [Fact]
        public void DeletesDeactivateQuestionsAndRemoveChoices()
        {
            int group = NewQuestion(Db.Unique("G"), 13, true, null, 1, "A", "B", "C");
            int sub = NewQuestion(Db.Unique("S"), 13, null, group);
            var choices = new QuestionManager().QuestionSearch(group, 0, 0, null, null).Single().AnswerChoice;
            int subChoice = Db.Insert("INSERT INTO AnswerChoice (QuestionId, AnswerChoiceText, ParentAnswerChoice) VALUES (@p0, 'c', @p1)", sub, choices[1].ID);
            var manager = new QuestionManager();

            Assert.True(manager.DeleteAnswerChoice(group, choices[0].ID, 7));
            // The grid-type delete also removes sub-question choices whose ParentAnswerChoice is
            // "B", as the zero count below confirms. Afterwards only "C" is left on the group.
            Assert.True(manager.DeleteAnswerChoiceGridType(choices[1].ID, 7));
            Assert.Equal(new[] { "C" }, new QuestionManager().QuestionSearch(group, 0, 0, null, null).Single().AnswerChoice.Select(a => a.AnswerChoiceText));
            Assert.Equal(0, Db.Query("SELECT COUNT(*) FROM AnswerChoice WHERE ID = @p0", subChoice).Rows[0][0].ToIntSafe());

            // Deleting a sub-question takes it out of the group's sub-question list.
            Assert.True(manager.QuestionGridTypeDelete(sub, 7));
            Assert.Empty(manager.QuestionGridSubQuestionGet(group));
            // QuestionDelete deactivates rather than removes: search still finds the row, with
            // IsActive false.
            Assert.True(manager.QuestionDelete(new Question { ID = group, ModifiedBy = 7, IsActive = false }));
            Assert.Equal(false, new QuestionManager().QuestionSearch(group, 0, 0, null, null).Single().IsActive);
        }

        [Fact]
        public void GridSubQuestionsGetTheirOwnChoicesAndSchemaIsSaved()
        {
            int group = NewQuestion(Db.Unique("G"), 13, true, null, 1, "Col");
            int first = NewQuestion(Db.Unique("S"), 13, null, group, 1, "x", "y");
            int second = NewQuestion(Db.Unique("S"), 13, null, group);
            var manager = new QuestionManager();

            List<Question> subs = manager.QuestionGridSubQuestionGet(group);
            // Sub-questions come back in creation order, each with only its own choices.
            Assert.Equal(new[] { first, second }, subs.Select(q => q.ID));
            Assert.Equal(new[] { "x", "y" }, subs[0].AnswerChoice.Select(a => a.AnswerChoiceText));
            // A sub-question with no choices gets an empty list, not null.
            Assert.NotNull(subs[1].AnswerChoice);
            Assert.Empty(subs[1].AnswerChoice);

            // The schema string is stored on the group question and read back unchanged.
            Assert.True(manager.QuestionGridTypeSchemaSave(group, "<grid/>"));
            Assert.Equal("<grid/>", new QuestionManager().QuestionSearch(group, 0, 0, null, null).Single().GridTypeSchema);
        }

        [Fact]
        public void MappedQuestionAndQuestionLibrary()
        {
            string name = Db.Unique("Q");
            int id = NewQuestion(name, 2, null, null, 3);
            var manager = new QuestionManager();

            Assert.Equal(name + " text", manager.GetMappedQuestion(id).QuestionText);
            // ID 0 and an ID with no row both give null instead of throwing.
            Assert.Null(manager.GetMappedQuestion(0));
            Assert.Null(manager.GetMappedQuestion(int.MaxValue));

            // The library list carries the name, text and type ID of each question; this question
            // was saved with type 2 and category 3.
            Question fromLibrary = manager.QlibquestionGET().Single(q => q.ID == id);
            Assert.Equal(name, fromLibrary.QuestionName);
            Assert.Equal(name + " text", fromLibrary.QuestionText);
            Assert.Equal(2, fromLibrary.QuestionTypeId);
        }
    }
}
