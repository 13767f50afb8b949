/*
 * Overrides every AbstractBeginToEndVisualizer member with a body that throws
 * NotImplementedException, so any call on an instance raises that exception, including
 * InitFromPoem, SetAllVisible, the solo members and GetCategoryType. If it were assigned as
 * beginToEndVisualizer in VisualizerTestController, InitCurrentPoem would throw as soon as that
 * visualizer is selected. It keeps no drawing or visibility state of its own.
 */
using System;
using data;
using data.categories;

public class Visualizer_Default_BeginToEnd : AbstractBeginToEndVisualizer {
    public override void InitFromPoem(PoemVO poemVO) {
        throw new NotImplementedException("Not implemented!");
    }

    public override void SetAllVisible() {
        throw new NotImplementedException("Not implemented!");
    }

    public override void SetAllInvisible() {
        throw new NotImplementedException("Not implemented!");
    }

    public override void SetVisibility(bool visible) {
        throw new NotImplementedException("Not implemented!");
    }

    public override void SetVisibility(int uniqueChunkIndex, bool visible) {
        throw new NotImplementedException("Not implemented!");
    }

    public override void SetFadeOutLevel(float ip) {
        throw new NotImplementedException("Not implemented!");
    }

    public override void FitInsideScreenAfterOrientationChange() {
        throw new NotImplementedException("Not implemented!");
    }

    public override void EnableWordProperySolo(WordProperty wordProperty) {
        throw new NotImplementedException("Not implemented!");
    }

    public override void DisableWordProperySolo() {
        throw new NotImplementedException("Not implemented!");
    }

    public override CategoryType GetCategoryType() {
        throw new NotImplementedException("Not implemented!");
    }
}
