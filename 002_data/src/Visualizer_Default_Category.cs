/*
 * Overrides each AbstractCategoryVisualizer member shown with a body that throws
 * NotImplementedException, so every call on an instance fails with that exception. Unlike the
 * begin-to-end variant, it has no solo members. As the categoryVisualizer of
 * VisualizerTestController, it would make InitCurrentPoem throw at InitFromPoem.
 */
using System;
using data;
using data.categories;

public class Visualizer_Default_Category : AbstractCategoryVisualizer {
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

    public override CategoryType GetCategoryType() {
        throw new NotImplementedException("Not implemented!");
    }
}
