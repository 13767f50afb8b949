/*
 * Turns a deserialized poem into indexed lookups: chunks per line, words per line, every chunk by
 * a running index across the whole poem, and the sorted distinct word lengths. The constructor
 * runs ExtractData before computing MaximumScore, because the score depends on the word count that
 * extraction produces. The accessors index the arrays directly, so an index out of range throws.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PoemVO {
	/// <summary>
	/// Holds spaces and words in line order; wordVOs holds only the words of each line.
	/// </summary>
	private data.ChunkVO[][] chunkVOs;
	private data.ChunkVO[] chunksByUniqueChunkIndex;
	private data.WordVO[][] wordVOs;

	private string id;
	private string title;
	private string writer;

	private int totalNumberOfWords = 0;

	public PoemVO(data.json.Poem poem) {
		ExtractData(poem);
		this.MaximumScore = 0;
		// MaximumScore is 1 + 2 + ... + n for n words; for example, 4 words give 1+2+3+4 = 10.
		int wordValue = 1;

		for (int i = 0; i < totalNumberOfWords; i++) {
			this.MaximumScore += wordValue;
			wordValue++;
		}
	}

	public int MaximumScore { get; private set; }
	public int UniqueChunkCount { get; private set; }
	public int[] WordLengths { get; private set; }

	private void ExtractData(data.json.Poem poem) {
		this.id = poem.id;
		this.title = poem.title;
		this.writer = poem.info.writer;
		totalNumberOfWords = 0;

		int nrOfLines = poem.lines.Length;
		this.chunkVOs = new data.ChunkVO[nrOfLines][];
		List<data.WordVO[]> wordVOsPerLine = new List<data.WordVO[]>();
		int uniqueChunkIndex = 0;

		List<data.ChunkVO> chunksByUniqueChunkIndexList = new List<data.ChunkVO>();
		List<int> wordLengths = new List<int>();
		for (int i = 0; i < nrOfLines; i++) {
			data.json.Line line = poem.lines[i];
			int nrOfChunks = line.chunks.Length;

			chunkVOs[i] = new data.ChunkVO[nrOfChunks];
			List<data.WordVO> wordVOsLocal = new List<data.WordVO>();
			// Counts only words, so a space does not advance it, and it restarts at 0 on each
			// line.
			int wordIndex = 0;
			for (int j = 0; j < nrOfChunks; j++) {
				data.json.Chunk chunk = line.chunks[j];
				// The plain ChunkVO is the fallback when a chunk is neither a space nor a word. It
				// still takes its unique index, but its slot in chunkVOs stays null.
				data.ChunkVO chunkVO = new data.ChunkVO(uniqueChunkIndex);

				// A space is checked first, so a chunk with non-empty space text becomes a SpaceVO
				// even if it also has a word.
				if (chunk.space != null && chunk.space != string.Empty) {
					chunkVO = new data.SpaceVO(uniqueChunkIndex, chunk.space);
					chunkVOs[i][j] = chunkVO;
				}
				else if (chunk.word != null && chunk.wordtypename != null) {
					data.WoordSoort woordSoort = data.WoordSoortUtil.GetWoordSoortByName(chunk.wordtypename);
					// An unknown type name is logged, and the word is still built with UNDEFINED
					// as its type.
					if (woordSoort == data.WoordSoort.UNDEFINED) Debug.LogError("Undefined WoordType (" + chunk.wordtypename + ") in poem " + poem.title + " by " + poem.info.writer +  ". Word is \"" + line.chunks[j].word + "\".");
					chunkVO = new data.WordVO(uniqueChunkIndex, chunk.word, i, wordIndex, woordSoort, chunk.myPoem);
					chunkVOs[i][j] = chunkVO;
					wordVOsLocal.Add(chunkVO as data.WordVO);
					int wordLength = chunk.word.Length;
					// Keeps each length once; together with the later sort, words "de", "kat",
					// "de" give [2, 3].
					if (!wordLengths.Contains(wordLength)) wordLengths.Add(wordLength);
					wordIndex++;
					totalNumberOfWords++;
				}
				else {
					Debug.LogError("Not space or chunk in poem " + poem.title + " by " + poem.info.writer + ". word is \"" + line.chunks[j].word + "\".");
				}
				chunksByUniqueChunkIndexList.Add(chunkVO);
				uniqueChunkIndex++;
			}
			wordVOsPerLine.Add(wordVOsLocal.ToArray());
		}
		wordLengths.Sort();
		this.WordLengths = wordLengths.ToArray();
		this.chunksByUniqueChunkIndex = chunksByUniqueChunkIndexList.ToArray();
		this.UniqueChunkCount = chunksByUniqueChunkIndex.Length;
		// Copies the per-line lists into a jagged array with the same line count as chunkVOs; a
		// line without words gets an empty array.
		this.wordVOs = new data.WordVO[wordVOsPerLine.Count][];
		for (int i = 0; i < wordVOsPerLine.Count; i++) {
			this.wordVOs[i] = new data.WordVO[wordVOsPerLine[i].Length];
			for (int j = 0; j < wordVOsPerLine[i].Length; j++) {
				this.wordVOs[i][j] = wordVOsPerLine[i][j];
			}
		}
	}

	public string Id { get { return this.id;} }
	public string Title { get { return this.title; } }
	public string Writer { get { return this.writer; } }

	public int NumberOfLines { get { return chunkVOs.Length; } }
	public int GetNumberOfChunks(int lineIndex) { return chunkVOs[lineIndex].Length; }
	public int GetNumberOfWords(int lineIndex) { return wordVOs[lineIndex].Length; }
	public int TotalNumberOfWords { get { return totalNumberOfWords; } }

	public data.ChunkVO getChunkVO(int lineIndex, int chunkIndex) { return chunkVOs[lineIndex][chunkIndex]; }
	public data.WordVO getWordVO(int lineIndex, int wordIndex) { return wordVOs[lineIndex][wordIndex]; }
	public data.ChunkVO getChunkVOByUniqueIndex(int uniqueIndex) { return chunksByUniqueChunkIndex[uniqueIndex]; }

	/// <summary>
	/// Builds a new list on each call, holding the words flagged MyPoem in line order and then word
	/// order.
	/// </summary>
	public List<data.WordVO> getAllMyPoemWords() {
		List<data.WordVO> myPoemWords = new List<data.WordVO>();
		foreach (var wordVOs in wordVOs) {
			foreach (var wordVO in wordVOs) {
				if (wordVO.MyPoem) {
					myPoemWords.Add(wordVO);
				}
			}
		}
		return myPoemWords;
	}
}
