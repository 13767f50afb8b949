/// <summary>
/// Empty abstract visualizer base that adds nothing to AbstractVisualizer.
/// </summary>
public abstract class AbstractCategoryVisualizer : AbstractVisualizer
{
}
