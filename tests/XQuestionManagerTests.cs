/*
 * Tests XQuestionManager against the database. The Get overloads load a question with its answer
 * choices and apply only the limits passed in. They also look up translations by market, campaign
 * or language. Other tests cover grid questions with sub-questions and their HTML table view,
 * question lists by campaign, prescreener and panelist campaign, and the polling flow. Most tests
 * insert their own Question, translation, Market and Campaign rows and assert on the returned
 * XQuestion, while the grid view test builds one in memory. The static constructor runs before the
 * first test of this class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class XQuestionManagerTests
    {
        /// <summary>
        /// Supplies the polling test's market and panelist numbers, drawn from 1000000 up to
        /// int.MaxValue - 1.
        /// </summary>
        private static readonly Random random = new Random();

        // Under Mono the first HttpUtility call (XQuestionManager decodes its texts) swaps the process's config system for
        // the web one, which lacks App.config's settings the other classes read: make that call here and put the old one back.
        static XQuestionManagerTests()
        {
            // The private static field is read before the first decode, so the exact object in use
            // can be put back afterwards.
            var field = typeof(System.Configuration.ConfigurationManager).GetField("configSystem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            object exeConfig = field.GetValue(null);
            // The decoded result is discarded; only the side effect of this first call matters.
            System.Web.HttpUtility.HtmlDecode("&amp;");
            field.SetValue(null, exeConfig);
        }

        [Fact]
        public void GetAppliesOnlyTheOverridesGiven()
        {
            int id = QuestionManagerTests.NewQuestion(Db.Unique("X"), 1, null, null, 1, "a", "b");
            // The text is stored HTML-encoded so the decode can be seen: "A &amp; B" comes back
            // from the market overload as "A & B".
            Db.Query("UPDATE Question SET QuestionText = 'A &amp; B' WHERE ID = @p0", id);

            // The expected values show that a null maximum length stays null. Validation "email"
            // and both true flags are copied onto Validation, Mandatory and IsNonEditable.
            XQuestion plain = new XQuestionManager().Get(null, "email", true, id, true);
            Assert.Null(plain.MaxLength);
            Assert.Equal("email", plain.Validation);
            Assert.True(plain.Mandatory && plain.IsNonEditable);
            Assert.Equal(new[] { "a", "b" }, plain.AnswerChoice.Select(a => a.AnswerChoiceText));

            // In this overload a whitespace or empty string and DateTime.MinValue count as not
            // given. " " leaves MaxLength null, "" leaves MinRange null and MinValue leaves MinDt
            // null. "2", "9" and the 2030 date are applied.
            XQuestion market = new XQuestionManager().Get(" ", null, "2", "", "9", DateTime.MinValue, new DateTime(2030, 1, 1), false, id, false, 5);
            Assert.Null(market.MaxLength);
            Assert.Equal("2", market.MinLength);
            Assert.Null(market.MinRange);
            Assert.Equal("9", market.MaxRange);
            Assert.Null(market.MinDt);
            Assert.Equal(new DateTime(2030, 1, 1), market.MaxDt);
            Assert.Equal("A & B", market.QuestionText);

            // The campaign overload sets MaxLength to "10". A question without sub-questions keeps
            // SubQuestions null rather than getting an empty list.
            XQuestion campaign = new XQuestionManager().Get("10", null, false, id, 3, true);
            Assert.Equal("10", campaign.MaxLength);
            Assert.Null(campaign.SubQuestions);
            // An ID with no question row makes both overloads return null.
            Assert.Null(new XQuestionManager().Get(null, null, false, -1, false));
            Assert.Null(new XQuestionManager().Get(null, null, null, null, null, null, null, false, -1, false, 5));
        }

        [Fact]
        public void TranslationCheckIsForTheMarketOrCampaignLanguage()
        {
            int id = QuestionManagerTests.NewQuestion(Db.Unique("X"), 1, null, null, 1, "a", "b");
            // These are the two choice IDs, in insert order, that a translation must cover to
            // count as complete.
            var choices = Db.Query("SELECT ID FROM AnswerChoice WHERE QuestionId = @p0 ORDER BY ID", id).Rows;
            int french = Db.Insert("INSERT INTO QuestionTranslation (QuestionId, QuestionText, LanguageId) VALUES (@p0, 'q', 11)", id);
            // Language 11 gets a row for both choices under its question translation. Language 12
            // gets only one choice row, under question translation 0.
            Db.Query("INSERT INTO AnswerChoiceTranslation (QuestionTranslationId, AnswerChoiceId, LanguageId) VALUES (@p0, @p1, 11), (@p0, @p2, 11), (0, @p1, 12)",
                french, choices[0][0], choices[1][0]);
            Db.Insert("INSERT INTO QuestionTranslation (QuestionId, QuestionText, LanguageId) VALUES (@p0, 'q', 12)", id);
            int france = Db.Insert("INSERT INTO Market (MarketName, LanguageId) VALUES ('France', 11)");
            int germany = Db.Insert("INSERT INTO Market (MarketName, LanguageId) VALUES ('Germany', 12)");
            int frenchCampaign = Db.Insert("INSERT INTO Campaign (MarketId) VALUES (@p0)", france);
            // This campaign sits in market France but has its own LanguageId 13, which has no
            // translations. The false result below shows the campaign's language is checked rather
            // than its market's. frenchCampaign has no LanguageId and passes through France's 11.
            int germanCampaign = Db.Insert("INSERT INTO Campaign (MarketId, LanguageId) VALUES (@p0, 13)", france);
            var manager = new XQuestionManager();

            Assert.True(manager.Get(null, null, null, null, null, null, null, false, id, false, france).isAllTranslationAvailable);
            Assert.False(manager.Get(null, null, null, null, null, null, null, false, id, false, germany).isAllTranslationAvailable);
            Assert.True(manager.Get(null, null, false, id, frenchCampaign, false).isAllTranslationAvailable);
            Assert.False(manager.Get(null, null, false, id, germanCampaign, false).isAllTranslationAvailable);
        }

        [Fact]
        public void GridQuestionGetsSubQuestionsAndItsView()
        {
            int group = QuestionManagerTests.NewQuestion(Db.Unique("G"), 13, true, null, 1, "Col");
            // The asserts below show that sub becomes the group's only sub-question and that Col
            // is its column header.
            int sub = QuestionManagerTests.NewQuestion(Db.Unique("S"), 13, null, group);

            XQuestion question = new XQuestionManager().Get(null, null, null, null, null, null, null, false, group, false, 0);

            Assert.Equal(new[] { sub }, question.SubQuestions.Select(q => q.ID));
            Assert.Contains("<td align='center'>Col</td>", question.GridTypeQuestionView);
            // The overload with the extra trailing argument builds the same view as the market
            // overload.
            Assert.Equal(question.GridTypeQuestionView, new XQuestionManager().Get(null, null, false, group, false, 0, 6).GridTypeQuestionView);

            // The sub-questions come in the language asked for.
            Db.Query("INSERT INTO QuestionTranslation (QuestionId, QuestionText, LanguageId) VALUES (@p0, 'sub9', 9)", sub);
            Assert.Equal("sub9", new XQuestionManager().Get(null, null, false, group, false, 0, 9).SubQuestions.Single().QuestionText);
            // The overload with four trailing nulls gives the same translated sub-question text.
            Assert.Equal("sub9", new XQuestionManager().Get(null, null, false, group, false, 0, 9, null, null, null, null).SubQuestions.Single().QuestionText);
            // The prescreener XML lists the group question by ID. Loading by prescreener and
            // language 9 must translate its sub-questions too.
            int prescreener = Db.Insert("INSERT INTO PreScreener (PrescreenerXML) VALUES (@p0)",
                "<XCampiagn><pages><XPage><questions><XQuestion><ID>" + group + "</ID></XQuestion></questions></XPage></pages></XCampiagn>");
            Assert.Equal("sub9", new XQuestionManager().QuestionGetByPrescreen(prescreener, 9).Single().SubQuestions.Single().QuestionText);
        }

        [Fact]
        public void GridViewHasHeaderAndAlternatingRows()
        {
            // Built without a database row; only AnswerChoice and SubQuestions feed the view.
            var question = new XQuestion
            {
                AnswerChoice = new List<AnswerChoice> { new AnswerChoice { AnswerChoiceText = "A" }, new AnswerChoice { AnswerChoiceText = "B" } },
                SubQuestions = new List<Question> { new Question { QuestionText = "s1" }, new Question { QuestionText = "s2" }, new Question { QuestionText = "s3" } }
            };
            // Each sub-question row ends with one empty cell per answer choice, so two here.
            string cells = "<td></td><td></td></tr>";
            // The header starts with an empty 30% cell and then one centred cell per choice. The
            // rows alternate rgRow and rgAltRowb, starting with rgRow, so s1 and s3 get rgRow.
            Assert.Equal("<table width='100%' class='gridBorder'><tr class='gridtypequestionHeader'><td width='30%' ></td>"
                + "<td align='center'>A</td><td align='center'>B</td></tr>"
                + "<tr class='rgRow'><td align='center'>s1</td>" + cells + "<tr class='rgAltRowb'><td align='center'>s2</td>" + cells
                + "<tr class='rgRow'><td align='center'>s3</td>" + cells + "</table>", new XQuestionManager().CreateGridTypeQuestionView(question));

            // With no sub-questions the view is the empty string, not a table holding only the
            // header.
            question.SubQuestions.Clear();
            Assert.Equal("", new XQuestionManager().CreateGridTypeQuestionView(question));
        }

        [Fact]
        public void GetInALanguageReadsTheTranslation()
        {
            int id = QuestionManagerTests.NewQuestion(Db.Unique("X"), 1, null, null, 1, "one");
            int choice = (int)Db.Query("SELECT ID FROM AnswerChoice WHERE QuestionId = @p0", id).Rows[0][0];
            int translation = Db.Insert("INSERT INTO QuestionTranslation (QuestionId, QuestionText, LanguageId) VALUES (@p0, 'eins?', 9)", id);
            Db.Insert("INSERT INTO AnswerChoiceTranslation (QuestionTranslationId, AnswerChoiceId, AnswerChoiceText, LanguageId) VALUES (@p0, @p1, 'eins', 9)", translation, choice);
            // Only language 9 has translations, so the Germany market is translated and the France
            // market (language 10) is not.
            int germany = Db.Insert("INSERT INTO Market (MarketName, LanguageId) VALUES ('Germany', 9)");
            int france = Db.Insert("INSERT INTO Market (MarketName, LanguageId) VALUES ('France', 10)");

            // Language 9 is asked for directly, so the translated question and choice texts are
            // used. "4" and "7" fill MaxLength and MaxRange.
            XQuestion question = new XQuestionManager().Get("4", null, true, id, false, 0, 9, "", "7", null, null);

            Assert.Equal("eins?", question.QuestionText);
            Assert.Equal("eins", question.AnswerChoice.Single().AnswerChoiceText);
            Assert.Equal("4", question.MaxLength);
            Assert.Equal("7", question.MaxRange);
            Assert.Equal("eins?", new XQuestionManager().Get(null, null, false, id, false, germany, 0).QuestionText);
            // With no language 10 translation, the untranslated text comes back, which ends in "
            // text".
            Assert.EndsWith(" text", new XQuestionManager().Get(null, null, false, id, false, france, 0).QuestionText);
        }

        [Fact]
        public void GetQuestionsListsEveryQuestionWithChoices()
        {
            int id = QuestionManagerTests.NewQuestion(Db.Unique("X"), 1, null, null, 1, "c");
            var manager = new XQuestionManager();
            // The command is passed by ref; the test checks only the returned list, not the
            // command afterwards.
            SqlCommand command = new SqlCommand();

            // Single() on the question and on its choices checks that the question appears once
            // with exactly its own choice.
            Assert.Equal("c", manager.GetQuestions().Single(q => q.ID == id).AnswerChoice.Single().AnswerChoiceText);
            Assert.Contains(manager.GetQuestions(new XQuestionManager(), ref command), q => q.ID == id);
        }

        [Fact]
        public void QuestionsOfCampaignPrescreenerAndPanelistCampaign()
        {
            int first = QuestionManagerTests.NewQuestion(Db.Unique("X"), 1, null, null, 1, "f");
            int second = QuestionManagerTests.NewQuestion(Db.Unique("X"), 1, null, null, 1, "s");
            // INSERT IGNORE keeps a row with the fixed ID 2107 present without failing when it
            // already exists.
            Db.Query("INSERT IGNORE INTO Question (ID, QuestionName, QuestionTypeId, QuestionCategoryId) VALUES (2107, 'fixed', 1, 1)");
            int campaign = Db.Insert("INSERT INTO Campaign (CampaignXML) VALUES ('<campaign/>')");
            // The Sequence order (second, first, 2107) differs from the ID order. The result's
            // order therefore shows the list follows Sequence.
            Db.Query("INSERT INTO CampaignQuestionnaire (CampaignId, QuestionId, Sequence) VALUES (@p0, @p1, 1), (@p0, @p2, 2), (@p0, 2107, 3)", campaign, second, first);
            var manager = new XQuestionManager();

            List<XQuestion> byCampaign = manager.QuestionGetByCampaign(campaign, 6);
            Assert.Equal(new[] { second, first, 2107 }, byCampaign.Select(q => q.ID));
            Assert.Equal("f", byCampaign[1].AnswerChoice.Single().AnswerChoiceText);
            // An unknown campaign gives null, not an empty list.
            Assert.Null(manager.QuestionGetByCampaign(-1, 6));

            int prescreener = Db.Insert("INSERT INTO PreScreener (PrescreenerXML) VALUES (@p0)",
                "<XCampiagn><pages><XPage><questions><XQuestion><ID>" + first + "</ID></XQuestion></questions></XPage></pages></XCampiagn>");
            Assert.Equal(new[] { first }, manager.QuestionGetByPrescreen(prescreener, 6).Select(q => q.ID));

            // The panelist prefers language 14. first has a 14 translation and second only a 15
            // one, so first comes back translated and second untranslated.
            int panelist = Db.Insert("INSERT INTO Panelist (LanguagePreference) VALUES (14)");
            Db.Query("INSERT INTO QuestionTranslation (QuestionId, QuestionText, LanguageId) VALUES (@p0, 'f14', 14), (@p1, 's15', 15)", first, second);
            int panelistCampaign = Db.Insert("INSERT INTO PanelistCampaign (PanelistId, CampaignId) VALUES (@p0, @p1)", panelist, campaign);
            string xml = null, error = null;
            int panelistId = 0;
            // The ref arguments come back filled with the campaign XML and the panelist ID. The
            // list holds second and first only, not 2107.
            List<XQuestion> forPanelist = manager.QuestionGetByPanelistCampign(panelistCampaign, ref xml, ref error, ref panelistId);
            Assert.Equal(new[] { second, first }, forPanelist.Select(q => q.ID));
            Assert.Equal("f14", forPanelist[1].QuestionText);
            Assert.EndsWith(" text", forPanelist[0].QuestionText);
            Assert.Equal("<campaign/>", xml);
            Assert.Equal(panelist, panelistId);

            // An unknown panelist campaign returns null and leaves a non-empty message in error.
            Assert.Null(manager.QuestionGetByPanelistCampign(-1, ref xml, ref error, ref panelistId));
            Assert.NotEqual("", error);
        }

        [Fact]
        public void PollingQuestionIsAskedUntilAnsweredAndAnswersMapToChoices()
        {
            int id = QuestionManagerTests.NewQuestion(Db.Unique("P"), 1, null, null, 1, "yes", "no");
            int market = random.Next(1000000, int.MaxValue), panelist = random.Next(1000000, int.MaxValue);
            Db.Insert("INSERT INTO PollingQuestion (QuestionId, MarketId) VALUES (@p0, @p1)", id, market);
            // A unique culture name lets the culture lookup match only this language row.
            string culture = Db.Unique("fr-");
            int french = Db.Insert("INSERT INTO Language (LanguageName, LanguageCulture) VALUES ('French', @p0)", culture);
            Db.Insert("INSERT INTO QuestionTranslation (QuestionId, QuestionText, LanguageId) VALUES (@p0, 'oui ou non', @p1)", id, french);
            var manager = new XQuestionManager();

            // Asked in the French culture the text is the translation; asked in en-US it ends in "
            // text".
            Assert.Equal("oui ou non", manager.GetPollingQuestionByMarket(panelist, market, culture).Tables[0].Rows[0]["QuestionText"]);
            // Table 0 holds the one question for the market, and table 1 its two choices.
            DataSet before = manager.GetPollingQuestionByMarket(panelist, market, "en-US");
            Assert.Equal(id, (int)before.Tables[0].Rows.Cast<DataRow>().Single()["ID"]);
            Assert.EndsWith(" text", (string)before.Tables[0].Rows[0]["QuestionText"]);
            Assert.Equal(2, before.Tables[1].Rows.Count);

            // The answer is the choice IDs joined by commas; for choices 41 and 42 it would be
            // "41,42".
            string answer = string.Join(",", before.Tables[1].Rows.Cast<DataRow>().Select(r => r["ID"]));
            manager.InsertPollingData(new List<PanelistProfilingData> { new PanelistProfilingData { PanelistId = panelist, QuestionId = (short)id, Answer = answer } });
            // Once profiling data for the question is stored, the market lookup no longer returns
            // it for this panelist.
            Assert.Empty(manager.GetPollingQuestionByMarket(panelist, market, "en-US").Tables[0].Rows);

            // The comma list maps back to the choice texts in order, yes then no.
            Assert.Equal(new[] { "yes", "no" }, manager.GetMappedquestions(answer).Rows.Cast<DataRow>().Select(r => (string)r["AnswerChoiceText"]));
        }
    }
}
