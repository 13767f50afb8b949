/*
 * Abstract visualizer base that adds two calls: solo one WordProperty, and end that solo.
 */
using data.categories;

public abstract class AbstractBeginToEndVisualizer : AbstractVisualizer
{
    public abstract void EnableWordProperySolo(WordProperty wordProperty);

    public abstract void DisableWordProperySolo();
}
