/*
 * Tests FinishingPageTemplateManager three ways: a save followed by a filtered read, a
 * SurveyEndContentTemplateGet read of a row inserted directly, and a save the database rejects.
 * Random language ids keep each test's rows apart, so the reads can expect a single row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class FinishingPageTemplateManagerTests
    {
        [Fact]
        public void FinishingPageTemplateSaveStoresTheTemplateOfALanguage()
        {
            // MarketID 9 is set on the template but never checked, because the read below filters
            // on LanguageID alone.
            int language = new Random().Next(1000000, int.MaxValue);
            var manager = new FinishingPageTemplateManager();

            Assert.True(manager.FinishingPageTemplateSave(new FinishingPageTemplate { TemplateContent = "<p>Thanks</p>", TemplateType = 2, LanguageID = language, MarketID = 9 }));

            var template = manager.GetFinishingPageTemplate(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("LanguageID", language) }).Single();
            Assert.Equal("<p>Thanks</p>", template.TemplateContent);
            Assert.Equal(2, template.TemplateType);
        }

        [Fact]
        public void SurveyEndContentTemplateGetGivesTheTemplatesOfALanguage()
        {
            int language = new Random().Next(1000000, int.MaxValue);
            Db.Insert("INSERT INTO FinishingPageTemplate (TemplateContent, TemplateType, LanguageID) VALUES ('<p>End</p>', 1, @p0)", language);

            DataTable content = new FinishingPageTemplateManager().SurveyEndContentTemplateGet(language);

            Assert.Equal("<p>End</p>", content.Rows.Cast<DataRow>().Single()["TemplateContent"]);
        }

        [Fact]
        public void FinishingPageTemplateSaveReportsAFailedSave()
        {
            // 70000 characters is meant to be longer than the column accepts, so the insert fails
            // and the manager is expected to report false rather than throw.
            var tooLong = new FinishingPageTemplate { TemplateContent = new string('x', 70000), TemplateType = 1, LanguageID = 1 };

            Assert.False(new FinishingPageTemplateManager().FinishingPageTemplateSave(tooLong));
        }
    }
}
