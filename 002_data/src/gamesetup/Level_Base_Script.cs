/*
 * Sets out what a game level must supply: setup from a poem, whether a word starts unsolved, and
 * whether a dropped word fits a slot. Alongside it is one concrete level with a fixed display
 * name.
 */
using UnityEngine;


namespace gamesetup {
    /// <summary>
    /// The display name is set only through the constructor, so each subclass passes its name from
    /// its parameterless constructor.
    /// </summary>
    public abstract class Level : MonoBehaviour {
        public string Name { get; private set; }

        protected Level(string name) {
            Name = name;
        }

        public abstract void Initialize(PoemVO poemVO);
        public abstract bool IsUnsolved(data.WordVO wordVO);
        public abstract bool OnDropWordIsCorrect(data.WordVO droppedWordVO, data.WordVO slotWordVO);
    }

    public class Level4_VolledigOnopgelost : Level {
        public bool DEBUG_SOLVE_ALMOST_ALL;

        public Level4_VolledigOnopgelost() : base("Niveau X") { }

        public override void Initialize(PoemVO poemVO) { }

        /// <summary>
        /// When the debug flag is set, only words with UniqueChunkIndex 0 stay unsolved; otherwise
        /// every word starts unsolved.
        /// </summary>
        public override bool IsUnsolved(data.WordVO wordVO) {
            if (DEBUG_SOLVE_ALMOST_ALL) {
                return wordVO.UniqueChunkIndex == 0;
            }
            return true;
        }

        /// <summary>
        /// In my-poem mode any drop is accepted; otherwise the dropped and expected Word values
        /// must be equal.
        /// </summary>
        public override bool OnDropWordIsCorrect(data.WordVO droppedWordVO, data.WordVO expectedWordVO) {
            if (GameManagerZaldetor.Instance.playingMyPoem) {
                return true;
            } else {
                return droppedWordVO.Word == expectedWordVO.Word;
            }
        }
    }
}
