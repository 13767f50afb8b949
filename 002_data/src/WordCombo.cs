/// <summary>
/// Holds a combo's chunks with one score per chunk. TotalScore is summed once in the constructor,
/// so later changes to the Scores array do not update it.
/// </summary>
public class WordCombo {
    public WordCombo(data.ChunkVO[] words, int[] scores) {
        Words = words;
        Scores = scores;
        int totalScore = 0;
        foreach (int score in scores) {
            totalScore += score;
        }
        TotalScore = totalScore;
    }

    public data.ChunkVO[] Words {get; private set; }
    public int[] Scores { get; private set; }
    public int TotalScore { get; private set; }

    public int Count {
        get { return Words.Length; }
    }
}
