// Rules of the poem data and of the scoring that every play job rests on: poem JSON -> PoemVO,
// the shipped poems, word properties, sort and map helpers, combo scoring (GameProgressDataUtil).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using data;
using data.categories;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PoemDataTests
    {
        static readonly string PoemFolder = new PoemLibrary().Folder;

        internal static PoemVO ShippedPoem(string id, string suffix)
        {
            string json = File.ReadAllText(Path.Combine(PoemFolder, id + "_" + suffix + ".json"));
            return new PoemVO(JsonUtility.FromJson<data.json.Poem>(json));
        }

        internal static List<WordVO> WordsInLineOrder(PoemVO poem)
        {
            var words = new List<WordVO>();
            for (int line = 0; line < poem.NumberOfLines; line++)
                for (int i = 0; i < poem.GetNumberOfWords(line); i++) words.Add(poem.getWordVO(line, i));
            return words;
        }

        const string TestPoem = @"{ ""id"": ""t"", ""title"": ""Maan"", ""info"": { ""writer"": ""W"" }, ""lines"": [
            { ""chunks"": [ { ""word"": ""de"", ""wordtypename"": ""lidwoord"" }, { ""space"": "" "" },
                           { ""word"": ""maan"", ""wordtypename"": ""zelfstandigNaamwoord"", ""myPoem"": true }, { ""space"": "", "" } ] },
            { ""chunks"": [] },
            { ""chunks"": [ { ""word"": ""schijnt"", ""wordtypename"": ""werkwoord"", ""myPoem"": true }, { ""space"": "" "" },
                           { ""word"": ""al"", ""wordtypename"": ""bijwoord"" }, { ""space"": "" "" },
                           { ""word"": ""de"", ""wordtypename"": ""lidwoord"", ""myPoem"": true }, { ""space"": ""."" } ] } ] }";

        [Fact]
        public void PoemJson_SplitsIntoLinesOfChunks_WithPoemWideChunkIndicesAndLineWordIndices()
        {
            var poem = new PoemVO(JsonUtility.FromJson<data.json.Poem>(TestPoem));

            Assert.Equal(("t", "Maan", "W"), (poem.Id, poem.Title, poem.Writer));
            Assert.Equal(3, poem.NumberOfLines);
            Assert.Equal(new[] { 4, 0, 6 }, Enumerable.Range(0, 3).Select(poem.GetNumberOfChunks));
            Assert.Equal(new[] { 2, 0, 3 }, Enumerable.Range(0, 3).Select(poem.GetNumberOfWords));

            // Chunk indices run over the whole poem (the empty line takes none) and find the same chunk.
            Assert.Equal(10, poem.UniqueChunkCount);
            int unique = 0;
            for (int line = 0; line < poem.NumberOfLines; line++)
                for (int c = 0; c < poem.GetNumberOfChunks(line); c++, unique++)
                {
                    Assert.Equal(unique, poem.getChunkVO(line, c).UniqueChunkIndex);
                    Assert.Same(poem.getChunkVO(line, c), poem.getChunkVOByUniqueIndex(unique));
                }
            Assert.Equal(", ", Assert.IsType<SpaceVO>(poem.getChunkVO(0, 3)).Space);

            // The word index counts words only: "al" is chunk 2 of its line but word 1.
            WordVO al = Assert.IsType<WordVO>(poem.getChunkVOByUniqueIndex(6));
            Assert.Equal(("al", 2, 1), (al.Word, al.LineIndex, al.WordIndex));
            Assert.Same(al, poem.getWordVO(2, 1));

            // Word class and length as the category properties the word list and the visuals read.
            WordVO schijnt = poem.getWordVO(2, 0);
            Assert.Equal(WoordSoort.werkwoord, schijnt.wordType);
            Assert.Equal("werkwoord", schijnt.WordProperties.GetPropertyFor(CategoryType.woordSoort).Description);
            Assert.Equal("7", schijnt.WordProperties.GetPropertyFor(CategoryType.woordLengte).Description);

            Assert.Equal(new[] { 2, 4, 7 }, poem.WordLengths);
            Assert.Equal(5, poem.TotalNumberOfWords);
            Assert.Equal(1 + 2 + 3 + 4 + 5, poem.MaximumScore);

            // The chest words in line order, the second "de" (line 2) included, the first one not.
            Assert.Equal(new[] { (0, 1), (2, 0), (2, 2) }, poem.getAllMyPoemWords().Select(w => (w.LineIndex, w.WordIndex)));
        }

        public static IEnumerable<object[]> ShippedPoemIds()
        {
            return Directory.GetFiles(PoemFolder, "*.json")
                .Select(f => Path.GetFileNameWithoutExtension(f))
                .Select(n => n.Substring(0, n.LastIndexOf('_')))
                .Where(id => id != "myPoem") // the own poem's template of empty slots
                .Distinct().OrderBy(id => id).Select(id => new object[] { id });
        }

        /// <summary>The jobs need every poem in all three languages, under one id (progress files, audio and stats
        /// are found by it), with known word classes (word list groups, colours) and words for the chest.</summary>
        [Theory]
        [MemberData(nameof(ShippedPoemIds))]
        public void ShippedPoem_ParsesInEveryLanguage_UnderOneId_WithKnownWordClasses(string id)
        {
            foreach (string suffix in new[] { "nl", "de", "en" })
            {
                PoemVO poem = ShippedPoem(id, suffix);
                Assert.Equal(id, poem.Id);
                Assert.False(string.IsNullOrWhiteSpace(poem.Title), id + "_" + suffix + ": no title");
                Assert.False(string.IsNullOrWhiteSpace(poem.Writer), id + "_" + suffix + ": no writer");
                List<WordVO> words = WordsInLineOrder(poem);
                Assert.NotEmpty(words);
                Assert.All(words, w => Assert.True(w.wordType != WoordSoort.UNDEFINED, id + "_" + suffix + ": undefined word class of \"" + w.Word + "\""));
                Assert.NotEmpty(poem.getAllMyPoemWords());
            }
            // UserActionLogger counts plays by this id (under the language a LanguageManager woke with); an unknown id
            // would throw on every puzzle start.
            new GameObject("Taal").AddComponent<LanguageManager>();
            Assert.NotNull(UserStatsUtils.GetPoemInOneLanguageStats(new UserStats(), id));
        }

        [Fact]
        public void WordLengthCategories_SortByTheirNumber_OtherNamesLast()
        {
            var names = new List<string> { "10", "alles", "2", "7", "1" };
            names.Sort(CategoryUtil.SortByWoordLengteString);
            Assert.Equal(new[] { "1", "2", "7", "10", "alles" }, names);
        }

        [Theory]
        [InlineData(5f, 0f, 10f, 0f, 100f, 50f)]
        [InlineData(25f, 0f, 100f, 1f, 0f, 0.75f)]   // reversed target range
        [InlineData(7f, 10f, 0f, 0f, 1f, 0.3f)]      // reversed source range (screen top to bottom)
        [InlineData(15f, 0f, 10f, 0f, 100f, 150f)]   // not clamped
        [InlineData(4f, 4f, 4f, 3f, 9f, 3f)]         // one word length only: no division by zero
        public void Map_IsLinearBetweenRanges(float value, float fromMin, float fromMax, float toMin, float toMax, float expected)
        {
            Assert.Equal(expected, MathUtils.Map(value, fromMin, fromMax, toMin, toMax), 4);
        }

        [Fact]
        public void RightWordsInARow_ScoreTheirPlaceInTheCombo_AndTheLastWordCompletesThePoem()
        {
            using var world = new TestWorld(null);
            PoemVO poem = ShippedPoem("introGame", "nl");
            var level = new GameObject("level").AddComponent<gamesetup.Level4_VolledigOnopgelost>();
            var data = new GameProgressData();
            GameProgressDataUtil.ResetFromPoemAndLevel(poem, level, data);
            Assert.Equal(poem.TotalNumberOfWords, data.wordsInList.Count);
            Assert.Empty(data.wordsInPoem);

            List<WordVO> words = WordsInLineOrder(poem);
            int score = 0;
            for (int i = 0; i < words.Count; i++)
            {
                GameProgressStep step = GameProgressDataUtil.UpdateScoreCorrect(words[i], data);
                score += i + 1;
                Assert.Equal(i + 1, step.WordCombo.Count);
                Assert.Equal(score, data.currentScore);
                Assert.Equal(i == words.Count - 1, step.PoemComplete);
            }
            Assert.Equal(poem.MaximumScore, data.currentScore);

            // A word already in the poem scores nothing.
            Assert.Null(GameProgressDataUtil.UpdateScoreCorrect(words[0], data));
            Assert.Equal(poem.MaximumScore, data.currentScore);

            // A restart puts every unsolved word back in the list and clears score and combo.
            GameProgressDataUtil.ResetFromPoemAndLevel(poem, level, data);
            Assert.Equal((0, 0, words.Count, 0), (data.currentScore, data.currentCombo.Count, data.wordsInList.Count, data.wordsInPoem.Count));

            // Words the level counts as solved start in the poem: the one open word completes it.
            level.DEBUG_SOLVE_ALMOST_ALL = true;
            GameProgressDataUtil.ResetFromPoemAndLevel(poem, level, data);
            Assert.Equal((1, words.Count - 1), (data.wordsInList.Count, data.wordsInPoem.Count));
            GameProgressStep last = GameProgressDataUtil.UpdateScoreCorrect(words[0], data);
            Assert.True(last.PoemComplete);
            Assert.Equal(1, data.currentScore);
        }
    }
}
