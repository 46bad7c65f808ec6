/*
 * Checks QuestionTranslationManager on questions built with QuestionManagerTests.NewQuestion. A
 * translation holds the question text for one LanguageId plus translations of its choices.
 * QuestionTranslationSave stores both together. They are read back by question, by translation ID,
 * or for all sub-questions of a grid group in one language. Question and choice IDs are looked up
 * with SQL so that the translations can reference them.
 */
using System.Collections.Generic;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class QuestionTranslationManagerTests
    {
        [Fact]
        public void SaveStoresTranslationWithChoicesAndGetsReadThem()
        {
            int id = QuestionManagerTests.NewQuestion(Db.Unique("T"), 1, null, null, 1, "yes", "no");
            // Ordering by ID makes choices[0] "yes" and choices[1] "no".
            int[] choices = Db.Query("SELECT ID FROM AnswerChoice WHERE QuestionId = @p0 ORDER BY ID", id).Rows.Cast<System.Data.DataRow>().Select(r => (int)r[0]).ToArray();
            var manager = new QuestionTranslationManager();

            // QuestionId is a short, so the new question's ID must fit in 16 bits for this cast.
            Assert.True(manager.QuestionTranslationSave(new QuestionTranslation
            {
                QuestionId = (short)id, QuestionText = "ja?", LanguageId = 9, CreatedBy = 1,
                AnswerChoiceTranslation = new List<AnswerChoiceTranslation> { new AnswerChoiceTranslation { AnswerChoiceId = choices[0], AnswerChoiceText = "ja", LanguageId = 9 } }
            }));

            QuestionTranslation saved = manager.QuestionTranslationByQuestionIDGet(id).Single();
            Assert.Equal("ja?", saved.QuestionText);
            Assert.Equal(9, saved.LanguageId);
            // Every choice of the question comes back, translated or not. "no" has no translation,
            // so its text is empty and AnswerChoiceTextEnglish carries the original.
            List<AnswerChoiceTranslation> translated = manager.QuestionTranslationAnswerChoiceGet(id, saved.ID);
            Assert.Equal(new[] { choices[0], choices[1] }, translated.Select(a => a.AnswerChoiceId));
            Assert.Equal(new[] { "ja", "" }, translated.Select(a => a.AnswerChoiceText));
            Assert.Equal("no", translated[1].AnswerChoiceTextEnglish);

            saved.QuestionText = "ja!";
            // Passing the existing choice translation's ID makes the save update that row instead
            // of adding another.
            saved.AnswerChoiceTranslation = new List<AnswerChoiceTranslation> { new AnswerChoiceTranslation { ID = translated[0].ID, AnswerChoiceId = choices[0], AnswerChoiceText = "jawohl", LanguageId = 9 } };
            Assert.True(manager.QuestionTranslationSave(saved));
            Assert.Equal("ja!", manager.QuestionTranslationByQuestionIDGet(id).Single().QuestionText);
            Assert.Equal("jawohl", manager.QuestionTranslationAnswerChoiceGet(id, saved.ID)[0].AnswerChoiceText);

            // A null translation returns false.
            Assert.False(manager.QuestionTranslationSave(null));
        }

        [Fact]
        public void SubQuestionTranslationsGetOnlyTheirOwnChoices()
        {
            int group = QuestionManagerTests.NewQuestion(Db.Unique("G"), 13, true);
            int first = QuestionManagerTests.NewQuestion(Db.Unique("S"), 13, null, group, 1, "x");
            int second = QuestionManagerTests.NewQuestion(Db.Unique("S"), 13, null, group);
            int choice = (int)Db.Query("SELECT ID FROM AnswerChoice WHERE QuestionId = @p0", first).Rows[0][0];
            var manager = new QuestionTranslationManager();
            manager.QuestionTranslationSave(new QuestionTranslation { QuestionId = (short)first, QuestionText = "eins", LanguageId = 9,
                AnswerChoiceTranslation = new List<AnswerChoiceTranslation> { new AnswerChoiceTranslation { AnswerChoiceId = choice, AnswerChoiceText = "ix", LanguageId = 9 } } });
            // No AnswerChoiceTranslation list is set here, since the second sub-question has no
            // choices.
            manager.QuestionTranslationSave(new QuestionTranslation { QuestionId = (short)second, QuestionText = "zwei", LanguageId = 9 });

            // Results follow sub-question order, each with only its own choice translations.
            // Language 8 has no translations, so the later call returns an empty list.
            List<QuestionTranslation> subs = manager.QuestionTranslationSubQuestionGet(group, 9);

            Assert.Equal(new[] { "eins", "zwei" }, subs.Select(t => t.QuestionText));
            Assert.Equal("ix", subs[0].AnswerChoiceTranslation.Single().AnswerChoiceText);
            Assert.Empty(subs[1].AnswerChoiceTranslation);
            Assert.Empty(manager.QuestionTranslationSubQuestionGet(group, 8));
        }
    }
}
