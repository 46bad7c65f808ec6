/*
 * Checks PanelistProfilingDataManager's profile saves and reads, archiving, sampling,
 * criterion-to-SQL building and panelist registration against the database. Small helpers insert
 * panelists and questions, write or read answers, and build the key-value pairs and
 * PanelistProfilingData rows the manager takes. Every question also gets an Operator row of its
 * type. Most tests make their own panelists and read them back with Answers, which yields
 * QuestionId=Answer strings ordered by question id, so the expectations compare exact lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class PanelistProfilingDataManagerTests
    {
        static int NewPanelist(bool active = true, string created = "NOW()", decimal? rate = null, int? bucket = null)
        {
            // created is placed into the SQL text instead of being bound, so callers pass an
            // expression such as NOW() - INTERVAL 7 MONTH. Null rate or bucket values are bound as
            // DBNull by Db.Query.
            return Db.Insert("INSERT INTO Panelist (Email, IsActive, ResponseRate, BucketId, CreatedDate) VALUES (@p0, @p1, @p2, @p3, " + created + ")",
                Db.Unique("pp") + "@example.org", active, rate, bucket);
        }

        // A question of the given type, with an operator row for that type (GetQuestionType reads the operator's type).
        static short NewQuestion(int type, int category = 1)
        {
            Db.Query("INSERT INTO Operator (QuestionTypeID, OperatorText) VALUES (@p0, '=')", type);
            // The id is narrowed to short because Rows stores it in QuestionId that way. Category
            // 1 is the default, and the Profile searches below pass that id.
            return (short)Db.Insert("INSERT INTO Question (QuestionTypeId, QuestionCategoryId) VALUES (@p0, @p1)", type, category);
        }

        static void Answer(int panelist, short question, string answer)
        {
            // Answers are written active (IsActive 1); the first test inserts the inactive case by
            // hand.
            Db.Query("INSERT INTO PanelistProfilingData (PanelistId, QuestionId, Answer, IsActive) VALUES (@p0, @p1, @p2, 1)", panelist, question, answer);
        }

        static List<string> Answers(int panelist)
        {
            // CONCAT yields strings such as 12=Yes, ordered by question id, to compare with q +
            // "=…".
            return Db.Query("SELECT CONCAT(QuestionId, '=', Answer) FROM PanelistProfilingData WHERE PanelistId = @p0 ORDER BY QuestionId", panelist)
                .Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]).ToList();
        }

        static List<KeyValuePair<string, object>> Pairs(params object[] kv)
        {
            var list = new List<KeyValuePair<string, object>>();
            // Arguments alternate key and value. Keys keep any @ prefix, as the calls with
            // @CampaignId and @Email show.
            for (int i = 0; i < kv.Length; i += 2) list.Add(new KeyValuePair<string, object>((string)kv[i], kv[i + 1]));
            return list;
        }

        static List<PanelistProfilingData> Rows(int panelist, params object[] qa)
        {
            var list = new List<PanelistProfilingData>();
            // Arguments come as (question id, answer) pairs. The question id must be a boxed
            // short, as NewQuestion returns, or the unboxing cast throws.
            for (int i = 0; i < qa.Length; i += 2) list.Add(new PanelistProfilingData { PanelistId = panelist, QuestionId = (short)qa[i], Answer = (string)qa[i + 1] });
            return list;
        }

        [Fact]
        public void PanelistProfileGetReadsAPanelistsAnswersAndGetDataOnlyTheActiveOnes()
        {
            int p = NewPanelist();
            short q1 = NewQuestion(1), q2 = NewQuestion(1);
            Answer(p, q1, "Yes");
            Db.Query("INSERT INTO PanelistProfilingData (PanelistId, QuestionId, Answer, IsActive) VALUES (@p0, @p1, 'Old', 0)", p, q2);

            // With a PanelistId filter, both the active and the inactive answer are returned, Yes
            // before Old.
            var all = new PanelistProfilingDataManager().PanelistProfileGet(Pairs("PanelistId", p));
            Assert.Equal(new[] { "Yes", "Old" }, all.Select(a => a.Answer));
            // With no filter, every panelist's answers are listed; the test only checks that this
            // one is among them.
            Assert.Contains(new PanelistProfilingDataManager().PanelistProfileGet(), a => a.PanelistId == p && a.QuestionId == q1);
            // PanelistProfileGetData leaves out the inactive Old row.
            Assert.Equal("Yes", new PanelistProfilingDataManager().PanelistProfileGetData(Pairs("PanelistId", p)).Single().Answer);
        }

        [Fact]
        public void PanelistProfileSaveStoresTheRowsAndReplacesAnAnswerGivenAgain()
        {
            int p = NewPanelist();
            short q1 = NewQuestion(1), q2 = NewQuestion(1);
            var manager = new PanelistProfilingDataManager();

            Assert.True(manager.PanelistProfileSave(Rows(p, q1, "True", q2, "B")));
            // Saving q2 again with C replaces B instead of adding a row, so Answers lists one row
            // per question.
            Assert.True(manager.PanelistProfileSave(Rows(p, q2, "C")));
            Assert.Equal(new[] { q1 + "=True", q2 + "=C" }, Answers(p));

            // null is rejected with false, while an empty list counts as a successful save.
            Assert.False(manager.PanelistProfileSave(null));
            Assert.True(manager.PanelistProfileSave(new List<PanelistProfilingData>()));
        }

        [Fact]
        public void PanelistCampaignSaveRegistersThePanelistForTheCampaignWithTheAnswers()
        {
            int campaign = Db.Insert("INSERT INTO Campaign (CampaignName) VALUES (@p0)", Db.Unique("Camp"));
            short q = NewQuestion(1);
            string email = Db.Unique("cs") + "@example.org";

            // The rows carry panelist 0. The asserts show that a panelist is created with @Email,
            // linked to @CampaignId, and returned as PanelistId and PanelistCampaignId output
            // pairs.
            var output = new PanelistProfilingDataManager().PanelistCampaignSave(Rows(0, q, "Yes"), Pairs("@CampaignId", campaign, "@Email", email));

            int panelist = Convert.ToInt32(output.Single(o => o.Key == "PanelistId").Value);
            int pc = Convert.ToInt32(output.Single(o => o.Key == "PanelistCampaignId").Value);
            Assert.Equal(email, Db.Query("SELECT Email FROM Panelist WHERE ID = @p0", panelist).Rows[0][0]);
            Assert.Equal(panelist, Convert.ToInt32(Db.Query("SELECT PanelistId FROM PanelistCampaign WHERE ID = @p0 AND CampaignId = @p1", pc, campaign).Rows[0][0]));
            Assert.Equal(new[] { q + "=Yes" }, Answers(panelist));
            // A null row list gives an empty output list.
            Assert.Empty(new PanelistProfilingDataManager().PanelistCampaignSave(null, Pairs()));
        }

        [Fact]
        public void ArchiveRemovesTheAnswersOfPanelistsNeverActivatedForSixMonths()
        {
            short q = NewQuestion(1);
            // old is inactive and seven months old, recent is inactive but new, and active is old
            // but active. Only old meets both conditions and loses its answers.
            int old = NewPanelist(false, "NOW() - INTERVAL 7 MONTH"), recent = NewPanelist(false), active = NewPanelist(true, "NOW() - INTERVAL 7 MONTH");
            foreach (int p in new[] { old, recent, active }) Answer(p, q, "x");

            Assert.True(new PanelistProfilingDataManager().Panelistprofilingdataarchive());

            Assert.Empty(Answers(old));
            Assert.Single(Answers(recent));
            Assert.Single(Answers(active));
        }

        [Fact]
        public void PanelistByIdsGetGivesTheSamplingAttributesBestRespondersFirst()
        {
            // The bucket has priority 3 and is excluded (IsIncluded 0); only high is placed in it.
            int bucket = Db.Insert("INSERT INTO Buckets (BucketName, Priority, IsIncluded) VALUES (@p0, 3, 0)", Db.Unique("B"));
            int low = NewPanelist(rate: 10m), high = NewPanelist(rate: 90m, bucket: bucket), none = NewPanelist();
            var manager = new PanelistProfilingDataManager();

            // With 0, all three come back ordered by response rate, highest first. none has no
            // rate and comes last with 0.
            var all = manager.PanelistByIdsGet(new[] { low, high, none }, 0);
            Assert.Equal(new[] { high, low, none }, all.Select(s => s.PanelistId));
            Assert.Equal(90m, all[0].ResponseRate);
            Assert.Equal(3, all[0].BucketPriority);
            Assert.Equal(0, all[0].IsBucketIncluded);
            // low has no bucket and is expected to report IsBucketIncluded 2, whereas high
            // reflects its bucket's 0.
            Assert.Equal(2, all[1].IsBucketIncluded);
            Assert.Equal(0m, all[2].ResponseRate);

            // With 1, the expected result is high alone, the only panelist in a bucket.
            Assert.Equal(new[] { high }, manager.PanelistByIdsGet(new[] { low, high, none }, 1).Select(s => s.PanelistId));
            Assert.Empty(manager.PanelistByIdsGet(new int[0], 0));
            // Zeros are dropped when the ids are joined with commas, and null gives an empty
            // string.
            Assert.Equal("5,12", manager.GetIntPanelistIdstoString(new[] { 5, 0, 12 }));
            Assert.Equal("", manager.GetIntPanelistIdstoString(null));
        }

        [Fact]
        public void PanelistByCriteriaGetFindsThePanelistsWhoseAnswerMeetsTheCriterion()
        {
            short age = NewQuestion(3), colours = NewQuestion(6), born = NewQuestion(4);
            int a = NewPanelist(), b = NewPanelist(), c = NewPanelist();
            Answer(a, age, "25"); Answer(b, age, "40"); Answer(c, age, "31");
            // Multi-choice answers are comma-separated lists of choice ids; c has no birth date
            // below.
            Answer(a, colours, "12,15"); Answer(b, colours, "15"); Answer(c, colours, "20");
            Answer(a, born, "15/03/1990"); Answer(b, born, "01/01/2001");
            var m = new PanelistProfilingDataManager();

            // > 30 keeps 40 and 31.
            Assert.Equal(new[] { b, c }, m.PanelistByCriteriaGet(age, "30", ">", "1", "Profile"));
            // in list with a dash range on a numeric question acts as a range: 25 and 31 fall
            // within 20-35, but 40 does not.
            Assert.Equal(new[] { a, c }, m.PanelistByCriteriaGet(age, "20-35", "in list", "1", "Profile"));
            Assert.Equal(new[] { b }, m.PanelistByCriteriaGet(age, "20-35", "not between", "1", "Profile", 0));
            // 12,20 keeps a, whose list holds 12, and c, who chose 20; b's lone 15 matches
            // neither.
            Assert.Equal(new[] { a, c }, m.PanelistByCriteriaGet(colours, "12,20", "Contains all of", "1", "Profile"));
            // Not in list 12 drops a, whose list holds 12.
            Assert.Equal(new[] { b, c }, m.PanelistByCriteriaGet(colours, "12", "Not in list", "1", "Profile"));
            // Dates are given as dd/mm/yyyy: only b was born after 01/01/2000, and c has no date.
            Assert.Equal(new[] { b }, m.PanelistByCriteriaGet(born, "01/01/2000", "After", "1", "Profile"));
            Assert.Equal(new[] { a }, m.PanelistByCriteriaGet(born, "01/01/1980-31/12/1995", "between", "1", "Profile"));

            int campaign = Db.Insert("INSERT INTO Campaign (CampaignName) VALUES (@p0)", Db.Unique("Adhoc"));
            Db.Query("INSERT INTO PanelistCampaign (PanelistId, CampaignId) VALUES (@p0, @p1)", c, campaign);
            // The seventh argument is a campaign id. Of b and c, who are both over 30, only c is
            // in the campaign.
            Assert.Equal(new[] { c }, m.PanelistByCriteriaGet(age, "30", ">", "1", "Profile", 0, campaign));
            // A communiqué keeps its own panelists; a project quota (the project sent as ProjectQuotaId) and a sample, theirs.
            int project = ProjectSampleManagerTests.NewProject(), sample = ProjectSampleManagerTests.NewSample(project);
            // b sits in the sample, and c is in the project with sample 0.
            Db.Query("INSERT INTO PanelistSurvey (PanelistId, ProjectId, SampleId) VALUES (@p0, @p1, @p2), (@p3, @p1, 0)", b, project, sample, c);
            int communique = Db.Insert("INSERT INTO EmailCommunique (MarketId) VALUES (0)");
            Db.Query("INSERT INTO EmailCommuniquePanelist (EmailCommuniqueID, PanelistID) VALUES (@p0, @p1)", communique, c);
            // The eighth argument is a communiqué id, and only c is on it.
            Assert.Equal(new[] { c }, m.PanelistByCriteriaGet(age, "30", ">", "1", "Profile", 0, 0, communique));
            // Passes a sample id and a project id as the last two arguments, then reads PanelistId
            // from each returned row.
            Func<int, int, IEnumerable<int>> internalFields = (s, p) => m.PanelistByCriteriaGetInternalFields(age, "20", ">", "1", "Profile", s, p).Select(r => Convert.ToInt32(r["PanelistId"]));
            // By project: b and c are over 20 and in the project, while a (25) is not in the
            // project.
            Assert.Equal(new[] { b, c }, internalFields(0, project));
            // By sample: b alone.
            Assert.Equal(new[] { b }, internalFields(sample, 0));
            // A category id that is not a number gives an empty list.
            Assert.Empty(m.PanelistByCriteriaGet(age, "30", ">", "x", "Profile"));
        }

        [Fact]
        public void AnInternalFieldCriterionComparesThePanelistColumn()
        {
            Db.Query("INSERT INTO Operator (QuestionTypeID, OperatorText) VALUES (3, '>')");
            int field = Db.Insert("INSERT INTO InternalFields (QuestionTypeId, FieldName) VALUES (3, 'ResponseRate')");
            int low = NewPanelist(rate: 1m), high = NewPanelist(rate: 99.5m);

            // Category 4 with the text Internal Fields compares the panelist's ResponseRate: 99.5
            // passes > 99 and 1 does not. Contains is used because other panelists may also rate
            // above 99.
            var found = new PanelistProfilingDataManager().PanelistByCriteriaGet(field, "99", ">", "4", "Internal Fields");

            Assert.Contains(high, found);
            Assert.DoesNotContain(low, found);
        }

        [Fact]
        public void PanelistByCitiesGetFindsThePanelistsInTheListedCities()
        {
            short city = NewQuestion(1);
            int a = NewPanelist(), b = NewPanelist(), c = NewPanelist();
            Answer(a, city, "Delhi"); Answer(b, city, "Mumbai"); Answer(c, city, "Pune");
            var m = new PanelistProfilingDataManager();

            // In list takes comma-separated city names matched against the answers.
            Assert.Equal(new[] { a, b }, m.PanelistByCitiesGet(city, "Delhi,Mumbai", "In list", "1", "Profile", 0));
            Assert.Equal(new[] { c }, m.PanelistByCitiesGet(city, "Pune", "=", "1", "Profile", 0));
            // An unknown operator with an empty answer is expected to find nobody.
            Assert.Empty(m.PanelistByCitiesGet(city, "", "x", "1", "Profile", 0));

            // The internal-fields category compares the Panelist column that the field names.
            int field = Db.Insert("INSERT INTO InternalFields (QuestionTypeId, FieldName, ColumnName) VALUES (1, 'City', 'City')");
            string town = Db.Unique("Town");
            Db.Query("UPDATE Panelist SET City = @p0 WHERE ID = @p1", town, c);
            // Through the field's ColumnName, the names are matched against Panelist.City rather
            // than the answers, so a, who answered Delhi, is not returned.
            Assert.Equal(new[] { c }, m.PanelistByCitiesGet(field, town + ",Delhi", "In list", "4", "Internal Fields", 0));
        }

        [Fact]
        public void GetQuestionTypeTurnsTheCriterionIntoAComparisonByTheQuestionsKind()
        {
            var m = new PanelistProfilingDataManager();
            // child is a type 6 question in category 5, used with the Child category text.
            short date = NewQuestion(4), number = NewQuestion(3), multi = NewQuestion(6), other = NewQuestion(1), child = NewQuestion(6, 5);

            // A dash range on a date question yields both ends as SQL Server convert(date, …,
            // 103), the dd/mm/yyyy style.
            Assert.Equal("= convert(date,'01/01/2000',103) AND convert(date,'31/12/2000',103)", m.GetQuestionType(date, 1, "Profile", "=", "01/01/2000-31/12/2000"));
            Assert.Equal(">  convert(date,'01/01/2000',103)", m.GetQuestionType(date, 1, "Profile", "After", "01/01/2000"));
            // Category id 0 gives the same Before form as 1 would.
            Assert.Equal("<  convert(date,'01/01/2000',103)", m.GetQuestionType(date, 0, "Profile", "Before", "01/01/2000"));
            // Is filled and Is not filled ignore the answer and compare against an empty string.
            Assert.Equal("!= ''", m.GetQuestionType(date, 1, "Profile", "Is filled", "x"));
            Assert.Equal("= ''", m.GetQuestionType(date, 1, "Profile", "Is not filled", "x"));

            // Numeric list operators with a dash become Between and Not Between; without a dash,
            // in list falls back to an equality cast.
            Assert.Equal("Between 1 AND 5", m.GetQuestionType(number, 1, "Profile", "in list", "1-5"));
            Assert.Equal("Not Between 1 AND 5", m.GetQuestionType(number, 1, "Profile", "not in list", "1-5"));
            Assert.Equal("> cast('5' as int)", m.GetQuestionType(number, 1, "Profile", ">", "5"));
            Assert.Equal("= cast('5' as int)", m.GetQuestionType(number, 1, "Profile", "in list", "5"));
            // In the Child category, not in list on a type 6 question becomes a not in over the
            // given id, while = takes the numeric cast.
            Assert.Equal(" not in ( 3)", m.GetQuestionType(child, 5, "Child", "not in list", "3"));
            Assert.Equal("= cast('3' as int)", m.GetQuestionType(child, 5, "Child", "=", "3"));

            // For multi-choice questions, lists go unquoted into in ( ), Contains wraps the text
            // in Like with %, and single quotes are doubled.
            Assert.Equal(" in ( 1,2)", m.GetQuestionType(multi, 1, "Profile", "Contains all of", "1,2"));
            Assert.Equal(" not in ( 1,2)", m.GetQuestionType(multi, 1, "Profile", "Not in list", "1,2"));
            Assert.Equal("Like  '%x%'", m.GetQuestionType(multi, 1, "Profile", "Contains", "x"));
            Assert.Equal("Not Like  '%x%'", m.GetQuestionType(multi, 1, "Profile", "Doesn't contains", "x"));
            Assert.Equal("Like  '%O''Neil%'", m.GetQuestionType(multi, 1, "Profile", "Contains", "O'Neil"));

            // For other types, list operators become plain equality or inequality on the quoted
            // text.
            Assert.Equal("= 'a'", m.GetQuestionType(other, 1, "Profile", "Contains all of", "a"));
            Assert.Equal("!= 'O''Neil'", m.GetQuestionType(other, 1, "Profile", "Not in list", "O'Neil"));
            Assert.Equal("Like  '%a%'", m.GetQuestionType(other, 1, "Profile", "Contains", "a"));

            Db.Query("INSERT INTO Operator (QuestionTypeID, OperatorText) VALUES (6, '=')");
            int field = Db.Insert("INSERT INTO InternalFields (QuestionTypeId, FieldName) VALUES (6, 'ResponseRate')");
            // For category 4 the id refers to an InternalFields row. This type 6 field with = is
            // expected to give the numeric cast.
            Assert.Equal("= cast('7' as int)", m.GetQuestionType(field, 4, "Internal Fields", "=", "7"));
        }

        [Fact]
        public void GetQuestionTypeWithTheCallersOperatorsLogsEachDateAnswerToAFile()
        {
            // The filepath setting names the folder for qblogans.txt, which is created first so
            // the log write can succeed.
            string folder = System.Configuration.ConfigurationManager.AppSettings["filepath"];
            Directory.CreateDirectory(folder);
            var m = new PanelistProfilingDataManager();
            short q = NewQuestion(1);

            // The passed operator's QuestionTypeID decides the kind instead of the question's
            // stored type 1, so 4 gives date conversion.
            Assert.Equal("= convert(date,'31/12/2020',103)", m.GetQuestionType(q, 1, "Profile", "=", "31/12/2020", new List<Operator> { new Operator { QuestionTypeID = 4 } }));
            // With type 8, Contains all of becomes an unquoted in list, while In list text becomes
            // quoted equality.
            Assert.Equal(" in ( 4)", m.GetQuestionType(q, 1, "Profile", "Contains all of", "4", new List<Operator> { new Operator { QuestionTypeID = 8 } }));
            Assert.Equal("= 'O''Neil'", m.GetQuestionType(q, 1, "Profile", "In list", "O'Neil", new List<Operator> { new Operator { QuestionTypeID = 8 } }));
            // Type 3 turns the range into Between, and type 2 keeps plain text equality.
            Assert.Equal("Between 1 AND 5", m.GetQuestionType(q, 1, "Profile", "between", "1-5", new List<Operator> { new Operator { QuestionTypeID = 3 } }));
            Assert.Equal("= 'x'", m.GetQuestionType(q, 1, "Profile", "=", "x", new List<Operator> { new Operator { QuestionTypeID = 2 } }));
            // The date answer is written to the log with the AnswerText-- prefix.
            Assert.Contains("AnswerText--31/12/2020", File.ReadAllText(Path.Combine(folder, "qblogans.txt")));
        }

        [Fact]
        public void SaveMode3StoresTheAnswersOfThePanelistCampaignsPanelist()
        {
            int p = NewPanelist();
            // The PanelistCampaign row links p to campaign 0, so the save can find p through
            // @PanelistCampaignId.
            int pc = Db.Insert("INSERT INTO PanelistCampaign (PanelistId, CampaignId) VALUES (@p0, 0)", p);
            short q1 = NewQuestion(1), q2 = NewQuestion(1);
            var m = new PanelistProfilingDataManager();

            // The rows carry panelist 0, so the panelist comes from the campaign link; success
            // returns 1.
            Assert.Equal(1, m.PanelistProfileSaveMode3(Rows(0, q1, "A"), Pairs("@PanelistCampaignId", pc)));
            // The pop-up variant takes the panelist from the rows themselves and an empty pair
            // list.
            Assert.Equal(1, m.PopUpProfilerPanelistProfilingDataSaveMode3(Rows(p, q2, "B"), Pairs()));
            Assert.Equal(new[] { q1 + "=A", q2 + "=B" }, Answers(p));

            // null rows, and an empty list even with a panelist given, both return 0.
            Assert.Equal(0, m.PanelistProfileSaveMode3(null, Pairs()));
            Assert.Equal(0, m.PanelistProfileSaveMode3(new List<PanelistProfilingData>(), Pairs("@PanelistId", p)));
        }

        [Fact]
        public void GenerateFinalExpressionNamesEachGroupAnElement()
        {
            var m = new PanelistProfilingDataManager();
            // Each bracketed group of the form Qn = A$x becomes Element k, numbered from 1 in
            // order, while the operators and outer brackets stay.
            Assert.Equal("Element 1 AND Element 2", m.GenerateFinalExpression("(Q12 = A$Yes) AND (Q13 = A$No)"));
            Assert.Equal("(Element 1 OR Element 2) AND Element 3", m.GenerateFinalExpression("((Q1 = A$1) OR (Q2 = A$2)) AND (Q3 = A$3)"));
            // Text with no bracketed group is expected to throw IndexOutOfRangeException.
            Assert.Throws<IndexOutOfRangeException>(() => m.GenerateFinalExpression("no groups"));
        }

        [Fact]
        public void PanelistProfileDataSaveWebAPIStoresTheAnswersAndReturnsThePanelist()
        {
            int p = NewPanelist();
            short q = NewQuestion(1);
            var m = new PanelistProfilingDataManager();

            // The answers are stored for the @PanelistId panelist, whose id is returned; null rows
            // return 0.
            Assert.Equal(p, m.PanelistProfileDataSaveWebAPI(Rows(0, q, "Yes"), Pairs("@PanelistId", p)));
            Assert.Equal(new[] { q + "=Yes" }, Answers(p));
            Assert.Equal(0, m.PanelistProfileDataSaveWebAPI(null, Pairs("@PanelistId", p)));
        }

        [Fact]
        public void RegisterPanelistWebAPIRegistersAndReturnsTheAppSettings()
        {
            int country = Db.Insert("INSERT INTO Country (CountryName) VALUES (@p0)", Db.Unique("C"));
            // The new country's MobileAppSettings row supplies the ISD code, links and number
            // length that the registration carries.
            Db.Query("INSERT INTO MobileAppSettings (CountryId, ISDCode, CountryCode, FBLink, TandCLink, PPLink, MobileNumberMaxLength) VALUES (@p0, '+91', 'IN', 'fb', 'tc', 'pp', 10)", country);
            // The campaign sets the country, language 2 and quality follow-up, which are read back
            // from the registration.
            int campaign = Db.Insert("INSERT INTO Campaign (CampaignName, CountryId, LanguageId, QualityFollowUp) VALUES (@p0, @p1, 2, 1)", Db.Unique("Web"), country);
            short q = NewQuestion(1);
            string email = Db.Unique("web") + "@example.org";
            var m = new PanelistProfilingDataManager();

            var reg = m.RegisterPanelistWebAPI(new List<PanelistProfilingData> { new PanelistProfilingData { QuestionId = q, Answer = "Yes", Comments = "c" } },
                Pairs("@CampaignId", campaign, "@Email", email));

            Assert.Equal(email, reg.Panalist.Email);
            Assert.True(reg.ISQualityFollup);
            Assert.Equal(2, reg.LanguageId);
            // PanelistCampaignID points at a row linking the registered panelist.
            Assert.Equal(reg.Panalist.ID, Convert.ToInt32(Db.Query("SELECT PanelistId FROM PanelistCampaign WHERE ID = @p0", reg.PanelistCampaignID).Rows[0][0]));
            Assert.Equal(new object[] { "+91", "IN", "fb", "tc", "pp", 10 }, new object[] { reg.ISDCode, reg.CountryCode, reg.FBLink, reg.TandCLink, reg.PPLink, reg.MobileNumberMaxLength });
            Assert.Equal(new[] { q + "=Yes" }, Answers(reg.Panalist.ID));

            // Only the newer procedure takes the mobile number.
            string email2 = Db.Unique("web") + "@example.org";
            // The trailing true is what stores @MobileNo on the new panelist.
            var mobile = m.RegisterPanelistWebAPI(Rows(0), Pairs("@CampaignId", campaign, "@Email", email2, "@MobileNo", "98765"), true);
            Assert.Equal("98765", Db.Query("SELECT MobileNo FROM Panelist WHERE ID = @p0", mobile.Panalist.ID).Rows[0][0]);
            // The same pairs through the default call are expected to give no panelist.
            Assert.Null(m.RegisterPanelistWebAPI(Rows(0), Pairs("@CampaignId", campaign, "@Email", email2, "@MobileNo", "98765")).Panalist);
            // Null rows also give no panelist.
            Assert.Null(m.RegisterPanelistWebAPI(null, Pairs("@CampaignId", campaign)).Panalist);
        }

        [Fact]
        public void RegisterPanelistwithcarKeepsTheFormAndLeavesAnEmptyCityOut()
        {
            int campaign = Db.Insert("INSERT INTO Campaign (CampaignName, LanguageId) VALUES (@p0, 3)", Db.Unique("Car"));
            string email = Db.Unique("car") + "@example.org";
            var m = new PanelistProfilingDataManager();

            // The empty city is stored as NULL, and 77 becomes the campaign link's HistoryId, as
            // the row read below shows.
            var reg = m.RegisterPanelistwithcar("Ann", "Lee", email, "1990-05-01", "F", campaign, "", "12345", 77, true);

            Assert.Equal(email, reg.Panalist.Email);
            Assert.Equal(3, reg.LanguageId);
            var row = Db.Query("SELECT p.FirstName, p.Gender, p.DateOfBirth, p.City, p.Zip, p.IsHaveCar, pc.HistoryId FROM Panelist p JOIN PanelistCampaign pc ON pc.PanelistId = p.ID WHERE pc.ID = @p0", reg.PanelistCampaignID).Rows[0];
            Assert.Equal(new object[] { "Ann", "F", new DateTime(1990, 5, 1), DBNull.Value, "12345", true, 77 },
                new object[] { row[0], row[1], row[2], row[3], row[4], Convert.ToBoolean(row[5]), Convert.ToInt32(row[6]) });

            // saveSubidforCoregistration writes 4242 into the panelist's SubId.
            Assert.True(m.saveSubidforCoregistration(reg.Panalist.ID, 4242));
            Assert.Equal(4242, Convert.ToInt32(Db.Query("SELECT SubId FROM Panelist WHERE ID = @p0", reg.Panalist.ID).Rows[0][0]));
        }
    }
}
